/*
 * Tracks the weapon and four armor slots a unit has equipped. The swap methods return whatever
 * they displace, so the caller can decide what to do with it. A base weapon is the fallback that
 * unequipping restores. Each armor change is reported to the player unit, which is read from the
 * PlayerUnit singleton's ally party, with both the new and the displaced armor.
 */
using UnityEngine;

[System.Serializable]
public class UnitEquipment
{
    [SerializeField] Weapon baseWeapon;
    [SerializeField] Weapon unitWeapon;

    [SerializeField] ArmorItemSO unitHat;
    [SerializeField] ArmorItemSO unitClothes;
    [SerializeField] ArmorItemSO unitBoots;
    [SerializeField] ArmorItemSO unitAccessory;

    public Weapon BaseWeapon { get { return baseWeapon; } set { baseWeapon = value; } }
    public Weapon UnitWeapon { get { return unitWeapon; } }

    public ArmorItemSO UnitHat { get { return unitHat; } }
    public ArmorItemSO UnitClothes { get { return unitClothes; } }
    public ArmorItemSO UnitBoots { get { return unitBoots; } }
    public ArmorItemSO UnitAccessory { get { return unitAccessory; } }

    /// <summary>
    /// Copies slot references rather than the items, so the copy and the source share the same
    /// Weapon and armor objects.
    /// </summary>
    public UnitEquipment(UnitEquipment data)
    {
        baseWeapon = data.baseWeapon;
        unitWeapon = data.unitWeapon;
        unitHat = data.unitHat;
        unitClothes = data.unitClothes;
        unitBoots = data.unitBoots;
        unitAccessory = data.unitAccessory;
    }
    /// <summary>
    /// Leaves every slot null.
    /// </summary>
    public UnitEquipment() { }
    /// <summary>
    /// Swaps in the given weapon without any check; the returned previous weapon may be the base
    /// weapon or null.
    /// </summary>
    public Weapon EquipWeapon(Weapon weapon)
    {
        Weapon oldWeapon = unitWeapon;
        unitWeapon = weapon;
        return (oldWeapon);
    }

    public Weapon UnequipWeapon()
    {
        // When the base weapon is already equipped there is nothing to remove, so null is returned
        // and nothing changes.
        if (unitWeapon == baseWeapon)
            return (null);
        Weapon oldWeapon = unitWeapon;
        unitWeapon = baseWeapon;
        return (oldWeapon);
    }

    public delegate void OnArmorChange();

    /// <summary>
    /// The slot is chosen from armorItem.Type. A null armorItem throws before any slot changes. A
    /// type without a case returns null without touching any slot or sending a notification.
    /// </summary>
    public ArmorItemSO EquipArmor(ArmorItemSO armorItem)
    {
        ArmorItemSO oldArmor;
        switch (armorItem.Type)
        {
            case ArmorType.Hat:
                oldArmor = unitHat;
                unitHat = armorItem;
                break;
            case ArmorType.Boots:
                oldArmor = unitBoots;
                unitBoots = armorItem;
                break;
            case ArmorType.Clothes:
                oldArmor = unitClothes;
                unitClothes = armorItem;
                break;
            case ArmorType.Accessory:
                oldArmor = unitAccessory;
                unitAccessory = armorItem;
                break;
            default:
                return (null);
        }
        // The notification runs after the slot is assigned; the displaced armor passed along is
        // null when the slot was empty.
        Singleton<PlayerUnit>.Instance.AllyParty.PlayerUnit.OnArmorChange(armorItem, oldArmor);
        return (oldArmor);
    }

    /// <summary>
    /// Only armorItem.Type is used, so whatever sits in that slot is cleared and returned, even if
    /// it is a different item from the one passed.
    /// </summary>
    public ArmorItemSO UnequipArmor(ArmorItemSO armorItem)
    {
        ArmorItemSO oldArmor;

        switch (armorItem.Type)
        {
            case ArmorType.Hat:
                oldArmor = unitHat;
                unitHat = null;
                break;
            case ArmorType.Boots:
                oldArmor = unitBoots;
                unitBoots = null;
                break;
            case ArmorType.Clothes:
                oldArmor = unitClothes;
                unitClothes = null;
                break;
            case ArmorType.Accessory:
                oldArmor = unitAccessory;
                unitAccessory = null;
                break;
            default:
                return (null);
        }
        // Passing null as the new item tells the listener that the slot is now empty.
        Singleton<PlayerUnit>.Instance.AllyParty.PlayerUnit.OnArmorChange(null, oldArmor);
        return (oldArmor);
    }
}
