/// <summary>
/// The slot an ArmorItemSO's Type names: hat, clothes, boots or accessory.
/// </summary>
public enum ArmorType
{
    Hat,
    Clothes,
    Boots,
    Accessory
}
