/// <summary>
/// The int value is the stat id that PlayerUpgrade and Unit.UpgradeStat take.
/// </summary>
public enum StatToChange
{
    MaxHealth,
    CurrentHp,
    MaxStamina,
    Reaction,
    MaxAura,
    Discernment,
    PhysicalDefence,
    MagicalDefence,
    PhysicalDefencePercent,
    MagicalDefencePercent,
    Regeneration
}
