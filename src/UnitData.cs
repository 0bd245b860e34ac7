/*
 * Asset holding a unit's fixed configuration: identity, prefab, equipment, weapons, actions, level
 * and experience, HP, stamina, aura, defences, hurt sound and drops. Values are set in the
 * Inspector and read through get-only properties. Only UnitID, unitUpgrade and discernment are
 * public fields that other code can assign directly. UnitDrop, at the end, describes one entry of
 * the drop list.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "NewUnitData", menuName = "Unit/Unit")]
public class UnitData : ScriptableObject
{
    [Header("Unit Info")]
    public int UnitID;
    [SerializeField]string unitName;
    [SerializeField] LocalizedString unitNameString;
    [SerializeField] GameObject unitPrefab;

    [Header("Equipment")]
    [SerializeField] UnitEquipment unitEquipment;
    [SerializeField] Weapon[] availableWeapon;
    [SerializeField] UnitAction[] availableActions;

    [Header("Unit LVL")]
    [SerializeField] int unitLevel;
    [SerializeField] int unitExp;
    /// <summary>
    /// Holds the upgrade level and per-upgrade increment for each stat, plus unspent points; see
    /// UnitUpgrade.
    /// </summary>
    public UnitUpgrade unitUpgrade;

    [Header("Unit HP")]
    [SerializeField] int currentHP;
    [SerializeField] int maxHP;
    [SerializeField] int regeneration;

    [Header("Unit Stamina")]
    [SerializeField] int stamina;
    [SerializeField] int maxStamina;
    [SerializeField] int reaction;

    [Header("Unit Mana")]
    [SerializeField] int aura;
    [SerializeField] int maxAura;
    public int discernment;

    [Header("Unit Base stats")]
    [SerializeField] int physicalDefencePercent;
    [SerializeField] int physicalDefence;
    [SerializeField] int magicalDefencePercent;
    [SerializeField] int magicalDefence;

    [Header("Audio")]
    [SerializeField] AudioClip hurtAudioClip;

    [Header("Drop")]
    [SerializeField] UnitDrop[] drop;

    /// <summary>
    /// These properties expose getters only, so callers cannot reassign the fields through them.
    /// The arrays are returned as the same instances, so callers can still change their elements.
    /// </summary>
    public string UnitName { get { return unitName; } }
    public LocalizedString UnitNameString { get { return unitNameString; } }
    public GameObject UnitPrefab { get { return unitPrefab; } }
    public UnitEquipment UnitEquipment { get { return unitEquipment; } }
    public Weapon[] AvailableWeapon { get { return availableWeapon; } }
    public UnitAction[] AvailableActions { get { return availableActions; } }
    public int UnitLevel { get { return unitLevel; } }
    public int CurrentHP { get { return currentHP; } }
    public int MaxHP { get { return maxHP; } }
    public int Regeneration { get { return regeneration; } }
    public int Stamina { get { return stamina; } }
    public int MaxStamina { get { return maxStamina; } }
    public int Reaction { get { return reaction; } }
    public int Aura { get { return aura; } }
    public int MaxAura { get { return maxAura; } }
    /// <summary>
    /// Discernment mirrors the public discernment field, which, unlike the others, can also be
    /// written directly.
    /// </summary>
    public int Discernment { get { return discernment; } }
    public int PhysicalDefencePercent { get { return physicalDefencePercent; } }
    public int PhysicalDefence { get { return physicalDefence; } }
    public int MagicalDefencePercent { get { return magicalDefencePercent; } }
    public int MagicalDefence { get { return magicalDefence; } }
    public int UnitExp { get { return unitExp; } }
    public AudioClip HurtAudioClip { get { return hurtAudioClip; } }
    public UnitDrop[] Drop { get { return drop; } }
}

/// <summary>
/// One drop-list entry: the item, how many of it, and a Chance value.
/// </summary>
[System.Serializable]
public class UnitDrop
{
    public ItemData item;
    public int count;
    public int Chance;
}
