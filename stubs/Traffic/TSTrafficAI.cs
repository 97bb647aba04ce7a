// Stand-in for the traffic system's AI (TSTrafficAI) on a traffic car or a pedestrian: it follows
// a route of points, round and round, taking the next point once its object is within reach of
// the current one. Each FixedUpdate it asks the one it drives for its speed (UpdateCarSpeed, m/s)
// and hands it the steering toward the point (-1..1, positive to the right), the throttle and the
// brake that keep the route's speed, and whether it lies upside down (OnUpdateAI), as the traffic
// system does for the cars that subscribe; one upside down gets no throttle and full brake. The
// engine has no dynamics, so the torques and forces these inputs give move nothing: the object
// moves only when the host moves it.
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
    public delegate void OnUpdateAIDelegate(float steering, float brake, float throttle, bool isUpSideDown);
    public delegate void UpdateCarSpeedDelegate(out float carSpeed);
    public OnUpdateAIDelegate OnUpdateAI;
    public UpdateCarSpeedDelegate UpdateCarSpeed;

    public Transform[] route = new Transform[0];
    /// <summary>The route's speed (m/s); the angle to the point that gives full steering; how near a point counts as reached.</summary>
    public float maxSpeed = 10f, maxSteerAngle = 45f, reachDistance = 1f;
    int point;

    void FixedUpdate()
    {
        if (route.Length == 0) return;
        if (Flat(route[point].position - transform.position).magnitude < reachDistance) point = (point + 1) % route.Length;
        float speed = 0;
        if (UpdateCarSpeed != null) UpdateCarSpeed(out speed);
        bool upSideDown = transform.up.y < 0;
        float steering = Mathf.Clamp(Vector3.SignedAngle(transform.forward, Flat(route[point].position - transform.position), Vector3.up) / maxSteerAngle, -1f, 1f);
        float throttle = !upSideDown && speed < maxSpeed ? 1f : 0f;
        float brake = upSideDown || speed > maxSpeed * 1.1f ? 1f : 0f;
        if (OnUpdateAI != null) OnUpdateAI(steering, brake, throttle, upSideDown);
    }

    static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }
}
