/*
 * Registers its area with BattleAreaManager while any collider is inside the trigger, whatever its
 * tag, and removes it on exit.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EnemyAreaTrigger : MonoBehaviour
{
    [SerializeField] EnemyAreaSO EnemyArea;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Singleton<BattleAreaManager>.Instance.AddArea(EnemyArea);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Singleton<BattleAreaManager>.Instance.DeselectArea(EnemyArea);
    }
}
