/*
 * Drives the player each frame: right-click moves over the navmesh to the first raycast hit the
 * agent accepts, and left-click starts a weapon attack. Walking sets the animation and plays
 * footsteps, and current health is pushed to the GameManager. Touching Collectable or Health
 * tagged triggers destroys them and adds score or health. Enemies lower health through TakeDamage;
 * at zero or below the player is marked dead and input handling stops.
 */
using UnityEngine;
using UnityEngine.AI;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private int _health = 100;
    [SerializeField]
    private float attackDelay;

    public AudioClip[] clips;
    
    /// <summary>
    /// Reusable buffer for RaycastNonAlloc; hits beyond 100 are dropped.
    /// </summary>
    private RaycastHit[] results = new RaycastHit[100];

    private Camera mainCamera;
    private NavMeshAgent navAgent;
    private Animator animator;
    private GameManager gameManager;
    private bool isDead;
    private AudioSource audio;

    private WeaponController weapon;
    
    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
        navAgent = GetComponent<NavMeshAgent>();
        animator = GetComponentInChildren<Animator>();
        // A GameManager must exist in the scene, since Update calls it every frame.
        gameManager = FindObjectOfType<GameManager>();
        audio = GetComponent<AudioSource>();
        weapon = GetComponentInChildren<WeaponController>();
        
    }

    // Update is called once per frame
    void Update()
    {
        var ray = mainCamera.ScreenPointToRay(Input.mousePosition);
       
        if (_health <= 0)
        {
            Die();
        }

        if (!isDead)
        {
            if (Input.GetMouseButtonDown(1))
            {
                int rayCastHits = Physics.RaycastNonAlloc(ray, results);
                for (var i = 0; i < rayCastHits; i++)
                {
                    // Hits come back unsorted by distance. The first point the agent can path to
                    // wins.
                    if (navAgent.SetDestination(results[i].point))
                    {
                        // Clears the stop set by Attack so the agent moves again.
                        navAgent.isStopped = false;
                        break;
                    }
                }
            }


            bool isWalking = navAgent.velocity.magnitude > 0;

            animator.SetBool("Walk", isWalking);
            if (isWalking)
            {
                PlayFootStepSound();
            }
            
            if (Input.GetMouseButtonDown(0))
            {
                Attack();
            }
        }
        // Runs even after death, so the label shows the final health, which can be negative.
        gameManager.UpdateHealth(_health);
        
    }

    void Attack()
    {
        if (!weapon.isAttacking)
        {
            // Halts the agent so the attack plays in place until the next right-click move.
            navAgent.isStopped = true;
            animator.SetTrigger("Attack");
            weapon.Attack();
        }
    }

    public void TakeDamage(int damage)
    {
        _health -= damage;
    }

    public void Heal(int health)
    {
        // No upper clamp, so pickups worth 20 can raise health above the starting 100.
        _health += health;
    }

    [ContextMenu("Die")]
    public void Die()
    {
        isDead = true;
            animator.Play("Death");
        gameManager.GameOver();

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Collectable"))
        {
            CollectItem(other.gameObject);
        }
        else if (other.CompareTag("Health"))
        {
            CollectHealth(other.gameObject);
        }
    }

    void CollectItem(GameObject collectable)
    {
        PlayCollectSound();
        Destroy(collectable);
        gameManager.UpdateScore(10);
        
    }

    void CollectHealth(GameObject collectable)
    {
        PlayCollectSound();
        Destroy(collectable);
        Heal(20);
    }

    void PlayFootStepSound()
    {
        if (!audio.isPlaying)
        {
            audio.Play();
        }
    }

    void PlayCollectSound()
    {
        // Needs at least one clip; a volume scale of 2 plays it at double volume.
        audio.PlayOneShot(clips[0], 2);
    }
}
