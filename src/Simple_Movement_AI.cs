using UnityEngine;

/// <summary>
/// A walking NPC. While isMove it walks to target_move, or along patrol_point from id_patrol when
/// isPatrol, and stops within stopping_distance (clearing isMove). With isPatrol_last_stop the
/// patrol ends at its last point. Standing, it turns to target_look.
/// </summary>
public class Simple_Movement_AI : MonoBehaviour
{
    public Animator anim;
    public bool isMove;
    public Transform target_move;
    public Transform target_look;
    public bool isPatrol;
    public bool isPatrol_last_stop;
    public Transform[] patrol_point;
    public int id_patrol;
    public float stopping_distance = 0.5f;
    public float m_MoveSpeedMultiplier = 1f;
    public float m_RotationSpeedMultipler = 5f;
    public bool isApply_look_stop;
    const float walk_speed = 1.5f;

    void Update()
    {
        Transform target = isPatrol && patrol_point.Length > 0 ? patrol_point[id_patrol] : target_move;
        if (isMove && target)
        {
            Vector3 way = target.position - transform.position;
            way.y = 0f;
            if (way.magnitude <= stopping_distance)
            {
                Arrive();
            }
            else
            {
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(way), Time.deltaTime * m_RotationSpeedMultipler);
                transform.position += way.normalized * Mathf.Min(walk_speed * m_MoveSpeedMultiplier * Time.deltaTime, way.magnitude);
                if (anim)
                    anim.SetFloat("Forward", m_MoveSpeedMultiplier);
            }
        }
        else if (target_look && (isApply_look_stop || !isMove))
        {
            Vector3 look = target_look.position - transform.position;
            look.y = 0f;
            if (look.sqrMagnitude > 0.0001f)
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(look), Time.deltaTime * m_RotationSpeedMultipler);
        }
    }

    void Arrive()
    {
        if (isPatrol && patrol_point.Length > 0)
        {
            if (id_patrol < patrol_point.Length - 1)
            {
                id_patrol++;
                return;
            }
            if (!isPatrol_last_stop)
            {
                id_patrol = 0;
                return;
            }
            isPatrol = false;
        }
        isMove = false;
        if (anim)
            anim.SetFloat("Forward", 0f);
    }

    /// <summary>
    /// Walks to the given place; null stops where it stands.
    /// </summary>
    public void Move_transition(Transform target)
    {
        target_move = target;
        isMove = target != null;
        if (!isMove && anim)
            anim.SetFloat("Forward", 0f);
    }
}
