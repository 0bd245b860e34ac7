/*
 * Animates one unit on the battlefield. Update moves the unit only while it is in the Slide state.
 * Attack chains two slides and a weapon projectile through callbacks, and the helper methods spawn
 * floating damage or heal text and toggle animator bools. Damage text is parented to the object
 * tagged BattleUI, which is found once in Start.
 */
using System;
using TMPro;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.UI;

public class BattleUnit : MonoBehaviour
{
    public BattleUnitState state;
    [SerializeField] Transform SliderPoint;

    [Header("UI")]
    public Sprite UnitHUDSprite;

    [Header("Animator")]
    [SerializeField] private Animator animator;

    [Header("DamageText")]
    [SerializeField] private GameObject DamageTextPrefab;
    [SerializeField] private Color PhysicalDamageColor;
    [SerializeField] private Color MagicDamageColor;
    [SerializeField] private Color HealColor;

    Vector3 slideUnitPosition;
    Action OnSlideComplete;
    Transform battleUITransform;

    void Start()
    {
        battleUITransform = GameObject.FindWithTag("BattleUI").transform;
    }

    void Update()
    {
        switch (state)
        {
            case BattleUnitState.Idle:
                break;
            case BattleUnitState.Busy:
                break;
            case BattleUnitState.Slide:
                HandleSlide();
                break;
        }
    }

    public void Attack(Action OnAttack, Action OnAttackComplete, Unit AttackedUnit, Weapon UnitDoingAttackWeapon)
    {
        // The sprite's facing decides which way the unit steps out, 3 units left when flipped and
        // 3 right otherwise; the projectile gets the same flip.
        bool ProjectileFlip = GetComponent<SpriteRenderer>().flipX;
        if (ProjectileFlip)
        {
            SliderPoint.position = transform.position + new Vector3(-3, 0);
        }
        else
        {
            SliderPoint.position = transform.position + new Vector3(+3, 0);
        }

        Vector3 targetPosition = SliderPoint.position;

        // Captured now so the return slide goes back to where the attack began.
        Vector3 startingPosition = transform.position;

        SlideToPosition(targetPosition, () =>
        {
            // Leaving Slide stops HandleSlide from firing this callback again on later frames
            // while the projectile plays.
            state = BattleUnitState.Busy;
            // The projectile spawns on the target, not on the attacker.
            GameObject projectileGameObject = Instantiate(UnitDoingAttackWeapon.ProjectilePrefab, AttackedUnit.BattleUnit.transform.position, Quaternion.identity);

            WeaponProjectile Projectile = projectileGameObject.GetComponent<WeaponProjectile>();

            projectileGameObject.GetComponent<SpriteRenderer>().flipX = ProjectileFlip;

            if (UnitDoingAttackWeapon.AttackClip != null)
            {
                SoundsManager.Instance.PlaySoundClip(UnitDoingAttackWeapon.AttackClip);
            }


            // OnAttack runs and the return slide starts only when the projectile signals its
            // event; OnAttackComplete comes once the unit is back and Idle.
            Projectile.SetAttackEvent(()=> {
                OnAttack();
                SlideToPosition(startingPosition, () =>
                {
                    state = BattleUnitState.Idle;
                    OnAttackComplete();
                });
            });
        });
    }

    public void StartUnitDead()
    {
        PlayDeadAnimation();

    }
    public void UnitDeadEnd()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// The parameters shadow the fields, hence this. to store them for HandleSlide.
    /// </summary>
    void SlideToPosition(Vector3 slideUnitPosition, Action OnSlideComplete)
    {
        this.slideUnitPosition = slideUnitPosition;
        this.OnSlideComplete = OnSlideComplete;
        state = BattleUnitState.Slide;
    }

    /// <summary>
    /// Each frame covers 5 × deltaTime of the remaining gap, so the motion slows near the end; at
    /// 60 fps a 3-unit gap shrinks by 0.25 on the first frame. Below 0.01 the unit snaps to the
    /// target and the stored callback runs.
    /// </summary>
    private void HandleSlide()
    {
        float slideSpeed = 5f;
        transform.position += (slideUnitPosition - transform.position) * slideSpeed * Time.deltaTime;

        float reachDistance = 0.01f;
        if (Vector3.Distance(transform.position, slideUnitPosition) < reachDistance)
        {
            transform.position = slideUnitPosition;
            OnSlideComplete();
        }
    }

    /// <summary>
    /// Spawns text under the BattleUI transform at this unit's world position, keeping the prefab's
    /// color.
    /// </summary>
    private TextMeshProUGUI CreateDamageText(int damage)
    {
        GameObject damageText = Instantiate(DamageTextPrefab, battleUITransform);

        TextMeshProUGUI textMesh = damageText.GetComponent<TextMeshProUGUI>();
        textMesh.text = damage.ToString();

        damageText.transform.position = transform.position;
        return textMesh;
    }

    public void CreateDamageText(int damage, WeaponType weaponType)
    {
        PlayHurtAnimation();
        TextMeshProUGUI textMesh = CreateDamageText(damage);
        // Weapon types other than Physical and Magic keep the prefab color.
        switch (weaponType)
        {
            case WeaponType.Physical:
                textMesh.color = PhysicalDamageColor;
                break;
            case WeaponType.Magic:
                textMesh.color = MagicDamageColor;
                break;
        }
    }

    public void CreateDamageText(int damage, Color32 textColor)
    {
        PlayHurtAnimation();
        TextMeshProUGUI textMesh = CreateDamageText(damage);
        textMesh.color = textColor;
    }
    /// <summary>
    /// Unlike damage text, this plays no hurt animation and prefixes the amount with a plus.
    /// </summary>
    public void CreateHealText(int HealPoints)
    {
        GameObject HealText = Instantiate(DamageTextPrefab, battleUITransform);

        TextMeshProUGUI textMesh = HealText.GetComponent<TextMeshProUGUI>();
        textMesh.text = "+"+HealPoints.ToString();

        HealText.transform.position = transform.position;
        textMesh.color = HealColor;
    }

    /// <summary>
    /// Toggles the bool: a call made while it is set clears it instead, so successive calls
    /// alternate it between true and false.
    /// </summary>
    public void PlayShineAnim()
    {
        if (animator.GetBool("UnitEffectActivate"))
        { 
            animator.SetBool("UnitEffectActivate", false);
            return;
        }
        animator.SetBool("UnitEffectActivate", true);
    }

    /// <summary>
    /// Toggles the same way as PlayShineAnim, so two hits in a row leave the bool false.
    /// </summary>
    public void PlayHurtAnimation()
    {
        if (animator.GetBool("UnitHurtActivate"))
        {
            animator.SetBool("UnitHurtActivate", false);
            return;
        }
        animator.SetBool("UnitHurtActivate", true);
    }

    public void PlayDeadAnimation()
    {
        animator.SetBool("UnitDeadActivate", true);
    }
}
