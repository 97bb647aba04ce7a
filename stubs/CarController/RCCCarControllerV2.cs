// Stand-in for the car controller (RCCCarControllerV2), with the members the game added
// (isAI_control, isAI_forward). No wheel physics here: while isAI_forward is set and the engine
// runs, the car drives straight ahead. The car the player drives burns fuel with the distance it
// moves (fuel_per_km litres of its tank), unless its fuel is infinite; it is stored under the
// car's fuel key and shown on the dashboard.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public bool isAI_control;
    public bool isAI_forward;
    public bool engineRunning;
    public float ai_speed = 10f;
    public WheelCollider[] allWheelColliders = new WheelCollider[0];
    const float fuel_per_km = 10f;
    Vector3 last_position;

    void Start()
    {
        last_position = transform.position;
    }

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
        Burn_fuel(Vector3.Distance(transform.position, last_position));
        last_position = transform.position;
    }

    void Burn_fuel(float metres)
    {
        var car = GetComponent<CarComponents>();
        var vehicleCamera = Camera.main ? Camera.main.GetComponent<VehicleCamera>() : null;
        if (!car || car.fuel_data.isInfinityFuel || !vehicleCamera || !vehicleCamera.enabled || vehicleCamera.target != transform) return;
        float fuel = Mathf.Max(0f, PlayerPrefs.GetFloat(car.fuel_data.fuel_pp_key) - metres / 1000f * fuel_per_km / car.fuel_data.fuel_max_value);
        PlayerPrefs.SetFloat(car.fuel_data.fuel_pp_key, fuel);
        RCCDashboardInputs.fuel_current = fuel;
    }
}
