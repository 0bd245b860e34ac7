/*
 * Enemy party asset: a localized name, the unit data for its members, and whether escaping is
 * allowed.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "EnemyParty", menuName = "Other/EnemyParty")]
public class EnemyPartySO : ScriptableObject
{
    public LocalizedString partyString;
    public UnitData[] EnemyUnitData;
    [SerializeField] bool canEscape;
    public bool CanEscape { get => canEscape; }
}
