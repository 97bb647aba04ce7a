// Stand-in for the car controller (RCCCarControllerV2), with the members the game added
// (isAI_control, isAI_forward). No wheel physics here: while isAI_forward is set and the engine
// runs, the car drives straight ahead.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public bool isAI_control;
    public bool isAI_forward;
    public bool engineRunning;
    public float ai_speed = 10f;
    public WheelCollider[] allWheelColliders = new WheelCollider[0];

    public void KillOrStartEngine()
    {
        engineRunning = !engineRunning;
    }

    void FixedUpdate()
    {
        var body = GetComponent<Rigidbody>();
        if (isAI_control && isAI_forward && engineRunning)
        {
            transform.position += transform.forward * ai_speed * Time.deltaTime;
            if (body) body.velocity = transform.forward * ai_speed;
        }
        else if (isAI_control && body && !body.isKinematic)
            body.velocity = Vector3.zero;
    }
}
