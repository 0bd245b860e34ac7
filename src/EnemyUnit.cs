/*
 * Enemy variant of a bot unit; it is built through BotUnit, and its settings override only defers
 * to the base.
 */
using UnityEngine;

[System.Serializable]
public class EnemyUnit : BotUnit
{
    public EnemyUnit(UnitData data, int id, Party party) : base(data, id, party){}

    public override void ChangeUnitSettings(UnitData data)
    {
        base.ChangeUnitSettings(data);
    }
}
