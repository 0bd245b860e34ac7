/*
 * Saves a unit's database id, its spells and six equipment slots as item ids, with -1 for an empty
 * slot, and re-equips a rebuilt BotUnit from them on load. GetArray keeps the units' order, which
 * PlayerData relies on to pair each entry with its saved ally.
 */
using System.Collections.Generic;

[System.Serializable]
public class UnitSavedData
{
    public int UnitDataID;
    public int UnitBaseWeaponID;
    public int UnitWeaponID;
    public int UnitHatID;
    public int UnitClothesID;
    public int UnitBootsID;
    public int UnitAccesoryID;
    public UnitSpellData UnitSpellData;
    public UnitSavedData(Unit unit)
    {
        UnitSpellData = new UnitSpellData(unit.UnitSpells.Spells, PlayerUnit.Instance.spellDatabase);
        UnitDataID = unit.UnitID;
        if (unit.UnitEquipment.BaseWeapon != null) UnitBaseWeaponID = unit.UnitEquipment.BaseWeapon.Id;
        else UnitBaseWeaponID = -1;
        if (unit.UnitEquipment.UnitWeapon != null) UnitWeaponID = unit.UnitEquipment.UnitWeapon.Id;
        else UnitWeaponID = -1;
        if (unit.UnitEquipment.UnitHat != null) UnitHatID = unit.UnitEquipment.UnitHat.Id;
        else UnitHatID = -1;
        if (unit.UnitEquipment.UnitClothes != null) UnitClothesID = unit.UnitEquipment.UnitClothes.Id;
        else UnitClothesID = -1;
        if (unit.UnitEquipment.UnitBoots != null) UnitBootsID = unit.UnitEquipment.UnitBoots.Id;
        else UnitBootsID = -1;
        if (unit.UnitEquipment.UnitAccessory != null) UnitAccesoryID = unit.UnitEquipment.UnitAccessory.Id;
        else UnitAccesoryID = -1;
    }

    public void SetSavedEquipment(ref BotUnit unit)// upon load
    {
        // Item ids index database.items directly, the same scheme InventoryData uses.
        var database=Inventory.Instance.GetDatabase();
        unit.UnitSpells.Spells = UnitSpellData.LoadSpells(PlayerUnit.Instance.spellDatabase);
        // The base weapon is assigned directly, while the other slots go through the equip
        // methods; an item that is not of the cast type is passed as null.
        if (UnitBaseWeaponID != -1)unit.UnitEquipment.BaseWeapon =database.items[UnitBaseWeaponID] as Weapon;//if There'weapon Include 
        if(UnitWeaponID!=-1)unit.UnitEquipment.EquipWeapon(database.items[UnitWeaponID] as Weapon);
        if(UnitHatID!=-1)unit.UnitEquipment.EquipArmor(database.items[UnitHatID] as ArmorItemSO);
        if(UnitClothesID!=-1)unit.UnitEquipment.EquipArmor(database.items[UnitClothesID] as ArmorItemSO);
        if(UnitBootsID!=-1)unit.UnitEquipment.EquipArmor(database.items[UnitBootsID] as ArmorItemSO);
        if(UnitAccesoryID!=-1)unit.UnitEquipment.EquipArmor(database.items[UnitAccesoryID] as ArmorItemSO);
    }

    public static UnitSavedData[] GetArray(List<Unit> units)
    {
        UnitSavedData[] datas = new UnitSavedData[units.Count];
        for (int i = 0; i < datas.Length; i++)
        {
            datas[i] = new UnitSavedData(units[i]);
            
        }
        return datas;
    }
}
