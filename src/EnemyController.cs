/*
 * Drives an enemy that stays where it spawned until it is aggroed, then chases the player with a
 * NavMeshAgent. Update retargets the agent every frame and triggers aggro by distance or when the
 * enemy has been damaged. OnCollisionStay deals timed contact damage to the player. Die, called
 * from Health, removes the enemy and gives its XP to the player's XPManager.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour
{
    //movement variables
    private Animator anim;

    private float vInput;
    private float hInput;
    private float movementSpeed;
    private float rotationSpeed;
    
    

    [SerializeField] private GameObject model;
    [SerializeField] private Transform target;
    [SerializeField] private NavMeshAgent navAgent;

    [SerializeField] private Transform playerLocation;

    /// <summary>
    /// Once set, nothing in this class clears it, so an aggroed enemy keeps chasing.
    /// </summary>
    [SerializeField] private bool aggroed;

    private float attackTimeStamp;
    private float attackRate;

    [SerializeField] private float distanceFromPlayer;
    [SerializeField] private float remainingDistance;

    [SerializeField] NavMeshSurface navMeshSurface;

    [SerializeField] private float xpValue;
    private void Start()
    {
        // Every enemy's Start rebuilds the navmesh on the object named "Terrain" before the agent
        // is used.
        navMeshSurface = GameObject.Find("Terrain").GetComponent<NavMeshSurface>();
        navMeshSurface.BuildNavMesh();

        navAgent = GetComponent<NavMeshAgent>();
        playerLocation = GameObject.Find("Player").transform;

        movementSpeed = 3f;
        rotationSpeed = 100f;

        // The destination starts as the enemy's own position, so the agent stays put until Aggro
        // swaps in the player.
        target = transform;

        attackRate = 2.0f;
        // Starting at -attackRate lets the first contact hit land right away.
        attackTimeStamp = -attackRate;

        xpValue = 500.0f;
    }


    private void Update()
    {
        //movement

        transform.Translate(new Vector3(hInput * movementSpeed * Time.deltaTime, 0, vInput * movementSpeed * Time.deltaTime)); // movement
        transform.rotation = Quaternion.identity;

        distanceFromPlayer = Vector3.Distance(transform.position, playerLocation.position);
        remainingDistance = navAgent.remainingDistance;

        navAgent.destination = target.transform.position;

        // Aggro starts when the player is within 20 units, or, below, whenever health is under
        // max, so hitting from range also triggers a chase.
        if (distanceFromPlayer < 20)
        {
            Aggro();
        }

        if (GetComponent<Health>().currentHealth < GetComponent<Health>().maxHealth)
        {
            Aggro();
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the XP award on the next line still runs.
    /// </summary>
    public void Die()
    {
        Destroy(gameObject);
        playerLocation.gameObject.GetComponent<XPManager>().ApplyXP(xpValue);
    }

    public void Aggro()
    {
        target = playerLocation;
        aggroed = true;
    }

    /// <summary>
    /// While touching the player after aggro, deals 7 damage at most once every 2 seconds. The
    /// Health component is looked up on the collider's parent chain.
    /// </summary>
    private void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.tag == "Player" && aggroed)
        {
            if (Time.time > attackTimeStamp + attackRate)
            {
                collision.gameObject.GetComponentInParent<Health>().ApplyDamage(7.0f);
                attackTimeStamp = Time.time;
            }
        }
    }

}
