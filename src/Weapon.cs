/*
 * Weapon item data whose Attack scales base damage by the attacker's level in one stat and passes
 * the armor-ignore values to the target's TakeDamage.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewWeapon", menuName = "Inventory/Weapon")]
public class Weapon : ItemData
{
    public WeaponType WeaponType;
    public int PointsCost;
    public GameObject ProjectilePrefab;
    public AudioClip AttackClip;

    [SerializeField] private int damage;
    [SerializeField] private int armorIgnore;
    [SerializeField] private int armorIgnoreDamage;
    [SerializeField] private WeaponCharacteristicMultiplyerType multiplyerType;

    /// <summary>
    /// Returns true when the hit kills attackedUnit.
    /// </summary>
    public bool Attack(Unit unitDoingAttack, ref Unit attackedUnit)
    {
        // For example, damage 4 with a level of 3 in the chosen stat gives 12; with None, the enum
        // note says the level is 1, so it stays 4.
        int totalDamage = damage * unitDoingAttack.unitUpgrade.GetLevel(multiplyerType);
        return attackedUnit.TakeDamage(totalDamage, armorIgnore, armorIgnoreDamage, WeaponType, unitDoingAttack);
    }
}
