/*
 * Holds one battle unit's serializable stats and runs its combat rules: damage reduction, health
 * clamping and death, timed effects, per-turn action points, experience and levelling, and armour
 * stat changes. Each turn, stamina and aura are split into point slots (AvaiableUnitPoints and
 * AvaiableUnitManaPoints), and spending zeroes those slots from the front. SetUnitTurn must
 * therefore run before a unit acts, or the arrays may be null. Health changes go through
 * OnHealthChange, which clamps the value, triggers death handling and updates the damage text and
 * HUD. Effects live in UnitActivedEffects and are applied and expired from SetUnitTurn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization;

[System.Serializable]
public class Unit
{
    [Header("Unit Info")]
    public int UnitID;
    [SerializeField] private string unitName;
    [SerializeField] private LocalizedString unitNameString;
    [SerializeField] private GameObject unitPrefab;
    [SerializeField] private UnitSpells unitSpells;

    [Header("Unit LVL")]
    [SerializeField]
    private int unitLevel;
    [SerializeField]
    private int unitExp;
    /// <summary>
    /// First level threshold; UpLevel replaces it with a growing curve after every level.
    /// </summary>
    [SerializeField]
    private int unitRequiredExp = 50;
    public UnitUpgrade unitUpgrade;

    [Header("Unit HP")]
    [SerializeField]
    private int currentHP;
    [SerializeField]
    private int maxHP;
    [SerializeField]
    private int regeneration;

    [Header("Unit Stamina")]
    [SerializeField]
    private int stamina;
    [SerializeField]
    private int maxStamina;
    [SerializeField]
    private int reaction;

    [Header("Unit Mana")]
    [SerializeField]
    private int aura;
    [SerializeField]
    private int maxAura;
    /// <summary>
    /// With the default of 1, all aura goes into a single mana slot.
    /// </summary>
    [SerializeField]
    private int discernment = 1;

    [Header("Unit Base stats")]
    [SerializeField]
    private int physicalDefencePercent;
    [SerializeField]
    private int physicalDefence;
    [SerializeField]
    private int magicalDefencePercent;
    [SerializeField]
    private int magicalDefence;

    [Header("Audio")]
    [SerializeField]
    private AudioClip hurtAudioClip;

    [Header("Equipment")]
    [SerializeField]
    public UnitEquipment UnitEquipment = new UnitEquipment();

    /// <summary>
    /// Timed effects on the unit; AddEffect never adds a second entry with the same EffectName.
    /// </summary>
    public List<UnitEffect> UnitActivedEffects = new();
    /// <summary>
    /// One slot per reaction point, filled from maxStamina by UpdateAvaiablePoints and zeroed by
    /// SpendPoints.
    /// </summary>
    [HideInInspector]
    public int[] AvaiableUnitPoints;
    /// <summary>
    /// Same as AvaiableUnitPoints, but built from discernment and maxAura.
    /// </summary>
    [HideInInspector]
    public int[] AvaiableUnitManaPoints;
    [HideInInspector]
    public GameObject UnitGameObject;
    [HideInInspector]
    public UnitInfoHUD unitHUD;
    [HideInInspector]
    public BattleUnit BattleUnit;

    public string UnitName => unitName;
    public LocalizedString UnitNameString => unitNameString;
    public GameObject UnitPrefab => unitPrefab;
    public UnitSpells UnitSpells => unitSpells;
    public int UnitLevel => unitLevel;
    public int UnitExp => unitExp;
    public int UnitRequiredExp => unitRequiredExp;
    public int CurrentHP => currentHP;
    public int MaxHP => maxHP;
    public int Regeneration => regeneration;
    public int Stamina => stamina;
    public int MaxStamina => maxStamina;
    public int Reaction => reaction;
    public int Aura => aura;
    public int MaxAura => maxAura;
    public int Discernment => discernment;
    public int PhysicalDefencePercent => physicalDefencePercent;
    public int PhysicalDefence => physicalDefence;
    public int MagicalDefencePercent => magicalDefencePercent;
    public int MagicalDefence => magicalDefence;
    /// <summary>
    /// Creates the nested objects so that a unit built in code does not start with them null.
    /// </summary>
    public Unit()
    {
        UnitEquipment = new UnitEquipment();
        unitUpgrade = new UnitUpgrade();
        unitNameString = new LocalizedString();
        unitSpells = new UnitSpells();
    }
    /// <summary>
    /// Copies a UnitData template into this unit. The localized name is rebuilt from its table and
    /// entry references, and equipment and upgrades are built as new objects from the data's ones.
    /// The spell list is not touched.
    /// </summary>
    public virtual void ChangeUnitSettings(UnitData data)
    {
        UnitID = data.UnitID;
        unitName = data.UnitName;
        unitNameString = new LocalizedString(data.UnitNameString.TableReference, data.UnitNameString.TableEntryReference);
        unitPrefab = data.UnitPrefab;

        UnitEquipment = new UnitEquipment(data.UnitEquipment);
        unitUpgrade = new UnitUpgrade(data.unitUpgrade);
        //Copy
        unitLevel = data.UnitLevel;
        currentHP = data.CurrentHP;
        maxHP = data.MaxHP;
        regeneration = data.Regeneration;

        stamina = data.Stamina;
        maxStamina = data.MaxStamina;
        reaction = data.Reaction;

        aura = data.Aura;
        maxAura = data.MaxAura;
        discernment = data.Discernment;

        physicalDefencePercent = data.PhysicalDefencePercent;
        physicalDefence = data.PhysicalDefence;
        magicalDefencePercent = data.MagicalDefencePercent;
        magicalDefence = data.MagicalDefence;

        unitExp = data.UnitExp;

        hurtAudioClip = data.HurtAudioClip;
    }
    /// <summary>
    /// Restores saved values from another Unit. unitSpells takes the same UnitSpells instance, so
    /// both units share one list. The name string, prefab, equipment and hurt sound keep their
    /// current values. Upgrades are loaded into the existing object only when it is not null.
    /// </summary>
    public void LoadUnit(Unit data)
    {
        UnitID = data.UnitID;
        unitName = data.unitName;
        //Copy
        unitLevel = data.UnitLevel;
        currentHP = data.CurrentHP;
        maxHP = data.MaxHP;
        unitSpells = data.UnitSpells;
        regeneration = data.Regeneration;

        stamina = data.Stamina;
        maxStamina = data.MaxStamina;
        reaction = data.Reaction;

        aura = data.Aura;
        maxAura = data.MaxAura;
        discernment = data.Discernment;

        physicalDefencePercent = data.PhysicalDefencePercent;
        physicalDefence = data.PhysicalDefence;
        magicalDefencePercent = data.MagicalDefencePercent;
        magicalDefence = data.MagicalDefence;

        unitExp = data.UnitExp;

        if (unitUpgrade != null)
        {
            unitUpgrade.Load(data.unitUpgrade);
        }
    }
    #region BaseChangeMethods
    /// <summary>
    /// Clamps HP to the range 0..maxHP after adding value. Reaching 0 or less calls OnUnitDead
    /// every time, including for a unit already at 0.
    /// </summary>
    private int OnHealthChange(int value)
    {
        currentHP += value;
        if (currentHP <= 0)
        {
            currentHP = 0;
            OnUnitDead();
        }
        else if (currentHP > maxHP)
        {
            currentHP = maxHP;
        }
        return currentHP;
    }
    /// <summary>
    /// Negative values show damage text in the given colour, while zero or positive values show
    /// heal text. The HUD then refreshes if there is one.
    /// </summary>
    public int OnHealthChange(int value, Color32 color)
    {
        OnHealthChange(value);

        if (value < 0)
        {
            BattleUnit.CreateDamageText(value, color);
        }
        else if (BattleUnit != null)
        {
            BattleUnit.CreateHealText(value);
        }

        if (unitHUD != null)
            unitHUD.UpdateHUD(this);

        return currentHP;
    }
    /// <summary>
    /// Like the colour overload, but only damage is shown; heals update the HUD without any text.
    /// </summary>
    public int OnHealthChange(int value, WeaponType type)
    {
        OnHealthChange(value);
        if (value < 0)
        {
            BattleUnit.CreateDamageText(value, type);
        }
        if (unitHUD != null)
            unitHUD.UpdateHUD(this);
        return currentHP;
    }
    #endregion
    #region Units Actions
    /// <summary>
    /// Returns true when the hit leaves HP at 0. Flat defence reduced by ArmorIgnore is taken off
    /// first, then the percent defence. ArmorIgnoreDamage is added afterwards and is never reduced.
    /// </summary>
    public bool TakeDamage(int damage, int ArmorIgnore, int ArmorIgnoreDamage, WeaponType weaponType,Unit unitDoingAttack)
    {
        // The damage listener only runs when an attacker is given. The hurt sound plays on every
        // call, even for a hit that deals nothing.
        if (onTakeDamage !=null && unitDoingAttack != null)
        {
            onTakeDamage(unitDoingAttack);
        }

        Singleton<SoundsManager>.Instance.PlaySoundClip(hurtAudioClip);

        int TotalDamage = 0;
        //Pysical attack damage
        if (weaponType == WeaponType.Physical)
        {
            // Flat defence left after ArmorIgnore, floored at 0 so that ignoring more than the
            // defence adds nothing.
            int PhysicalDamage = physicalDefence - ArmorIgnore;
            if (PhysicalDamage < 0)
            {
                PhysicalDamage = 0;
            }
            // The percent defence then takes its share off. Example: damage 30, defence 10,
            // ArmorIgnore 4 and 50 percent give (30 - 6) * 50 / 100 = 12; 100 percent or more blocks
            // it all.
            TotalDamage = (damage - PhysicalDamage) * System.Math.Max(0, 100 - physicalDefencePercent) / 100;
        }
        //MagicalDamage
        else if (weaponType == WeaponType.Magic)
        {
            // Magic uses the same two-step reduction with the magical stats. Any other weapon type
            // leaves TotalDamage at 0, so only ArmorIgnoreDamage lands.
            int MagicalDamage = MagicalDefence - ArmorIgnore;
            if (MagicalDamage < 0)
            {
                MagicalDamage = 0;
            }
            TotalDamage = (damage - MagicalDamage) * System.Math.Max(0, 100 - magicalDefencePercent) / 100;
        }
        // Clamping before the add keeps a defence larger than the damage from healing the unit.
        // Example: damage 5 against flat defence 8 and 0 percent gives -3, which is clamped to 0.
        if (TotalDamage < 0)
            TotalDamage = 0;
        TotalDamage += ArmorIgnoreDamage;
        //Apply Change
        currentHP = OnHealthChange(-TotalDamage, weaponType);


        //Check Death
        if (currentHP <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion
    #region Effect
    /// <summary>
    /// Effects are matched by EffectName, not by reference.
    /// </summary>
    public bool IsEffectOnUnit(UnitEffect effect)
    {
        for (int i = 0; i < UnitActivedEffects.Count; i++)
        {
            if (UnitActivedEffects[i].EffectName == effect.EffectName)
            {
                return true;
            }
        }
        return false;
    }
    public delegate void OnEffectAdd(UnitEffect effect);
    public OnEffectAdd onEffectAdd;
    /// <summary>
    /// One-time effects run at once and are not stored. A timed effect already on the unit keeps
    /// its entry and takes the longer of the two durations; a new one is appended. onEffectAdd
    /// fires in every case.
    /// </summary>
    public void AddEffect(UnitEffect effect)
    {
        if (effect.OneTimeUse)
        {
            ActivateEffect(effect);
        }
        else
        {
            if (IsEffectOnUnit(effect))
            {
                for (int i = 0; i < UnitActivedEffects.Count; i++)
                {
                    if (UnitActivedEffects[i].EffectName == effect.EffectName)
                    {
                        if (UnitActivedEffects[i].Duratation < effect.Duratation)
                        {
                            UnitActivedEffects[i].Duratation = effect.Duratation;
                        }
                    }
                }
            }
            else
            {
                UnitActivedEffects.Add(effect);
            }
            //UI change
            if (unitHUD != null)
                unitHUD.UpdateHUD(this);
        }

        if(onEffectAdd != null)
        {
            onEffectAdd(effect);
        }
    }
    //Remove effect from list
    public void RemoveEffect(int id)
    {
        UnitActivedEffects.RemoveAt(id);
        //UI change
        if (unitHUD != null)
            unitHUD.UpdateHUD(this);
    }
    public void RemoveEffect(string EffectName)
    {
        for (int i = 0; i < UnitActivedEffects.Count; i++)
        {
            if (UnitActivedEffects[i].EffectName == EffectName)
            {
                this.RemoveEffect(i);
            }
        }
    }
    //Remove if effect ended
    private void RemoveDiactivatedEffects()
    {
        // The entry is handed to OnEffectEnd rather than removed here. i is stepped back so the
        // same slot is checked again on the next pass.
        for (int i = 0; i < UnitActivedEffects.Count; i++)
        {
            if (UnitActivedEffects[i].Duratation <= 0)
            {
                UnitActivedEffects[i].OnEffectEnd();
                i--;
            }
        }
    }
    //Activate effect on change of ammount
    private void ActivateEffect(UnitEffect effect)
    {
        effect.ActivateEffect(this);
    }
    //Activate all effects
    public void ActivateEffects()
    {
        // Applies every stored effect once, in list order; SetUnitTurn calls this at the start of
        // each turn.
        for (int i = 0; i < UnitActivedEffects.Count; i++)
        {
            ActivateEffect(UnitActivedEffects[i]);
        }
    }
    /// <summary>
    /// IsAdd chooses the sign, so passing the same value with IsAdd false reverses an earlier
    /// change. Current HP, stamina and aura are not clamped here.
    /// </summary>
    public void ChangeEffectStats(StatToChange type,bool IsAdd,int value)
    {
        switch (type)
        {
            case StatToChange.MaxHealth:
                maxHP += IsAdd ? value : -value;//Adding
                break;
            case StatToChange.MagicalDefence:
                magicalDefence += IsAdd ? value : -value;//Adding
                break;
            case StatToChange.MagicalDefencePercent:
                magicalDefencePercent += IsAdd ? value : -value;//Adding
                break;
            case StatToChange.PhysicalDefencePercent:
                physicalDefencePercent += IsAdd ? value : -value;//Adding
                break;
            case StatToChange.PhysicalDefence:
                physicalDefence += IsAdd ? value : -value;//Adding
                break;
            case StatToChange.Regeneration:
                regeneration += IsAdd ? value : -value;//Adding
                break;
            case StatToChange.MaxStamina:
                maxStamina += IsAdd ? value : -value;//Adding
                break;
            case StatToChange.MaxAura:
                maxAura += IsAdd ? value : -value;//Adding
                break;
            case StatToChange.Reaction:
                reaction += IsAdd ? value : -value;//Adding
                break;
            case StatToChange.Discernment:
                discernment += IsAdd ? value : -value;//Adding
                break;
            default:
                break;
        }
    }
    #endregion
    #region Refresh Unit Points
    /// <summary>
    /// Splits maxStamina into reaction slots as evenly as possible, gives the remainder to the
    /// first slots and refills stamina to the maximum. Example: reaction 3 and maxStamina 10 give
    /// 10 / 3 = 3 per slot plus a remainder of 1, so the slots are [4, 3, 3]. Reaction 0 or less
    /// gives an empty array and leaves stamina as it was.
    /// </summary>
    public int[] UpdateAvaiablePoints(int reaction, int maxStamina, ref int stamina)
    {
        int[] unitPoints;
        if (reaction <= 0)
        {
            unitPoints = new int[0];
            return unitPoints;
        }
        unitPoints = new int[reaction];
        int remain = (maxStamina % reaction);

        stamina = maxStamina;
        for (int i = 0; i < unitPoints.Length; i++)
        {
            unitPoints[i] = (maxStamina / reaction);
            if (remain > 0)
            {
                unitPoints[i] += 1;
                remain -= 1;
            }
        }
        return unitPoints;
    }
    /// <summary>
    /// Fails when stamina is below the cost. Otherwise slots are summed from the front until they
    /// cover the cost, and every slot used is set to 0, even if only part of it was needed.
    /// Example: slots [4, 3, 3], stamina 10 and cost 5 sum to 4, then 7, which covers it; the slots
    /// become [0, 0, 3] and stamina becomes 5. If all slots together fall short, nothing changes
    /// and it returns false.
    /// </summary>
    public bool SpendPoints(int Points, ref int[] AvaiableUnitPoints,ref int stamina)
    {
        if (stamina < Points)
        {
            return false;
        }
        int PointsForSpell = 0;
        for (int i = 0; i < AvaiableUnitPoints.Length; i++)
        {
            PointsForSpell += AvaiableUnitPoints[i];
            if (PointsForSpell >= Points)
            {
                for (int j = 0; j <= i; j++)
                {
                    AvaiableUnitPoints[j] = 0;
                }
                stamina = stamina - Points;
                if (unitHUD != null)
                    unitHUD.UpdateHUD(this);
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Rebuilds both slot arrays and refills stamina and aura to their maximums.
    /// </summary>
    public void UpdateAvaiablePoints()
    {
        AvaiableUnitPoints = UpdateAvaiablePoints(reaction, maxStamina, ref stamina);
        AvaiableUnitManaPoints = UpdateAvaiablePoints(discernment, maxAura, ref aura);
    }
    /// <summary>
    /// Spends from the pool that matches the equipped weapon's type.
    /// </summary>
    public bool SpendUnitPoints(int points)
    {
        return SpendUnitPoints(points, UnitEquipment.UnitWeapon.WeaponType);
    }

    /// <summary>
    /// Physical draws on stamina slots and Magic on aura slots; any other type spends nothing and
    /// returns false.
    /// </summary>
    public bool SpendUnitPoints(int points,WeaponType type)
    {
        switch (type)
        {
            case WeaponType.Physical:
                return SpendPoints(points,ref AvaiableUnitPoints,ref stamina);
            case WeaponType.Magic:
                return SpendPoints(points, ref AvaiableUnitManaPoints, ref aura);
            default:
                return false;
        }
    }
    /// <summary>
    /// Swapping weapons costs one stamina, but the whole first slot that still holds points is
    /// emptied.
    /// </summary>
    public bool SpendStaminaForSwapWeapon()
    {
        return SpendPoints(1,ref AvaiableUnitPoints,ref stamina);
    }
    /// <summary>
    /// Both branches call SpendUnitPoints, so a true result means the points have already been
    /// deducted.
    /// </summary>
    public bool IsPointsCanSpend(int points)
    {
        switch (UnitEquipment.UnitWeapon.WeaponType)
        {
            case WeaponType.Physical:
                if (SpendUnitPoints(points))
                {
                    return true;
                }
                break;
            case WeaponType.Magic:
                if (SpendUnitPoints(points))
                {
                    return true;
                }
                break;
            default:
                break;
        }
        return false;
    }
    #endregion

    public virtual Weapon SwapWeapon(Weapon weapon)
    {
        return UnitEquipment.EquipWeapon(weapon);
    }
    /// <summary>
    /// Spends the equipped weapon's point cost from the pool of its type; false means the unit
    /// cannot attack.
    /// </summary>
    public virtual bool PrepareForAttack()
    {
        return SpendUnitPoints(UnitEquipment.UnitWeapon.PointsCost);
    }

    //Actions after battle
    public void ResetUnitBattleProperties()
    {
        // Iterating from the end keeps the remaining indices valid if OnEffectEnd takes the entry
        // out of the list.
        for (int i = UnitActivedEffects.Count - 1; i >= 0; i--)
        {
            UnitActivedEffects[i].OnEffectEnd();
        }
    }
    #region Events
    /// <summary>
    /// Raised by TakeDamage with the attacker, before any damage is worked out.
    /// </summary>
    public delegate void OnTakeDamage(Unit unitDoingAttack);

    public OnTakeDamage onTakeDamage;

    /// <summary>
    /// Raised by SetUnitTurn before effects are applied.
    /// </summary>
    public delegate void OnUnitTurn(Unit unit);

    public OnUnitTurn onUnitTurn;
    #endregion
    /// <summary>
    /// Runs the start of a turn in this order: listeners, every effect, a HUD refresh, refilled
    /// point slots, and finally removal of effects whose duration is 0 or less. Returns true when
    /// the unit is at 0 HP afterwards. unitHUD is used here without a null check, so it must be
    /// set.
    /// </summary>
    public bool SetUnitTurn()
    {
        if (onUnitTurn != null)
            onUnitTurn(this);

        ActivateEffects();
        unitHUD.UpdateHUD(this);
        UpdateAvaiablePoints();
        RemoveDiactivatedEffects();

        if (currentHP <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Levels up at most once per call; any surplus above the new threshold stays in unitExp until
    /// the next call.
    /// </summary>
    public void AddExp(int exp)
    {
        unitExp += exp;
        if (unitExp >= unitRequiredExp)
        {
            UpLevel();
        }
    }
    /// <summary>
    /// The new threshold is 500 * 1.2^level + 250 * level, truncated. Level 1 needs 500 * 1.2 + 250
    /// = 850, and level 2 needs 720 + 500 = 1220.
    /// </summary>
    private void UpLevel()
    {
        unitLevel += 1;
        unitUpgrade.UpgradePoints += 1;
        unitExp -= unitRequiredExp;

        unitRequiredExp = (int)(500f * Mathf.Pow(1.2f, unitLevel) + 250 * unitLevel);
    }
    /// <summary>
    /// statToChange is a StatToChange value cast to int. The upgrade point is taken before the
    /// switch, so Regeneration or an unknown value uses up the point with no stat change. Each
    /// increase comes from the matching upgrade entry.
    /// </summary>
    public void UpgradeStat(int statToChange)
    {
        if (unitUpgrade.UpgradePoints <= 0)
            return;

        unitUpgrade.UpgradePoints -= 1;


        switch (statToChange)
        {
            case (int)StatToChange.MaxHealth:
                maxHP += unitUpgrade.MaxHP.Upgrade();
                break;
            case (int)StatToChange.MaxStamina:
                maxStamina += unitUpgrade.MaxStamina.Upgrade();
                break;
            case (int)StatToChange.Reaction:
                reaction += unitUpgrade.Reaction.Upgrade();
                break;
            case (int)StatToChange.MaxAura:
                maxAura += unitUpgrade.MaxAura.Upgrade();
                break;
            case (int)StatToChange.Discernment:
                discernment += unitUpgrade.Discrisment.Upgrade();
                break;
            case (int)StatToChange.PhysicalDefence:
                physicalDefence += unitUpgrade.PhysicalDefence.Upgrade();
                break;
            case (int)StatToChange.MagicalDefence:
                magicalDefence += unitUpgrade.MagicDefence.Upgrade();
                break;
            case (int)StatToChange.PhysicalDefencePercent:
                physicalDefencePercent += unitUpgrade.PhysicalDefencePercent.Upgrade();
                break;
            case (int)StatToChange.MagicalDefencePercent:
                magicalDefencePercent += unitUpgrade.MagicDefencePercent.Upgrade();
                break;
            case (int)StatToChange.Regeneration:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Starts the death animation and reports the kill to the battle events; OnHealthChange calls
    /// this whenever HP drops to 0.
    /// </summary>
    protected virtual void OnUnitDead()
    {
        BattleUnit.StartUnitDead();
        Singleton<GameEventsManager>.Instance.battleEvents.UnitKill(this);
    }

    /// <summary>
    /// Removes the old item's bonuses, then adds the new item's; either may be null for an empty
    /// slot. Only currentHP is clamped to the new maxHP afterwards, while stamina and aura are left
    /// as they are. Example: with maxHP 100 and currentHP 100, swapping a +20 HP item for a +5 one
    /// gives maxHP 85 and currentHP 85.
    /// </summary>
    public void OnArmorChange(ArmorItemSO newItem,ArmorItemSO oldItem)
    {
        if(oldItem != null)
        {
            maxHP      -= oldItem.HP;
            physicalDefence -= oldItem.physicalDefence;
            magicalDefence  -= oldItem.magicalDefence;

            maxAura      -= oldItem.Aura;
            maxStamina       -= oldItem.stamina;
            reaction    -= oldItem.reaction;
            discernment -= oldItem.discernment;

            magicalDefencePercent  -= oldItem.magicalDefencePercent;
            physicalDefencePercent -= oldItem.physicalDefencePercent;
        }

        if(newItem != null)
        {
            maxHP += newItem.HP;
            physicalDefence += newItem.physicalDefence;
            magicalDefence  += newItem.magicalDefence;
                                 
            maxAura      += newItem.Aura;
            maxStamina       += newItem.stamina;
            reaction    += newItem.reaction;
            discernment += newItem.discernment;
                        
            magicalDefencePercent  += newItem.magicalDefencePercent;
            physicalDefencePercent += newItem.physicalDefencePercent;
        }
        if (currentHP > maxHP)
            currentHP = maxHP;
    }
}
