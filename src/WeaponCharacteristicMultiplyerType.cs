public enum WeaponCharacteristicMultiplyerType
{
    Stamina,
    Reaction,
    Discernment,
    Aura,
    None // no stat: UnitUpgrade.GetLevel gives 1
}
