/*
 * Data and behaviour for timed stat effects on units. Each asset class turns a template into a
 * live effect, and building one runs InitEffect, which applies the passive non-HP stats.
 * ActivateEffect applies the per-turn health stats and counts down Duratation, and OnEffectEnd
 * reverts the passive stats and removes the effect from the unit.
 */
using UnityEngine;

[System.Serializable]
public class UnitEffects
{
}

[CreateAssetMenu(fileName = "NewEffect", menuName = "Unit/Effect/BaseEffect")]
public class UnitEffectSO : BaseUnitEffectSO, IUnitEffect
{
    public UnitEffect effect;

    public override UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        return new UnitEffect(effect, UnitInEffect);
    }
}

/// <summary>
/// Base asset that returns null, so an asset that does not override GetEffect produces no effect.
/// </summary>
public class BaseUnitEffectSO : ScriptableObject, IUnitEffect
{
    public virtual UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        return null;
    }
}

[System.Serializable]
public class UnitEffect
{
    public string EffectName;
    public Sprite EffectSprite;
    public bool PositiveEffect = true;
    public int EffectLVL;

    public EffectStat[] stat;
    public int Duratation;
    public bool OneTimeUse;
    public bool Endless;

    [SerializeReference] protected Unit UnitInEffect;
    /// <summary>
    /// InitEffect is virtual, so a subclass override runs here before that subclass's constructor
    /// body.
    /// </summary>
    public UnitEffect(string effectName, Sprite effectSprite, EffectStat[] stat,  int duratation, bool oneTimeUse, Unit unitInEffect, bool PositiveEffect, int EffectLVL, bool Endless)
    {
        this.EffectName = effectName;
        this.EffectSprite = effectSprite;
        this.stat = stat;
        this.Duratation = duratation;
        this.OneTimeUse = oneTimeUse;
        UnitInEffect = unitInEffect;
        this.PositiveEffect = PositiveEffect;
        this.EffectLVL = EffectLVL;
        this.Endless = Endless;
        InitEffect(UnitInEffect);
    }

    public UnitEffect(UnitEffect effect, Unit UnitInEffect)
    {
        this.EffectName = effect.EffectName;
        this.EffectSprite = effect.EffectSprite;
        // The stat array is shared with the template by reference, not duplicated.
        this.stat = effect.stat;
        this.Duratation = effect.Duratation;
        this.OneTimeUse = effect.OneTimeUse;
        this.UnitInEffect = UnitInEffect;
        this.PositiveEffect = effect.PositiveEffect;
        this.EffectLVL = effect.EffectLVL;
        this.Endless = effect.Endless;
        InitEffect(UnitInEffect);
    }

    /// <summary>
    /// Builds without calling InitEffect; PositiveEffect keeps its true default, while EffectLVL
    /// and Endless stay 0 and false.
    /// </summary>
    public UnitEffect(string effectName, Sprite effectSprite, EffectStat[] stat, int duratation, bool oneTimeUse, Unit unitInEffect)
    {
        this.EffectName = effectName;
        this.EffectSprite = effectSprite;
        this.stat = stat;
        this.Duratation = duratation;
        this.OneTimeUse = oneTimeUse;
        UnitInEffect = unitInEffect;
    }

    public virtual void ActivateEffect(Unit unit)
    {
        // Only stats flagged OnUnitTurnActivate and of kind CurrentHp act here, changing health by
        // their amount with green text.
        for (int i = 0; i < stat.Length; i++)
        {
            if (stat[i].OnUnitTurnActivate)
            {
                switch (stat[i].stat)
                {
                    case StatToChange.CurrentHp:
                        unit.OnHealthChange(stat[i].amountToChangeStat, new Color32(20,200,20,255));
                        break;
                }
            }
        }
        // Endless effects keep their duration; all others lose one per call.
        if(!Endless)
            Duratation--;
    }

    protected virtual void InitEffect(Unit unit)
    {
        // Returns without applying stats when the unit already reports this effect.
        if (unit.IsEffectOnUnit(this))
        {
            return;
        }

        for (int i = 0; i < stat.Length; i++)
        {
            // Passive stats other than HP are applied once here and reverted in OnEffectEnd by the
            // same amount.
            if (stat[i].PassiveEffect && stat[i].stat != StatToChange.CurrentHp)
            {
                unit.ChangeEffectStats(stat[i].stat, true, stat[i].amountToChangeStat);
            }
        }
    }

    /// <summary>
    /// Reverts the passive non-HP stats that InitEffect applied, then removes the effect by name.
    /// </summary>
    public virtual void OnEffectEnd()
    {
        for (int i=0; i < stat.Length; i++)
        {
            if (stat[i].PassiveEffect && stat[i].stat != StatToChange.CurrentHp)
            {
                UnitInEffect.ChangeEffectStats(stat[i].stat, false, stat[i].amountToChangeStat);
            }
        }
        UnitInEffect.RemoveEffect(EffectName);
    }

}
/// <summary>
/// One stat change carried by an effect; OnUnitTurnActivate defaults to true.
/// </summary>
[System.Serializable]
public class EffectStat
{
    public StatToChange stat;
    public int amountToChangeStat;
    public bool PassiveEffect;
    public bool OnUnitTurnActivate = true;
}
