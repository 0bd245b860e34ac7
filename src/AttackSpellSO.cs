/*
 * Attack spells spend the caster's mana and then start a battle attack animation with two
 * callbacks. The hit callback applies the spell weapon's damage. The end callback resolves death
 * and hands control back to the player turn. CastSpell only spends the mana and refreshes the
 * action-point display.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "NewSpell", menuName = "Unit/Spell/AttackSpell")]
public class AttackSpellSO : SpellSO
{
    public Weapon spellWeapon;
    public AudioClip CastClip;

    public override void CastSpell(Unit unitDoCast)
    {
        if (unitDoCast.SpendUnitPoints(ManaCost, WeaponType.Magic))
        {
            Singleton<BattleHandler>.Instance.ui.onChangeActionPoints.Invoke(unitDoCast);
        }
    }
    /// <summary>
    /// Nothing happens when the mana cannot be spent. The battle state is set to WAIT before the
    /// animation starts, and PlayerTurn is only called from the end callback.
    /// </summary>
    public virtual void CastAttackSpell(Unit unitDoCast, Unit AttackedUnit)
    {
        if (unitDoCast.SpendUnitPoints(ManaCost, WeaponType.Magic))
        {
            // Both callbacks capture this local, so the end callback reads whatever result the hit
            // callback stored in it.
            bool isDead = false;
            Singleton<BattleHandler>.Instance.ui.ShowBattleMenu("Main");
            Singleton<BattleHandler>.Instance.state = BattleState.WAIT;
            unitDoCast.BattleUnit.Attack(
                () =>
                {
                    isDead = spellWeapon.Attack(unitDoCast, ref AttackedUnit);
                    AttackedUnit.unitHUD.UpdateHUD(AttackedUnit);
                    Singleton<BattleHandler>.Instance.ui.UpdateTextLocalizedString(new LocalizedString("BattleUI", "AttackSuccsesfulKey"));
                },
                () =>
                {
                    Singleton<BattleHandler>.Instance.StartCoroutine(Singleton<BattleHandler>.Instance.OnUnitDead
                        (isDead, AttackedUnit));

                    Singleton<BattleHandler>.Instance.PlayerTurn();
                }
                , AttackedUnit, spellWeapon);

            Singleton<SoundsManager>.Instance.PlaySoundClip(CastClip);
            Singleton<PlayerUnit>.Instance.AllyParty.PlayerUnit.BattleUnit.PlayShineAnim();
            Singleton<BattleHandler>.Instance.ui.onChangeActionPoints.Invoke(unitDoCast);
        }
    }
}
