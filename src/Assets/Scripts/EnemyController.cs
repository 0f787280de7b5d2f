/*
 * Makes an enemy chase the Player-tagged object over the navmesh, hit it on a cooldown when within
 * attackDistance, and die once its health runs out. Each frame it stalks, then checks for an
 * attack, then checks for decay. Stalking first refreshes the cached player position that the
 * attack range test reads. On death it stops navigation and plays the death animation. It then
 * asks the LootController on the same object to roll for loot, and destroys itself decayDelay
 * seconds later.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

public class EnemyController : MonoBehaviour
{
    [SerializeField]
    private float attackDistance;
    [SerializeField]
    private float attackDelay;
    [SerializeField]
    private int Health;

    [SerializeField]
    private float decayDelay = 5.0f;
    [SerializeField]
    private int damage = 1;

    public GameObject[] lootDrop;

    private Animator animator;
    private NavMeshAgent navAgent;
    private float nextAttackTime;
    private float decayTime;
    private bool dead = false;
    Vector3 playerVector;
    private Transform player;
    private PlayerController playerController;
    private AudioSource audio;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        navAgent = GetComponent<NavMeshAgent>();
        // Both lookups need a Player-tagged object with a PlayerController to exist when this
        // enemy wakes.
        player = GameObject.FindWithTag("Player").transform;
        playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
       StalkPlayer();
        if (ReadyToAttack())
        {
            Attack();
        }

        if (ReadyToDecay())
        {
            Decay();
        }
    }

    bool ReadyToDecay()
    {
        if (!dead || Time.time < decayTime)
            return false;

        return true;
    }

    void Decay()
    {
        Destroy(gameObject);
    }
    void Attack()
    {
        // With attackDelay 2, an attack at t=10 blocks the next one until t>=12.
        nextAttackTime = Time.time + attackDelay;
        animator.SetTrigger("Attack");
        playerController.TakeDamage(damage);
    }
        bool ReadyToAttack()
    {
        if (dead)
        {
            return false;
        }

        if (Vector3.Distance(transform.position, playerVector) > attackDistance)
        {
            return false;
        } else if (Time.time < nextAttackTime)
        {
            return false;
        }

        return true;
    }

    public void TakeDamage(int damage)
    {
        PlayWeaponSound();
        Debug.Log(damage.ToString() + " damage.");
        Health -= damage;
        // The dead check keeps Die from running again when a dead enemy is hit, so loot is rolled
        // only once.
        if (Health <= 0 && !dead)
        {
            Die();
        }
    }

    [ContextMenu("Die")]
    void Die()
    {
        // With decayDelay 5, dying at t=20 destroys the enemy on the first frame where t>=25.
        decayTime = Time.time + decayDelay;
        dead = true;
        navAgent.enabled = false;
        animator.SetBool("Dead", true);
        animator.Play("Death");
        Debug.Log("Enemy is dead.");
        GetComponent<LootController>().DropLoot();      
    }
    void StalkPlayer()
    {
        if (!dead)
        {
            playerVector = new Vector3(player.position.x, player.position.y, player.position.z);

            navAgent.SetDestination(playerVector);
            animator.SetBool("Walk", navAgent.velocity.magnitude > 0);
        }
    }

    void PlayWeaponSound()
    {
        // Skipping while the clip is already playing keeps rapid hits from restarting it.
        if (!audio.isPlaying && !dead)
        {
            audio.Play();
        }
    }
    void DropLoot()
    {
        int randomRoll = UnityEngine.Random.Range(1, 7);
        Debug.Log("Loot Roll: " + randomRoll.ToString());
        if (randomRoll == 6)
        {
            GameObject lootDropped = Instantiate(lootDrop[0], transform.position, transform.rotation);
            Rigidbody lootRigidbody = lootDropped.GetComponent<Rigidbody>();
            lootRigidbody.AddForce(Vector3.up*7, ForceMode.Impulse);
        }
    }
}
