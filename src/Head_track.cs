/*
 * Turns the character's head toward a target through the Animator's look-at IK. The look weight
 * fades in while the target is inside a view cone and fades out while it is not. Take_head_target
 * either sets the target directly or queues a next target, which replaces the current one only
 * after the weight has faded out. Clearing isLook_to_target, or the optional timer running out,
 * fades the weight to zero and drops the target.
 */
using UnityEngine;

public class Head_track : MonoBehaviour
{
    public float viewDistance = 100.0f;
    public float viewAngle = 75.0f;
    public Transform target;
    Transform next_target;
    Animator anim;
    Vector3 dirToTarget;
    float angleBetweenThisToTarget;
    public float speed_look = 1.5f;
    [HideInInspector]
    public bool isLook_to_target = true;
    public bool isTimer_Head_Look;
    bool isLook_to_next_target;
    /// <summary>
    /// The current IK weight, kept between 0 and 1 and snapped to those ends near 0.95 and 0.05 so
    /// that the Lerp easing actually finishes.
    /// </summary>
    float look_weight;
    Timer_manager timer = new Timer_manager();

    public void Start()
    {
        anim = GetComponent<Animator>();
    }
    /// <summary>
    /// Unity calls this during the IK pass, which needs IK Pass enabled on the Animator layer.
    /// </summary>
    void OnAnimatorIK()
    {
        if (target)
        {
            if (isLook_to_target)
            {
                if (!isLook_to_next_target)
                {
                    if (isTimer_Head_Look)
                    {
                        // Once timer.Update_timer() returns false, tracking stops and the outer
                        // fade-out branch takes over from the next call.
                        if (!timer.Update_timer())
                        {
                            isLook_to_target = false;
                        }
                    }

                    if (CanSeeTarget())
                    {
                        // A Lerp by deltaTime*speed_look eases by a fixed fraction each frame: at
                        // 60 fps with speed_look 1.5 the factor is 0.025, so a weight of 0.5
                        // becomes 0.5125.
                        if (look_weight < 1) look_weight = Mathf.Lerp(look_weight, 1, Time.deltaTime * speed_look);
                        if (look_weight > 0.95f)
                        {
                            look_weight = 1;
                        }
                    }
                    else
                    {
                        // Fading out runs at 1.5 times the fade-in rate.
                        if (look_weight > 0) look_weight = Mathf.Lerp(look_weight, 0, Time.deltaTime * speed_look * 1.5f);
                        if (look_weight < 0.05f)
                        {
                            look_weight = 0;
                        }
                    }
                }
                else
                {
                    if (look_weight >= 0)
                    {
                        look_weight = Mathf.Lerp(look_weight, 0, Time.deltaTime * speed_look * 1.5f);
                        if (look_weight < 0.05f)
                        {
                            look_weight = 0;
                            anim.SetLookAtWeight(0);
                            isLook_to_next_target = false;
                            // The target only switches at zero weight, so the head never jumps
                            // from one target to the next.
                            target = next_target;
                        }
                    }
                }


            }
            else
            {

                if (look_weight >= 0)
                {
                    look_weight = Mathf.Lerp(look_weight, 0, Time.deltaTime * speed_look);
                    if (look_weight < 0.05f)
                    {
                        look_weight = 0;
                        anim.SetLookAtWeight(0);
                        // Dropping the target stops all IK writes until Take_head_target supplies
                        // a new one.
                        target = null;
                    }
                }
            }
            if (target)
            {
                anim.SetLookAtWeight(look_weight);
                anim.SetLookAtPosition(target.position);
            }
        }
    }

    bool CanSeeTarget()
    {

        if (Vector3.Distance(transform.position, target.position) <= viewDistance)
        {
            dirToTarget = (target.position - transform.position).normalized;
            angleBetweenThisToTarget = Vector3.Angle(transform.forward, dirToTarget);

            // viewAngle is measured from forward to either side, so 75 gives a 150-degree cone.
            if (angleBetweenThisToTarget < viewAngle)
            {
                return true;
            }
        }
        return false;
    }

    public void Take_head_target(Transform _target)
    {
        // Compares names only: any transform whose name equals this GameObject's name clears the
        // target.
        if (_target.name == gameObject.name)
        {

            target = null;
            return;
        }
        if (!target)
        {
            target = _target;
        }
        else
        {
            next_target = _target;
            isLook_to_next_target = true;

        }

    }
}
