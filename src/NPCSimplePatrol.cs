/*
 * Moves a NavMesh agent around a list of waypoints and switches it to pursuing the target when it
 * sees, hears or is near the player. Each Update casts a fan of eleven rays forward, shorter while
 * the other player's animator reports crouching. Any ray whose first hit is tagged Player calls
 * Chase, and so does the player running within sprintRadius. Those calls set chasedThisFrame,
 * which holds back the arrival and wait-timer logic for that frame before the flag is cleared.
 * ChangePatrolPoint picks the next index and SetDestination sends the agent there at walking
 * speed, while distance checks to target drive the chase, kill and follow steps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class NPCSimplePatrol : MonoBehaviour
{
    /// <summary>
    /// When true, the NPC stops at each reached waypoint for _totalWaitTime seconds before moving
    /// on; when false, it heads straight for the next one.
    /// </summary>
    [SerializeField]
    private bool _patrolWaiting;
    [SerializeField]
    private float _totalWaitTime = 4f;
    [SerializeField]
    private float _switchProbability = 0.6f;
    [SerializeField]
    private List<Waypoint> _patrolPoints;

    /// <summary>
    /// Its Animator supplies the isCrouching and isRunning flags, which choose the sight range and
    /// turn on sprint detection.
    /// </summary>
    public GameObject OtherPlayerObject;
    private NavMeshAgent _navMeshAgent;
    private int _currentPatrolIndex;
    /// <summary>
    /// True while a leg is under way. Chase does not clear it, so the arrival check keeps running
    /// during a chase.
    /// </summary>
    private bool _travelling;
    /// <summary>
    /// True while paused at a waypoint; the wait timer only advances while this is set.
    /// </summary>
    private bool _waiting;

    /// <summary>
    /// Patrol direction. It starts false, so the first change steps backward unless the switch roll
    /// flips it.
    /// </summary>
    private bool _patrolForward;
    /// <summary>
    /// Set by SetDestination and cleared on arrival. It selects the laugh branch, and clearing it
    /// lets laughingAlready reset.
    /// </summary>
    private bool moving;
    /// <summary>
    /// Set by Chase and never cleared in this class, so after the first sighting the NPC follows
    /// the player whenever they are within interestRadius.
    /// </summary>
    private bool chasing;
    /// <summary>
    /// Set by any Chase call during this frame's checks and cleared after the patrol logic, so a
    /// sighting blocks that frame's arrival and wait handling.
    /// </summary>
    private bool chasedThisFrame;
    private float _waitTimer;
    private Animator anim;
    /// <summary>
    /// Ray length used for a standing player; sightDistCrouch replaces it while the player
    /// crouches. The drawn debug rays keep fixed lengths of 10 and 5.
    /// </summary>
    public float sightDist = 10f;
    public float sightDistCrouch = 5f;
    /// <summary>
    /// All radii are distances from this NPC to target. Running within sprintRadius counts as a
    /// sighting, chaseRadius pursues directly, interestRadius keeps following after a sighting, and
    /// killRadius reloads the level.
    /// </summary>
    public float sprintRadius;
    public float chaseRadius;
    public float interestRadius;
    public float killRadius;
    /// <summary>
    /// Position used by every distance check and as the chase destination.
    /// </summary>
    public Transform target;
    public GameObject visionTarget;
    /// <summary>
    /// Chase destinations are set on this assigned agent, while patrol destinations and speeds go
    /// through the cached _navMeshAgent.
    /// </summary>
    public NavMeshAgent agent;
    public AudioClip SpottedSound;
    public AudioClip rev;
    public AudioClip[] laugh1;
   
    private RaycastHit hit;
    private Animator Otherplayeranimator;
    private AudioSource laughing;
    /// <summary>
    /// Limits the laugh to one per stretch of movement; it resets only when the NPC is neither
    /// inside chaseRadius nor moving.
    /// </summary>
    private bool laughingAlready;
    private AudioSource spottedaudiosource;
    /// <summary>
    /// Limits the spotted and rev sounds to one burst; it resets only when the NPC begins a
    /// waypoint wait.
    /// </summary>
    private bool spottedalreadyplayed;

    private void Laugh1()
    {
        AudioClip clip = GetRandomClip();
        laughing.PlayOneShot(clip);
    }

    /// <summary>
    /// Range with int arguments excludes the upper bound, so any index from 0 to Length - 1 can
    /// come up; laugh1 needs at least one clip.
    /// </summary>
    AudioClip GetRandomClip()
    {
        return laugh1[UnityEngine.Random.Range(0, laugh1.Length)];
    }
 
    public void Start()
    {
        Otherplayeranimator = OtherPlayerObject.GetComponent<Animator>();
        anim = GetComponent<Animator>();
        // Both audio fields get the same first AudioSource on this object, so laughs and spotted
        // sounds share one source.
        spottedaudiosource = GetComponent<AudioSource>();
        laughing = GetComponent<AudioSource>();

        _navMeshAgent = GetComponent<NavMeshAgent>();

        // Without an agent, the NPC logs an error and never starts patrolling.
        if (_navMeshAgent == null)
        {
            Debug.LogError("The nav mesh agent component is not attached to " + gameObject.name);
        }
        else
        {
            // Fewer than two points leaves the agent with no patrol destination, but the sight and
            // distance checks in Update still run.
            if (_patrolPoints != null && _patrolPoints.Count >= 2)
            {
                _currentPatrolIndex = 0;
                SetDestination();
            }
            else
            {
                Debug.Log("Insufficient patrol points for basic patrolling behaviour.");
            }
        }
    }

    public void Update()
    {
        //sight ray
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, transform.forward * 10f, Color.green);
        // Each fan direction is forward times k plus or minus right, normalised, which gives an
        // angle of atan(1/k) off forward. For example, k = 1 gives 45 degrees, 1.4 about 35.5, 2
        // about 26.6, 3.5 about 16 and 6.5 about 8.7, so eleven rays cover up to 45 degrees each
        // side.
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, (transform.forward + transform.right).normalized * 10f, Color.green);
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, (transform.forward - transform.right).normalized * 10f, Color.green);
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, (2f * transform.forward + transform.right).normalized * 10f, Color.green);
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, (2f * transform.forward - transform.right).normalized * 10f, Color.green);
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, (3.5f * transform.forward + transform.right).normalized * 10f, Color.green);
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, (3.5f * transform.forward - transform.right).normalized * 10f, Color.green);
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, (6.5f * transform.forward + transform.right).normalized * 10f, Color.green);
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, (6.5f * transform.forward - transform.right).normalized * 10f, Color.green);
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, (1.4f * transform.forward + transform.right).normalized * 10f, Color.green);
        Debug.DrawRay(transform.position + Vector3.up * 0.4f, (1.4f * transform.forward - transform.right).normalized * 10f, Color.green);

        // if player is crouched ray
        if (Otherplayeranimator.GetBool("isCrouching") == true)
        {
            // The crouch fan draws the same eleven directions at length 5; these lines only draw
            // and do not detect anything.
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, transform.forward * 5f, Color.red);
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, (transform.forward + transform.right).normalized * 5f, Color.red);
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, (transform.forward - transform.right).normalized * 5f, Color.red);
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, (2f * transform.forward + transform.right).normalized * 5f, Color.red);
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, (2f * transform.forward - transform.right).normalized * 5f, Color.red);
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, (3.5f * transform.forward + transform.right).normalized * 5f, Color.red);
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, (3.5f * transform.forward - transform.right).normalized * 5f, Color.red);
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, (6.5f * transform.forward + transform.right).normalized * 5f, Color.red);
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, (6.5f * transform.forward - transform.right).normalized * 5f, Color.red);
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, (1.4f * transform.forward + transform.right).normalized * 5f, Color.red);
            Debug.DrawRay(transform.position + Vector3.up * 0.4f, (1.4f * transform.forward - transform.right).normalized * 5f, Color.red);

            // Physics.Raycast reports the nearest collider, so a wall in front of the player
            // blocks the sighting. Several rays can call Chase in one frame, which repeats the
            // same destination and animator settings.
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, transform.forward, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (transform.forward + transform.right).normalized, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (transform.forward - transform.right).normalized, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (2f * transform.forward + transform.right).normalized, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (2f * transform.forward - transform.right).normalized, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (3.5f * transform.forward + transform.right).normalized, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (3.5f * transform.forward - transform.right).normalized, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (6.5f * transform.forward + transform.right).normalized, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (6.5f * transform.forward - transform.right).normalized, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (1.4f * transform.forward + transform.right).normalized, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }

            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (1.4f * transform.forward - transform.right).normalized, out hit, sightDistCrouch))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
        }
        else
        {
            // A player who is not crouching is checked with the longer sightDist over the same
            // eleven directions.
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, transform.forward, out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (transform.forward + transform.right).normalized, out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (transform.forward - transform.right).normalized,  out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (2f * transform.forward + transform.right).normalized, out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (2f * transform.forward - transform.right).normalized, out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (3.5f * transform.forward + transform.right).normalized, out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (3.5f * transform.forward - transform.right).normalized, out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (6.5f * transform.forward + transform.right).normalized, out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (6.5f * transform.forward - transform.right).normalized, out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (1.4f * transform.forward + transform.right).normalized, out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.4f, (1.4f * transform.forward - transform.right).normalized, out hit, sightDist))
            {
                if (hit.collider.gameObject.tag == "Player")
                {
                    Chase();
                }
            }
        }

        // spidey sense player sprinting
        float dist = Vector3.Distance(target.position, transform.position);
        // No raycast is made here, so only the distance and the isRunning flag decide whether a
        // sprinting player is detected, even through walls.
        if (Otherplayeranimator.GetBool("isRunning") == true && dist <= sprintRadius)
        {
            Chase();
        }

        // switching patrol points, unless the player was seen or heard this frame
        if (_travelling && !chasedThisFrame && _navMeshAgent.remainingDistance <= 1.0f)
        {
            // Arrival counts once the remaining path is 1 unit or less. With waiting on, moving
            // stays false, so the else branch below resets the laugh; without waiting, the next
            // leg starts in this same frame.
            _travelling = false;
            moving = false;

            if (_patrolWaiting == true)
            {
                // Re-arms the spotted sounds; the start of a wait is the only place they reset.
                spottedalreadyplayed = false;
                _waiting = true;
                _waitTimer = 0f;
                Debug.Log("waiting");
            }
            else
            {
                moving = true;
                _travelling = true;
                ChangePatrolPoint();
                SetDestination();
                Debug.Log("Changing patrol point");
            }
        }

        // waiting to move to routine, paused while the player is seen or heard
        if (_waiting && !chasedThisFrame)
        {
            // A sighting pauses the timer but does not reset it. With the default 4 seconds, a
            // wait interrupted after 3 seconds needs only 1 more unseen second.
            _waitTimer += Time.deltaTime;
            if (_waitTimer >= _totalWaitTime)
            {
                _waiting = false;
                ChangePatrolPoint();
                SetDestination();
                Debug.Log("time is up, moving to new patrol point");
            }
        }
        // Cleared after both patrol checks and before the next frame's raycasts, so each frame's
        // sightings affect only that frame's patrol logic.
        chasedThisFrame = false;

        // Proximity chase repeats Chase's agent, animator and sound steps but sets neither chasing
        // nor chasedThisFrame, so it does not hold back the patrol checks.
        if (dist <= chaseRadius)
        {
            Debug.Log("in chase radius");
            _navMeshAgent = GetComponent<NavMeshAgent>();
            _navMeshAgent.speed = 4.5f;
            anim.SetBool("isWalking", false);
            anim.SetBool("IdleToChase", true);
            anim.SetBool("isChasing", true);
            // chase player
            agent.SetDestination(target.position);
            // spotted and revving sound
            if (spottedalreadyplayed == false)
            {
                spottedaudiosource.PlayOneShot(SpottedSound);
                spottedaudiosource.PlayOneShot(rev);
                spottedaudiosource.PlayDelayed(0.8f);
                spottedalreadyplayed = true;
            }
        }
        else if(moving == true)
        {
            // One laugh per stretch of movement, because laughingAlready clears only in the else
            // branch, which runs when the NPC is stopped outside chaseRadius.
            if (laughingAlready == false)
            {
                AudioClip clip = GetRandomClip();
                laughing.PlayOneShot(clip);
                laughingAlready = true;
            }
        }
        else
        {
            anim.SetBool("isWalking", false);
            laughingAlready = false;
        }

        if (dist <= killRadius)
        {
            // Reloads the currently loaded level by its index.
            Application.LoadLevel(Application.loadedLevel);
            Debug.Log("dead");
        }

        // Because chasing stays true, this sets the player as the destination every frame they are
        // within interestRadius, even without a fresh sighting.
        if (chasing == true)
        {
            if (dist <= interestRadius)
            {
                agent.SetDestination(target.position);
                Debug.Log("INSIDE INTEREST AREA AND BEING FOLLOWED");
            }
        }
    }

    private void Chase()
    {
        chasing = true;
        chasedThisFrame = true;
        _navMeshAgent = GetComponent<NavMeshAgent>();
        // 4.5 is the chase speed; SetDestination restores the walking speed of 1.8.
        _navMeshAgent.speed = 4.5f;
        anim.SetBool("isWalking", false);
        anim.SetBool("IdleToChase", true);
        anim.SetBool("isChasing", true);
        // chase player
        agent.SetDestination(target.position);
        // spotted and revving sound
        if (spottedalreadyplayed == false)
        {
            spottedaudiosource.PlayOneShot(SpottedSound);
            spottedaudiosource.PlayOneShot(rev);
            // PlayDelayed plays the source's own assigned clip 0.8 seconds later, on top of the
            // two one-shots.
            spottedaudiosource.PlayDelayed(0.8f);
            spottedalreadyplayed = true;
        }
    }

    private void SetDestination()
    {
        // Expects _currentPatrolIndex to be a valid index into _patrolPoints; Start and
        // ChangePatrolPoint keep it in range.
        if (_patrolPoints != null)
        {
            Vector3 targetVector = _patrolPoints[_currentPatrolIndex].transform.position;
            _navMeshAgent.SetDestination(targetVector);
            _travelling = true;
            moving = true;
            Debug.Log("moving");
            _navMeshAgent.speed = 1.8f;
            anim.SetBool("isChasing", false);
            anim.SetBool("isWalking", true);
            anim.SetBool("IdleToChase", false);
        }
    }

    // Select next patrol point
    private void ChangePatrolPoint()
    {
        // The float Range can return 1, so a probability of 1 always flips the direction, and 0
        // flips it only on an exact roll of 0.
        if (Random.Range(0f, 1f) <= _switchProbability)
                {
                    _patrolForward = !_patrolForward;
                }

                if (_patrolForward)
                {
                    // Forward wraps past the end: with 4 points, index 3 steps to 0.
                    _currentPatrolIndex = (_currentPatrolIndex + 1) % _patrolPoints.Count;
                    Debug.Log("calculating remainder");
                }
                else
                {
                    // Backward wraps below zero: with 4 points, index 0 steps to 3.
                    if (--_currentPatrolIndex < 0) {
                    _currentPatrolIndex = _patrolPoints.Count - 1;
                }
                }
    }
    void OnDrawGizmosSelected()
    {
        //chase
        Gizmos.color = Color.red;
        // Draws editor wire spheres for the chase, sprint and interest radii while this object is
        // selected.
        Gizmos.DrawWireSphere(transform.position, chaseRadius);

        //sprint
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, sprintRadius);

        //interest
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, interestRadius);

    }

}
