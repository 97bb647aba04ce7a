/*
 * Drives a four-wheel WheelCollider vehicle, either from a traffic AI or from player input fields.
 * Update steers and powers wheels 0 and 1, while wheels 2 and 3 mostly carry brake torque.
 * controlsEnabled picks the mode, and upSideAI latches each switch so the AI's OnUpdateAI and
 * UpdateCarSpeed events are hooked or unhooked once per change rather than every frame. Each frame
 * Update also derives speed in km/h, drag, engine RPM, engine sound pitch and, through ShiftGears,
 * the gear.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarControl : MonoBehaviour
{
    //CAR STATS
    public int CurrentGear;
    /// <summary>
    /// Ratios fall from first gear to sixth, and ShiftGears relies on that order when it scans
    /// them.
    /// </summary>
    public float[] GearRatio = new float[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
    public float EngineTorque = 600f;
    public float MaxEngineRPM = 3000f;
    public float MinEngineRPM = 1000f;
    public float SteerAngle = 10f;
    public float maxSpeed = 100;
    [HideInInspector]
    public float brakeTorque = 200;
    [Header("Wheels")]
    public WheelCollider[] Wheel_coll;
    public Transform[] Wheel_Mesh;
    //INPUT VARIABLES
    private Vector2 Acc;

    // other variable
    private Transform resp;
    private Transform myTransform;
    public Transform COM;
    private Rigidbody my_rigid;
    private TSTrafficAI trafficAI;
    private TSNavigation TSNavigation_scr;
    [HideInInspector]
    public float brake, steering, inputSteer, RotationValue;
    [HideInInspector]
    public float motorInput;
    [HideInInspector]
    public float EngineRPM;
    private Vector3 localspeed;
    [HideInInspector]
    public bool upSideAI;
    public float Speed;
    [HideInInspector]
    public bool controlsEnabled;
    public AudioSource engine_audio;

    void Awake()
    {
        myTransform = GetComponent<Transform>();
        my_rigid = GetComponent<Rigidbody>();
        trafficAI = GetComponent<TSTrafficAI>();
        TSNavigation_scr = GetComponent<TSNavigation>();
    }

    void Start()
    {
        // setup events
        if (trafficAI != null)
        {
            trafficAI.OnUpdateAI += OnAIUpdate;
            trafficAI.UpdateCarSpeed += UpdateCarSpeed;
        }
        else
        {
            // Without an AI, these two wheels start held with a fixed brake torque.
            Wheel_coll[0].brakeTorque = 100f;
            Wheel_coll[1].brakeTorque = 100f;
        }
        my_rigid.centerOfMass = new Vector3(COM.localPosition.x, COM.localPosition.y, COM.localPosition.z);

        // With controls off and upSideAI true, the first Update takes the AI-resume branch.
        controlsEnabled = false;
        upSideAI = true;
    }

    void Update()
    {
        // Velocity is in metres per second; multiplying by 3.6 gives km/h.
        Speed = my_rigid.velocity.magnitude * 3.6f;
        
        // Example: 60 km/h gives a drag of 0.2. The clamp below lifts a crawl such as 9 km/h
        // (0.03) to 0.05 and caps drag at 5.
        my_rigid.drag = Speed / 300;

        // Averages wheels 0 and 1 and scales by the current ratio; 500 wheel rpm in first gear
        // (4.31) reads as 2155.
        EngineRPM = ((Wheel_coll[0].rpm + Wheel_coll[1].rpm) / 2) * GearRatio[CurrentGear];
        my_rigid.drag = Mathf.Clamp(my_rigid.drag, 0.05f, 5f);

        Wheel_Mesh[0].localRotation = Quaternion.Euler(0f, Wheel_coll[0].steerAngle, 0f);
        Wheel_Mesh[1].localRotation = Quaternion.Euler(0f, Wheel_coll[1].steerAngle, 0f);

        ShiftGears();

        // With maxSpeed 100 the divisor is 20, so 10 km/h gives pitch 0.5, and 30 km/h or more
        // hits the 1.5 cap below.
        engine_audio.pitch = Mathf.Abs(Speed / (maxSpeed / 5f));


        if (engine_audio.pitch >= 1.5f)
        {
            engine_audio.pitch = 1.5f;
        }

        if (Speed > maxSpeed)
        {
            Wheel_coll[0].motorTorque = 0f;
            Wheel_coll[1].motorTorque = 0f;
        }
        else
        {
            // Torque has the opposite sign to motorInput: motorInput -1 in first gear gives about
            // 139 per wheel. Above maxSpeed the drive is cut instead.
            Wheel_coll[0].motorTorque = EngineTorque / GearRatio[CurrentGear] * -motorInput;
            Wheel_coll[1].motorTorque = EngineTorque / GearRatio[CurrentGear] * -motorInput;
        }

        if (controlsEnabled)
        {
            // Runs once after control passes to the player: the AI and navigation are switched off
            // and all brakes are released.
            if (trafficAI != null & !upSideAI)
            {
                trafficAI.OnUpdateAI -= OnAIUpdate;
                trafficAI.UpdateCarSpeed -= UpdateCarSpeed;
                trafficAI.enabled = false;
                TSNavigation_scr.enabled = false;
                Wheel_coll[0].brakeTorque = 0f;
                Wheel_coll[1].brakeTorque = 0f;
                Wheel_coll[2].brakeTorque = 0f;
                Wheel_coll[3].brakeTorque = 0f;
                upSideAI = true;
            }
            // Rear brakes engage only while motorInput is negative above 20 km/h.
            if (motorInput < 0 && Speed > 20f)
            {
                Wheel_coll[2].brakeTorque = 100f;
                Wheel_coll[3].brakeTorque = 100f;
            }
            else
            {
                Wheel_coll[2].brakeTorque = 0;
                Wheel_coll[3].brakeTorque = 0;
                if (brake >= 0.05f)
                {
                    Wheel_coll[2].brakeTorque = 0;
                    Wheel_coll[3].brakeTorque = 0;
                }
            }
        }
        else
        {
            // Runs once after control is taken away while an AI exists: the AI and navigation are
            // re-enabled and the center of mass is reapplied.
            if (trafficAI != null & upSideAI)
            {
                trafficAI.enabled = true;
                // Unhooked first: on the first frame Start has hooked them already.
                trafficAI.OnUpdateAI -= OnAIUpdate;
                trafficAI.UpdateCarSpeed -= UpdateCarSpeed;
                trafficAI.OnUpdateAI += OnAIUpdate;
                trafficAI.UpdateCarSpeed += UpdateCarSpeed;
                TSNavigation_scr.enabled = true;
                my_rigid.centerOfMass = new Vector3(COM.localPosition.x, COM.localPosition.y, COM.localPosition.z);
                upSideAI = false;
                Wheel_coll[0].brakeTorque = 0f;
                Wheel_coll[1].brakeTorque = 0f;
                Wheel_coll[2].brakeTorque = 0f;
                Wheel_coll[3].brakeTorque = 0f;
            }
            else
            {
                // Reached every frame with controls off when there is no AI or it has already
                // resumed: input is zeroed and every wheel is braked.
                motorInput = 0;
                inputSteer = 0;
                Wheel_coll[0].brakeTorque = 100f;
                Wheel_coll[1].brakeTorque = 100f;
                Wheel_coll[2].brakeTorque = 100f;
                Wheel_coll[3].brakeTorque = 100f;
            }

            // Runs after the branch above, so it overrides the rear brake torque set there; once
            // the else branch has zeroed motorInput, the rear brakes end at 0.
            if (motorInput < 0 && Speed > 20f)
            {
                Wheel_coll[2].brakeTorque = 100f;
                Wheel_coll[3].brakeTorque = 100f;
            }
            else
            {
                Wheel_coll[2].brakeTorque = 0;
                Wheel_coll[3].brakeTorque = 0;
                if (motorInput >= 0)
                {
                    Wheel_coll[2].brakeTorque = 0;
                    Wheel_coll[3].brakeTorque = 0;
                }
            }
        }
    }

    /// <summary>
    /// Called through the AI's OnUpdateAI event. Steering is clamped to -1..1 and scaled to 40
    /// degrees, and brake scales brakeTorque, so brake 0.5 gives 100.
    /// </summary>
    public void OnAIUpdate(float steering, float brake, float throttle, bool isUpSideDown)
    {
        float steer = 40f * Mathf.Clamp(steering, -1f, 1f);
        float _brakeTorque = brakeTorque * brake;
        
        // apply input to wheels

        Wheel_coll[0].steerAngle = steer;
        Wheel_coll[1].steerAngle = steer;

        Wheel_coll[0].brakeTorque = _brakeTorque;
        Wheel_coll[1].brakeTorque = _brakeTorque;

        // Below 50 km/h every wheel gets 500 divided by the gear ratio, times throttle. At or
        // above 50 only the rear torque is zeroed, and the front wheels keep their last value.
        if (Speed < 50f)
        {
            for (int i = 0; i < Wheel_coll.Length; ++i)
                Wheel_coll[i].motorTorque = 500 / GearRatio[CurrentGear] * throttle;
        }
        else
        {
            Wheel_coll[2].motorTorque = 0;
            Wheel_coll[3].motorTorque = 0;
        }

        Wheel_coll[2].brakeTorque = _brakeTorque;
        Wheel_coll[3].brakeTorque = _brakeTorque;

        // The parameter shadows the field, hence this.brake. Any braking sets the field to 1 after
        // the clamp, and each call without braking takes 0.05 off, so it reaches 0 after 20 calls.
        if (_brakeTorque != 0)
        {
            ++this.brake;
        }
        else
        {
            this.brake -= 0.05f;
        }

        this.brake = Mathf.Clamp01(this.brake);
    }

    /// <summary>
    /// Hooked to the AI's UpdateCarSpeed event; it reports metres per second, unlike Speed in km/h.
    /// Converting the direction to local space keeps its length, so the result equals the world
    /// speed magnitude.
    /// </summary>
    public void UpdateCarSpeed(out float carSpeed)
    {
        localspeed = myTransform.InverseTransformDirection(my_rigid.velocity);
        carSpeed = localspeed.magnitude;
    }

    /// <summary>
    /// Uses wheel 0's rpm alone to test candidate gears, even though EngineRPM averages two wheels.
    /// If no gear fits, the current one is kept.
    /// </summary>
    private void ShiftGears()
    {
        if (EngineRPM >= MaxEngineRPM)
        {
            int AppropriateGear = CurrentGear;

            // Picks the lowest gear that brings RPM under the maximum. At 800 wheel rpm, first
            // gear gives 3448 and second about 2168, so second is chosen.
            for (int i = 0; i < GearRatio.Length; i++)
            {
                if (Wheel_coll[0].rpm * GearRatio[i] < MaxEngineRPM)
                {
                    AppropriateGear = i;
                    break;
                }
            }

            CurrentGear = AppropriateGear;
        }

        if (EngineRPM <= MinEngineRPM)
        {
            int AppropriateGear = CurrentGear;

            // Scans from the top gear down and picks the highest gear that keeps RPM above the
            // minimum. At 400 wheel rpm, sixth down to third all stay under 1000 and second gives
            // 1084, so second is chosen.
            for (int j = GearRatio.Length - 1; j >= 0; j--)
            {
                if (Wheel_coll[0].rpm * GearRatio[j] > MinEngineRPM)
                {
                    AppropriateGear = j;
                    break;
                }
            }

            CurrentGear = AppropriateGear;
        }
    }
}
