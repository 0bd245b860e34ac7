/*
 * Singleton holding the spell and unit databases and the ally party whose first unit is the
 * player's.
 */
using UnityEngine;

public class PlayerUnit : Singleton<PlayerUnit>
{
    public SpellDatabase spellDatabase;
    public UnitsDatabase unitsDatabase;
    public AllyParty AllyParty;
}
