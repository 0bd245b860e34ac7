/*
 * Base asset for battle actions: a point cost, a cost type, and a UseAction that subclasses
 * implement for the acting unit.
 */
using UnityEngine;

public abstract class UnitAction : ScriptableObject
{
    public int ActionPointCost;
    public WeaponType PointsCostType;

    public abstract void UseAction(Unit unitDoingAction);
}
