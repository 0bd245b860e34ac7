/// <summary>
/// Whether a weapon's damage is physical or magical.
/// </summary>
public enum WeaponType
{
    Physical,
    Magic
}
