/*
 * Holds the player's side of a battle, where the first unit is the player's own, and appends bot
 * units to it.
 */
using UnityEngine;

[System.Serializable]
public class AllyParty : Party
{
    public Unit PlayerUnit
    {
        get { return Units[0]; }
    }
    public void AddUnitToParty(BotUnit unit)
    {
        Units.Add(unit);
    }
    public void AddUnitToParty(UnitData unit)
    {
        Units.Add(new BotUnit(unit, Units.Count, this));
    }
}
