/*
 * Encounter area asset: a percent fight chance, candidate enemy parties, and the seconds between
 * rolls.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyArea", menuName = "Other/EnemyArea")]
public class EnemyAreaSO : ScriptableObject
{
    public int FightChance;
    public EnemyPartySO[] partyTypes;
    public int TimeToTick;
}
