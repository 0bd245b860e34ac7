/*
 * Effect that removes negative effects from its unit once when applied, and again each time
 * onEffectAdd fires, until it ends and unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewEffect", menuName = "Effects/Сleansing")]
public class CleansingEffectSO : BaseUnitEffectSO, IUnitEffect
{
    public CleansingEffect effect;

    public override UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        return new CleansingEffect(effect, UnitAppliedEffect, UnitInEffect);
    }
}

[System.Serializable]
public class CleansingEffect : UnitEffect
{
    public CleansingEffect(UnitEffect effect, Unit unit, Unit UnitInEffect) : base(effect, UnitInEffect) { }

    protected override void InitEffect(Unit unit)
    {
        // Returns without subscribing when the unit already reports this effect.
        if (unit.IsEffectOnUnit(this))
        {
            return;
        }
        unit.onEffectAdd += DestroyEffects;

        // Cleanses at once; the argument only fills the parameter, and DestroyEffects does not
        // read it.
        DestroyEffects(new UnitEffect(this, unit));

        Debug.Log("Effect subscribed!");
    }

    void DestroyEffects(UnitEffect effect)
    {
        List<UnitEffect> UnitEffects = UnitInEffect.UnitActivedEffects;
        for (int i=0; i < UnitEffects.Count; i++)
        {
            // Only effects marked as not positive and with a level at or below this one's are
            // ended.
            if (UnitEffects[i].EffectLVL <= EffectLVL && !UnitEffects[i].PositiveEffect)
            {
                UnitEffects[i].OnEffectEnd();
            }
        }
    }

    public override void OnEffectEnd()
    {
        UnitInEffect.onEffectAdd -= DestroyEffects;
        base.OnEffectEnd();
        Debug.Log("Effect Unsubscribed!");
    }
}
