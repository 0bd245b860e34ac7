/*
 * Defines an effect that strikes back at any other unit that damages the unit carrying it. The
 * asset builds an AuraSpikes for a target, and the base constructor's call to InitEffect
 * subscribes it to that target's onTakeDamage. Each such hit deals the first stat's amount as
 * magic damage and uses one charge of Duratation, until OnEffectEnd unsubscribes it.
 */
using Unity.VisualScripting;
using UnityEngine;

[CreateAssetMenu(fileName = "NewEffect", menuName = "Effects/AuraSpikes")]
public class AuraSpikesSO : BaseUnitEffectSO, IUnitEffect
{
    public AuraSpikes effect;

    public override UnitEffect GetEffect(Unit UnitAppliedEffect, Unit UnitInEffect)
    {
        return new AuraSpikes(effect, UnitAppliedEffect, UnitInEffect);
    }
}

[System.Serializable]
public class AuraSpikes: UnitEffect
{
    public AuraSpikes(UnitEffect effect, Unit unit, Unit UnitInEffect): base(effect, UnitInEffect) { }
    protected override void InitEffect(Unit unit)
    {
        // Returns without subscribing when the unit already reports this effect.
        if (unit.IsEffectOnUnit(this))
        {
            return;
        }
        unit.onTakeDamage += ActivateEffect;

        Debug.Log("Effect subscribed!");
    }
    public override void ActivateEffect(Unit unitDoingAttack)
    {
        // Damage the unit in effect deals to itself is ignored and uses no charge.
        if(unitDoingAttack == UnitInEffect)
        {
            return;
        }
        unitDoingAttack.TakeDamage(stat[0].amountToChangeStat, 0, 0, WeaponType.Magic, null);
        // With Duratation 3, the third reflected hit brings it to 0 and ends the effect.
        Duratation--;
        if (Duratation <= 0)
        {
            OnEffectEnd();
        }
    }

    public override void OnEffectEnd()
    {
        UnitInEffect.onTakeDamage -= ActivateEffect;
        base.OnEffectEnd();
        Debug.Log("Effect Unsubscribed!");
    }
}
