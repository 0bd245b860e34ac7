/*
 * Effect spells spend the caster's mana and, on success, apply every listed effect to the caster
 * itself. They then play the cast sound and the shine animation and refresh the action-point
 * display.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "NewSpell", menuName = "Unit/Spell/EffectSpell")]
public class EffectSpellSO : SpellSO
{
    public BaseUnitEffectSO[] effects;
    public AudioClip UseSpellAudioClip;

    public override void CastSpell(Unit unitDoCast)
    {
        // If the mana cannot be spent, no effect is added and no sound plays.
        if (unitDoCast.SpendUnitPoints(ManaCost,WeaponType.Magic))
        {
            for (int i = 0; i < effects.Length; i++)
            {
                unitDoCast.AddEffect(effects[i].GetEffect(null,unitDoCast));
            }

            Singleton<SoundsManager>.Instance.PlaySoundClip(UseSpellAudioClip);
            Singleton<PlayerUnit>.Instance.AllyParty.PlayerUnit.BattleUnit.PlayShineAnim();
            Singleton<BattleHandler>.Instance.ui.onChangeActionPoints.Invoke(unitDoCast);
        }
    }
}
