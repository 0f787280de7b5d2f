/*
 * Tracks a timed attack window for the held weapon. Attack plays the sound, sets isAttacking and
 * schedules an end time speed seconds later, and Update clears the flag once that time passes.
 * PlayerController refuses new attacks while the flag is set.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public bool isAttacking;
    public Weapon weapon;
    private float nextAttackTime;
    
    private AudioSource weaponAudio;
    
    public int Damage => weapon.damage;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any Inspector-assigned weapon with fixed sword stats.
        weapon = new Weapon()
        {
            name = "Sword",
            damage = 10,
            speed = 0.5f,
        };
        weaponAudio = GetComponentInChildren<AudioSource>();
    }

    public void Attack()
    {
        weaponAudio.Play(10000ul);
        isAttacking = true;
        // With speed 0.5, an attack at t=3 stays active until t>=3.5.
        nextAttackTime = Time.time + weapon.speed;
    }

    // Update is called once per frame
    void Update()
    {
        if (ReadyToAttack())
        {
            isAttacking = false;
        }
    }

    bool ReadyToAttack()
    {
        if (Time.time >= nextAttackTime)
            return true;

        return false;
    }
}
