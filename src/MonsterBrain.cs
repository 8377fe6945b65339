/*
 * Runs one monster as a state machine over PATROL, WAITING, CHARGING, ATTACKING and DIEING, driven
 * each frame by Update against the active camera rig. SwitchToState is the one place that enters a
 * state: it sets the NavMeshAgent, animator triggers and sounds once, and ignores a request for
 * the current state. Patrol walks to a waypoint, waits four seconds, then picks the next. Seeing
 * the player within minSpotDist and the view cone sets playerSpotted, after which the player is
 * the target and the monster charges and punches. A bullet starts dying, which raises OnDeath,
 * awards points and deactivates the object after twice dieTime.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof (AudioSource))]
public class MonsterBrain : MonoBehaviour
{
    public delegate void OnDeathDelegate();

    public OnDeathDelegate OnDeath;

    public enum MonsterState
    {
        CHARGING,
        ATTACKING,
        DIEING,
        WAITING,
        PATROL
    };

    public Animator animator;

    public float patrolSpeed = 2.0f;
    public float chargeSpeed = 4.0f;

    public float minWaypointDist = 0.5f;

    public float attackDist = 2f;
    public float minSpotDist = 10f;


    public AudioClip[] deathClips;
    public AudioClip[] spotClips;
    public AudioClip[] attackClips;
    public AudioClip[] idleClips;

    /// <summary>
    /// Seconds until the next idle sound while waiting; starts at 10 and is drawn again between 5
    /// and 10 after each sound.
    /// </summary>
    float waiting_nextSoundDelay = 10f;
    /// <summary>
    /// Seconds spent in WAITING before MoveToNextWaypoint runs; nothing in the class changes it.
    /// </summary>
    float waiting_nextWaypointDelay = 4f;

    public WaypointSystem waypointSystem;

    public MonsterFist fist;
    public MonsterFist fist2;

    /// <summary>
    /// Starting as WAITING lets the first SwitchToState(startState) in OnEnable take effect for
    /// PATROL or CHARGING. After a death, myState is still DIEING when the pooled object is enabled
    /// again, so that switch runs then too.
    /// </summary>
    MonsterState myState = MonsterState.WAITING;

    public MonsterState startState = MonsterState.PATROL;

    NavMeshAgent nav;
    AudioSource audioSource;

    //How long it takes to die
    public float dieTime = 1.5f;

    float proximity;

    Transform player;
    Transform currentWaypoint;


    public float fieldOfViewAngle = 90f;           // Number of degrees, centred on forward, for the enemy see.

    public float IgnorePlayerLostTime = 1.0f;

    public AudioSource footstepSource;

    bool isAlive;
    bool isDying;

    public Transform eyes;


    float proximityToPlayer;

    float waitingSoundTimer;
    float waitingTimer;

    bool striking;
    Transform target;

    bool playerInSight;


    bool initialized = false;

    public float maxWaitTime;
    /// <summary>
    /// Current position in the waypoint system's order; OnEnable does not reset it, so sequential
    /// patrol goes on from where it stopped.
    /// </summary>
    int waypointIndex = 0;
    

    public int id;

    public bool randomWaypoints = false;

    /// <summary>
    /// Once true the player is the target for good: Update sets currentWaypoint to the player each
    /// frame and WAITING switches straight to CHARGING. MonsterSpawner may set it before
    /// activation, and nothing in this class clears it.
    /// </summary>
    public bool playerSpotted = false;


    float waypointStuckTimeOut = 0f;
    bool didAtleastOnePunchDuringAttack;


    // Use this for initialization
    public void Start()
    {
    }

    void Init()
    {
        // OnEnable runs on every activation from the pool, so this guard limits the component
        // lookups to the first one.
        if (initialized) return;

        initialized = true;

        nav = GetComponent<NavMeshAgent>();

        target = new GameObject().transform;

        audioSource = GetComponent<AudioSource>();
    }

    void OnCollisionEnter(Collision collision)
    {
        // A bullet goes through Hit, so a dying monster ignores further hits; touching a Hiderock
        // starts an attack without any distance check.
        if (collision.gameObject.tag == "Bullet")
        {
            Hit();
        }
        if (collision.gameObject.tag == "Hiderock")
        {
            SwitchToState(MonsterState.ATTACKING);
        }
    }

    public void Hit()
    {
        if (myState == MonsterState.DIEING) return;

        SwitchToState(MonsterState.DIEING);
    }

    void Return()
    {
        // Deactivating rather than destroying lets the pool hand the object out again, and
        // OnEnable then re-initialises it.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        Init();
        // Turns back on what DIEING disabled and undoes the run-speed animator scaling, as a
        // pooled monster may return after dying.
        GetComponent<CapsuleCollider>().enabled = true;
        isAlive = true;
        nav.enabled = true;
        animator.speed = 1;
        SwitchToState(startState);
    }


    //Set this monster to move to the next waypoint
    void MoveToNextWaypoint()
    {
        if (myState == MonsterState.DIEING) return;


        if (waypointSystem != null)
        {
            if (!randomWaypoints)
            {
                waypointIndex = waypointSystem.GetNextIndex(waypointIndex);
                currentWaypoint = waypointSystem.GetIndexed(waypointIndex);

                // A null waypoint is skipped by calling again, which advances the index once more.
                if (currentWaypoint == null)
                {
                    MoveToNextWaypoint();
                    return;
                }
            }
            else
            {
                currentWaypoint = waypointSystem.GetNext(currentWaypoint, null, 1000);
            }

            if (id == 99) Debug.Log("monster found waypoint " + currentWaypoint.position + " in " + waypointSystem.label, currentWaypoint.gameObject);

            SwitchToState(MonsterState.PATROL);
        }
    }

    void WaypointReached()
    {
        if (myState == MonsterState.DIEING) return;
        SwitchToState(MonsterState.WAITING);
    }

    bool IsPlayerInSight()
    {
        bool returnResult = false;

        // The cone is measured from the eyes toward the active camera, with fieldOfViewAngle 90
        // accepting up to 45 degrees off forward. The player only counts as seen when the first
        // collider the ray hits within minSpotDist belongs to the rig's own transform.
        Vector3 direction = MainController.instance.GetActiveCameraTransform().position - eyes.transform.position;
        float angle = Vector3.Angle(direction, eyes.transform.forward);

        if (angle < fieldOfViewAngle * 0.5f)
        {
            Debug.DrawRay(eyes.position, direction);

            RaycastHit hit;
            if (Physics.Raycast(eyes.position, direction, out hit, minSpotDist))
            {
                if (hit.collider.gameObject.transform == player)
                {
                    returnResult = true;
                }
            }
        }

        return returnResult;
    }

    public void SwitchToState(MonsterState state)
    {
        // Repeat requests are ignored, so triggers and sounds fire once per entry; re-entering the
        // current state also leaves its timers as they are.
        if (myState == state)
        {
            return;
        }

        switch (state)
        {
            case MonsterState.CHARGING:
                nav.enabled = true;
                

                // Resets stall detection so each new charge gets the full maxChargeStalledTime
                // before it falls back to attacking.
                chargeStalledTimer = 0;

                //Play speel or spot sound randomly
                if (Random.value < 0.4f)
                {
                    //Play spot sound
                    audioSource.clip = spotClips[Random.Range(0, spotClips.Length)];
                    audioSource.Play();
                }

                animator.SetTrigger("run");

                break;
            case MonsterState.DIEING:
                audioSource.clip = deathClips[Random.Range(0, deathClips.Length)];
                audioSource.Play();

                // With the agent and capsule off, the body stops moving and no longer receives
                // bullet or Hiderock collisions.
                nav.enabled = false;
                GetComponent<CapsuleCollider>().enabled = false;

                Sequence s = DOTween.Sequence();
                s.Append(DOTween.To(() => { return animator.speed; }, x => { animator.speed = x; }, 0, dieTime));
                s.Append(DOTween.To(() => { return animator.speed; }, x => { animator.speed = x; }, 1, dieTime));


                isAlive = false;
                animator.SetTrigger("die");

                // Return runs after twice dieTime, which is 3 seconds with the default 1.5.
                DOVirtual.DelayedCall(dieTime*2f, Return);

                animator.speed = 1;

                // OnDeath listeners, such as the skin components' death animation, run here while
                // the object is still active.
                if (OnDeath != null)
                    OnDeath();

                // Points are placed at the eyes under the monster's parent, which is the spawner
                // when MonsterSpawner created it.
                LevelController.instance.AddPoints(1500, eyes.position, transform.parent);

                break;
            case MonsterState.ATTACKING:
                // Cleared so that Update keeps the monster attacking until one swing has reached
                // the end of its animation.
                didAtleastOnePunchDuringAttack = false;

                nav.enabled = false;

                if (Random.value < 0.5f)
                {
                    animator.SetTrigger("attack");
                }
                else
                {
                    animator.SetTrigger("attack2");
                }

                break;
            case MonsterState.WAITING:
                nav.enabled = false;
                // Only the wait timer resets; the idle sound timer carries over between waits.
                waitingTimer = 0;
                animator.SetTrigger("idle");

                break;
            case MonsterState.PATROL:
                nav.enabled = true;

                animator.SetTrigger("walk");

                break;
        }

        myState = state;
    }

    float chargeStalledTimer;
    float maxChargeStalledTime = 0.5f;

    float moveSpeed;

    Vector3 lastPos;

    void Update()
    {
        // A dying monster neither looks for the player nor changes state until it is returned.
        if (myState == MonsterState.DIEING) return;

        // The player is the active camera rig, looked up every frame; with none active the monster
        // drops back to WAITING.
        player = MainController.instance.GetActiveCameraRig () != null ? MainController.instance.GetActiveCameraRig ().transform : null;

        playerInSight = false;

        if (player == null)
        {
            //player lost
            SwitchToState(MonsterState.WAITING);

        }
        else
        {
            proximityToPlayer = Vector3.Distance(transform.position, player.position);

            if (!playerSpotted)
            {

                // The cone and raycast are only tried within minSpotDist and only until the first
                // sighting; PlayerPrefs records that some monster spotted the player.
                if (proximityToPlayer < minSpotDist)
                {
                    playerInSight = IsPlayerInSight();
                }

                if (playerInSight)
                {
                    PlayerPrefs.SetInt("playerSpotted", 1);

                    //monster spotted player

                    SwitchToState(MonsterState.CHARGING);
                }
            }


            if (playerInSight) playerSpotted = true;

            if (playerSpotted)
            {
                // The player rig now stands in as the waypoint, so patrol, charge and attack
                // facing all aim at it.
                currentWaypoint = player;
            }
        }

        if (myState == MonsterState.DIEING) return;

        if (myState == MonsterState.ATTACKING)
        {
            

            nav.velocity = Vector3.zero;

            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Attack") || animator.GetCurrentAnimatorStateInfo(0).IsName("Attack2"))
            {
                // normalizedTime counts loops in its integer part, so %1 gives progress in the
                // current cycle. 0 to 0.2 plays a strike sound once, 0.2 to 0.5 opens the fist
                // colliders for 0.3 and 0.5 s, and past 0.9 the swing counts as done. Example:
                // 2.35 gives 0.35, inside the hit window.
                float f = animator.GetCurrentAnimatorStateInfo(0).normalizedTime %1;

                if (f > 0.2f && f < 0.5f)
                {
                    if (!fist.isColliderEnabled())
                    {
                        fist.EnableColliderForDuration(0.3f);
                    }

                    if (!fist2.isColliderEnabled())
                    {
                        fist2.EnableColliderForDuration(0.5f);
                    }
                }

                if (f < 0.2f)
                {
                    if (!striking)
                    {
                        //Play strike sound

                        striking = true;
                        audioSource.clip = attackClips[Random.Range(0, attackClips.Length)];
                        audioSource.Play();
                    }
                }

                if (f > 0.9f)
                {
                    striking = false;

                    didAtleastOnePunchDuringAttack = true;
                }
            }

            LookAt(transform, currentWaypoint, true, 1f* Time.deltaTime);

            // Chasing resumes only past 110% of attackDist (2.2 with the default 2), with no
            // strike pending and one swing finished; the gap keeps it from flipping between attack
            // and charge at the edge.
            if (proximityToPlayer > attackDist * 1.1f && !striking && didAtleastOnePunchDuringAttack)
            {
                SwitchToState(MonsterState.CHARGING);
            }

        }

        if (myState == MonsterState.WAITING)
        {
            waitingTimer += Time.deltaTime;
            // After waiting_nextWaypointDelay seconds a new waypoint is chosen and PATROL entered;
            // the return skips the rest of this frame.
            if (waitingTimer > waiting_nextWaypointDelay)
            {
                MoveToNextWaypoint();
                return;
            }

            waitingSoundTimer += Time.deltaTime;
            if (waitingSoundTimer > waiting_nextSoundDelay)
            {
                audioSource.clip = idleClips[Random.Range(0, idleClips.Length)];
                audioSource.Play();
                waitingSoundTimer = 0;
                waiting_nextSoundDelay = Random.value * 5f + 5;
            }

            if (playerSpotted)
            {
                SwitchToState(MonsterState.CHARGING);
            }

        }

        if (myState == MonsterState.PATROL)
        {
            nav.speed = patrolSpeed;

            // proximity keeps its last value when there is no waypoint, so the arrival check below
            // uses the previous distance.
            if (currentWaypoint != null)
            {

                proximity = Vector3.Distance(transform.position, currentWaypoint.position);
                nav.SetDestination(currentWaypoint.position);

            }

            if (playerInSight)
            {
                //player in sight
                SwitchToState(MonsterState.CHARGING);
                return;
            }

            // Arrival counts within minWaypointDist or within the agent's radius, whichever is
            // larger.
            if (proximity < minWaypointDist || proximity <= nav.radius)
            {
                WaypointReached();
                return;
            }
        }

        if (myState == MonsterState.CHARGING)
        {

            // Being closer than attackDist switches to attacking before any movement this frame.
            if (proximityToPlayer < attackDist)
            {
                SwitchToState(MonsterState.ATTACKING);
                return;
            }





            // Movement is only driven once the Run animation state is playing, so the charge
            // begins after the transition started by the run trigger.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
            {
                
                if (currentWaypoint != null)
                {

                    // Animation playback scales with chargeSpeed: the default 4 gives 1.2 times
                    // normal speed.
                    animator.speed = chargeSpeed * 0.3f;

                    nav.SetDestination(currentWaypoint.position);

                    // moveSpeed is the distance moved since the previous charging frame, not a
                    // per-second speed, so the 0.02 limit below is per frame.
                    moveSpeed = Vector3.Distance(transform.position, lastPos);

                    lastPos = transform.position;

                    if (chargeStalledTimer < maxChargeStalledTime)
                        nav.speed = chargeSpeed;


                    // Moving less than 0.02 units per frame for 0.5 s in total counts as stalled,
                    // and any faster frame resets the timer. The agent then stops and the monster
                    // attacks where it stands.
                    if (moveSpeed < 0.02f)
                    {
                        chargeStalledTimer += Time.deltaTime;
                        if (chargeStalledTimer >= maxChargeStalledTime)
                        {
                            nav.speed = 0;

                            SwitchToState(MonsterState.ATTACKING);
                        }
                    }
                    else
                    {
                        chargeStalledTimer = 0;
                    }
                }
            }

        }
    }


    void LookAt(Transform t, Transform t2, bool lockY, float speed)
    {

        Vector3 direction = t2.position - t.position;
        if (lockY)
            direction.y = 0;

        Quaternion targetQ = Quaternion.LookRotation(direction);
        // Lerp by 1 times deltaTime turns a small share of the remaining angle each frame, about
        // 1.7% at 60 fps, so facing eases in; lockY keeps the turn level.
        t.rotation = Quaternion.Lerp (t.rotation, targetQ, speed);
    }
}
