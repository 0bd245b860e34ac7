/*
 * Stores serialized enemy party presets, a time value and a defeated flag.
 */
using UnityEngine;

public class EnemyLocation : MonoBehaviour
{
    [SerializeField] EnemyParty[] enemyPresets;

    [SerializeField] int timeToBattle;

    bool isEnemyDefeated;
}
