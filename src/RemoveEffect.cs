/*
 * Effect that, as soon as it is built, ends the effects on its unit that have a given name and a
 * level at or below its own.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewEffect", menuName = "Effects/RemoveEffect")]
public class RemoveEffectEffectSO : BaseUnitEffectSO, IUnitEffect
{
    public RemoveEffect effect;
    public string EffectName;

    public override UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        return new RemoveEffect(effect, UnitAppliedEffect, UnitInEffect, EffectName);
    }
}

[System.Serializable]
public class RemoveEffect : UnitEffect
{
    string RemoveEffectName;
    /// <summary>
    /// The name is stored before DestroyEffects runs because the search needs it; by then the base
    /// constructor has already run InitEffect.
    /// </summary>
    public RemoveEffect(UnitEffect effect, Unit unit, Unit UnitInEffect, string EffectName) : base(effect, UnitInEffect) 
    { 
        this.RemoveEffectName = EffectName;
        DestroyEffects();
    }

    private void DestroyEffects()
    {
        List<UnitEffect> UnitEffects = UnitInEffect.UnitActivedEffects;
        for (int i = 0; i < UnitEffects.Count; i++)
        {
            if (UnitEffects[i].EffectLVL <= EffectLVL && UnitEffects[i].EffectName == RemoveEffectName)
            {
                UnitEffects[i].OnEffectEnd();
            }
        }
    }
}
