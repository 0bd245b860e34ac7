/*
 * Runs a stored attack callback, if any, when its attack ends, then destroys its own GameObject.
 */
using UnityEngine;

public class WeaponProjectile : MonoBehaviour
{
    System.Action Attack;
    public void SetAttackEvent(System.Action Attack)
    {
        this.Attack = Attack;
    }
    public void OnEndAttack()
    {
        if (Attack != null)
        {
            Attack();

        }
        Destroy(gameObject);
    }
}
