/*
 * Action asset that asks its effect asset for a new effect on the acting unit, passing null as the
 * applier, and adds that effect to the unit.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "NewAction", menuName = "Unit/Action/Effect")]
public class UnitEffectActivateAction : UnitAction
{
    public BaseUnitEffectSO effect;

    public override void UseAction(Unit unitDoingAction)
    {
        unitDoingAction.AddEffect(effect.GetEffect(null, unitDoingAction));
    }
}
