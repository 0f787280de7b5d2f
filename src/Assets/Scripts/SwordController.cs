/*
 * Applies the weapon's damage to Enemy-tagged colliders the blade touches, only while the linked
 * weapon is attacking.
 */
using UnityEngine;

public class SwordController : MonoBehaviour
{
    public WeaponController weapon;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Enemy") && weapon.isAttacking)
        {
            Debug.Log("Enemy hit!");
            other.GetComponent<EnemyController>().TakeDamage(weapon.Damage);
        }
    }
}
