// Stand-in for the standard assets' AI character control (AICharacterControl) on an NPC: it walks
// the character to its target at a walking pace, turned the way it goes, and stops on reaching it.
// No navigation mesh: the way is straight.
using UnityEngine;

public class AICharacterControl : MonoBehaviour
{
    public Transform target;
    public float speed = 1.5f;
    public float stoppingDistance = 0.2f;

    void Update()
    {
        if (!target) return;
        Vector3 way = target.position - transform.position;
        way.y = 0f;
        if (way.magnitude <= stoppingDistance) return;
        transform.rotation = Quaternion.LookRotation(way);
        transform.position += way.normalized * Mathf.Min(speed * Time.deltaTime, way.magnitude);
    }
}
