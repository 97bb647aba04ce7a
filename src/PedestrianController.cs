/*
 * Moves a physics-driven pedestrian using steering, throttle and brake values pushed by a
 * TSTrafficAI component, and handles its damage, death and respawn. Start subscribes to the AI's
 * events, OnAIUpdate stores the latest speed and direction, and Update turns those into rotation
 * and force each frame unless the pedestrian is dropped or dead. ApplyDamage either starts a timed
 * fast-movement state or, for the drop case, disables physics until drop_false restores it. At
 * zero HP, dead_enmy waits, spawns loot and resets the pedestrian at the RESPAWN object with full
 * HP.
 */
using UnityEngine;
using System.Collections;

public class PedestrianController : MonoBehaviour
{
    private Animator animator;
    public GameObject loot;
    public AudioSource damage_sound;
    public AudioClip clip_damage;
    public AudioClip clip_dead;
    public float HP_enemy;
    /// <summary>
    /// Seconds left of the faster movement after a hit; set to 5 by each non-drop hit and counted
    /// down in Update.
    /// </summary>
    float timer_add_damage;
    private float direction;
    private float speed;
    private Rigidbody body;
    private Transform resp;
    private Transform my_transform;
    private bool add_damage;
    private bool drop;
    private bool dead;
    [HideInInspector]
    public bool isCanMove = true;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        body = GetComponent<Rigidbody>();
        my_transform = transform;
        // setup events
        TSTrafficAI trafficAI = GetComponent<TSTrafficAI>();
        trafficAI.OnUpdateAI += OnAIUpdate;
        trafficAI.UpdateCarSpeed += UpdateSpeed;
        // Needs a scene object named "RESPAWN"; if none exists, Find returns null and reading
        // transform throws.
        resp = GameObject.Find("RESPAWN").transform;
        timer_add_damage = 5f;
        HP_enemy = 100f;
        drop = false;
        dead = false;
        add_damage = false;

        my_transform.rotation = Quaternion.Euler(0, 0, 0);
        isCanMove = true;
    }

    /// <summary>
    /// Given to the AI through UpdateCarSpeed; it reports world-space z velocity, not speed along
    /// the pedestrian's facing.
    /// </summary>
    void UpdateSpeed(out float carSpeed)
    {
        carSpeed = body.velocity.z;
    }

    void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
    {
        // Brake subtracts from throttle and the result is clamped to 0..1, e.g. throttle 0.8 and
        // brake 0.3 give 0.5; more brake than throttle gives 0, never reverse.
        speed = Mathf.Clamp01(throttle - brake);
        direction = steering;
    }

    // Update is called once per frame
    void Update()
    {
        // Recomputed from HP every frame, so it clears by itself once dead_enmy restores HP.
        dead = HP_enemy <= 0 ? true : false;

        if (!drop && !dead)
        {
            if (isCanMove)
            {
                if (!add_damage)
                {
                    my_transform.Rotate(Vector3.up * direction);
                    // Force is speed (0..1) times 10 along local forward, applied every frame;
                    // e.g. speed 0.5 pushes with 5.
                    body.AddRelativeForce(Vector3.forward * speed * 10);
                    animator.SetFloat("bSpeed", 0.5f);
                }
                else
                {
                    animator.SetFloat("bSpeed", 1f);
                    timer_add_damage -= Time.deltaTime;
                    if (timer_add_damage <= 0)
                    {
                        add_damage = false;
                        animator.SetFloat("bSpeed", 0.5f);
                    }

                    // While the hit timer runs, turning is four times faster and force uses 24
                    // instead of 10.
                    my_transform.Rotate(Vector3.up * direction * 4);
                    body.AddRelativeForce(Vector3.forward * speed * 24);
                }
            }


            // Whenever the constraints differ from FreezeRotation, the rotation is reset to
            // identity before freezing it again.
            if (body.constraints != RigidbodyConstraints.FreezeRotation)
            {
                my_transform.rotation = Quaternion.Euler(0, 0, 0);
                body.constraints = RigidbodyConstraints.FreezeRotation;
            }

        }
    }

    void ApplyDamage(float damage)
    {
        // Damage of exactly 99 takes the drop path: physics off, collider made a trigger and a
        // fixed 15 HP removed. Other values are truncated, so 12.7 removes 12.
        if (damage == 99)
        {
            body.useGravity = false;
            body.isKinematic = true;
            my_transform.GetComponent<CapsuleCollider>().isTrigger = true;
            drop = true;
            animator.Play("Drop");
            HP_enemy -= 15;
            StartCoroutine(drop_false());
        }
        else
        {
            timer_add_damage = 5f;
            add_damage = true;
            HP_enemy -= (int)damage;
        }

        damage_sound.clip = clip_damage;
        damage_sound.Play();

        // Checked after the hit, so a single drop at 15 HP or less picks the drop_dead animation.
        if (HP_enemy <= 0)
        {
            if (damage == 99)
            {
                animator.Play("drop_dead");

            }
            else
            {
                animator.Play("dead");

            }
            body.isKinematic = true;
            body.useGravity = false;
            animator.applyRootMotion = true;
            StartCoroutine(dead_enmy());
        }
    }

    /// <summary>
    /// Runs once per killing hit; the body stays kinematic and collider-less for 10 s.
    /// </summary>
    IEnumerator dead_enmy()
    {
        damage_sound.clip = clip_dead;
        damage_sound.Play();

        my_transform.GetComponent<CapsuleCollider>().enabled = false;
        body.isKinematic = true;

        yield return new WaitForSeconds(10);

        // Loot appears where the body lay, before it moves to the respawn point.
        Instantiate(loot, my_transform.position, my_transform.rotation);

        my_transform.GetComponent<CapsuleCollider>().enabled = true;
        my_transform.position = resp.position;
        my_transform.rotation = Quaternion.Euler(0, 0, 0);
        add_damage = false;
        body.isKinematic = false;
        body.useGravity = true;
        animator.applyRootMotion = false;
        dead = false;
        HP_enemy = 100f;

    }


    /// <summary>
    /// Reverses the 99-damage setup after 3.5 s; if the pedestrian died meanwhile, its body stays
    /// kinematic until the death coroutine respawns it.
    /// </summary>
    IEnumerator drop_false()
    {
        yield return new WaitForSeconds(3.5f);
        if (!dead)
        {
            body.useGravity = true;
            body.isKinematic = false;
        }
        my_transform.GetComponent<CapsuleCollider>().isTrigger = false;
        drop = false;
    }

}
