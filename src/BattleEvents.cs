/*
 * Passes a killed Unit to onUnitKilled subscribers and does nothing when none are attached.
 */
using UnityEngine;

public class BattleEvents
{
    public event System.Action<Unit> onUnitKilled;
    public void UnitKill(Unit data)
    {
        if(onUnitKilled != null)
        {
            onUnitKilled(data);
        }
    }
}
