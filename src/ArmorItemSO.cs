/*
 * Armor item data: an ItemData with a slot type and flat or percent bonuses to health, defences
 * and four stats.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewArmor", menuName = "Inventory/Armor")]
public class ArmorItemSO : ItemData
{
    public ArmorType Type;

    public int HP;
    public int physicalDefence;
    public int magicalDefence;

    public int Aura;
    public int stamina;
    public int reaction;
    public int discernment;

    public int physicalDefencePercent;
    public int magicalDefencePercent;
}
