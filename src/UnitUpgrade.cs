/*
 * Stores a unit's upgrade levels and unspent points, with one UnitUpgradeStat per stat holding its
 * level and the amount one upgrade adds. The copy constructor builds independent stat objects from
 * a template. Load then overwrites the points and levels from saved data and keeps the template's
 * increments. GetLevel maps a weapon characteristic type to the matching stat level.
 */
using UnityEngine;

[System.Serializable]
public class UnitUpgrade 
{
    public int UpgradePoints;
    public UnitUpgradeStat MaxHP;
    public UnitUpgradeStat MaxStamina;
    public UnitUpgradeStat Reaction;
    public UnitUpgradeStat MaxAura;
    public UnitUpgradeStat Discrisment;
    public UnitUpgradeStat PhysicalDefence;
    public UnitUpgradeStat MagicDefence;

    public UnitUpgradeStat PhysicalDefencePercent;
    public UnitUpgradeStat MagicDefencePercent;

    public UnitUpgrade()
    {

    }
    /// <summary>
    /// Copies each stat's level and increment into new objects, so later upgrades do not touch the
    /// template; UpgradePoints is not copied and stays 0 until Load sets it.
    /// </summary>
    public UnitUpgrade(UnitUpgrade data)
    {
        MaxHP = new UnitUpgradeStat(data.MaxHP);
        MaxStamina = new UnitUpgradeStat(data.MaxStamina);
        MaxAura = new UnitUpgradeStat(data.MaxAura);
        Discrisment = new UnitUpgradeStat(data.Discrisment);
        MagicDefence = new UnitUpgradeStat(data.MagicDefence);
        PhysicalDefence = new UnitUpgradeStat(data.PhysicalDefence);
        Reaction = new UnitUpgradeStat(data.Reaction);
        PhysicalDefencePercent = new UnitUpgradeStat(data.PhysicalDefencePercent);
        MagicDefencePercent = new UnitUpgradeStat(data.MagicDefencePercent);
    }
    /// <summary>
    /// Every stat field here and in data must be non-null, as the copy constructor ensures. Only
    /// levels are copied, so each ValueToAdd stays as it came from the template.
    /// </summary>
    public void Load(UnitUpgrade data)
    {
        UpgradePoints = data.UpgradePoints;
        MaxHP.Level = data.MaxHP.Level;
        MaxStamina.Level = data.MaxStamina.Level;
        Reaction.Level = data.Reaction.Level;
        MaxAura.Level = data.MaxAura.Level;
        Discrisment.Level = data.Discrisment.Level;
        PhysicalDefence.Level = data.PhysicalDefence.Level;
        MagicDefence.Level = data.MagicDefence.Level;

        MagicDefencePercent.Level = data.MagicDefencePercent.Level;
        PhysicalDefencePercent.Level = data.PhysicalDefencePercent.Level;
    }

    /// <summary>
    /// Only stamina, reaction, discernment and aura have their own level; any other type yields 1.
    /// </summary>
    public int GetLevel(WeaponCharacteristicMultiplyerType type)
    {
        switch (type)
        {
            case WeaponCharacteristicMultiplyerType.Stamina:
                return (MaxStamina.Level);
            case WeaponCharacteristicMultiplyerType.Reaction:
                return (Reaction.Level);
            case WeaponCharacteristicMultiplyerType.Discernment:
                return (Discrisment.Level);
            case WeaponCharacteristicMultiplyerType.Aura:
                return (MaxAura.Level);
            default:
                return (1);
        }
    }

}

/// <summary>
/// One upgradable stat: Level counts the upgrades taken, and valueToAdd is the Inspector-set
/// increment per upgrade.
/// </summary>
[System.Serializable]
public class UnitUpgradeStat
{
    public int Level;
    [SerializeField] int valueToAdd;

    public int ValueToAdd { get { return valueToAdd; } }
    /// <summary>
    /// Raises Level by one and returns the increment for the caller to apply; for example, Level 2
    /// with valueToAdd 5 becomes Level 3 and returns 5. No points are spent here.
    /// </summary>
    public int Upgrade()
    {
        Level++;
        return ValueToAdd;
    }
    public UnitUpgradeStat(UnitUpgradeStat data)
    {
        Level = data.Level;
        valueToAdd = data.ValueToAdd;
    }

}
