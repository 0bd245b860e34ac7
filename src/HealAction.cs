/*
 * Action asset that heals the unit using it by a set number of points, shown in green.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="NewAction", menuName ="Unit/Action/Heal")]
public class HealAction : UnitAction
{
    public int HealPoints;

    public override void UseAction(Unit unitDoingAction)
    {
        unitDoingAction.OnHealthChange(HealPoints, Color.green);
    }
}
