/*
 * Moves a police character each frame by turning it toward target_move and feeding the Animator's
 * root-motion step into its Rigidbody. Without a patrol it chases target_move, and for a ticket
 * person it requests a ticket and calls Interaction on reaching it. When a raycast meets a vehicle
 * while the vehicle camera is active, it asks Path_find_at_car for a left-door path, and TakePath
 * turns that path into a one-way patrol. Patrol_function picks the next point whenever movement
 * has stopped. At the end of a one-way patrol it freezes the car and cameras, shows the wasted
 * panel and disables this component. Animation events call Event_anim to play sounds and finish
 * the arrest.
 */
using UnityEngine;

public class Police_Movement_AI : MonoBehaviour
{
    /// <summary>
    /// The main camera's VehicleCamera; its enabled flag and its target decide between chasing on
    /// foot and using the vehicle door path.
    /// </summary>
    VehicleCamera scr_VehicleCamera;
    public Transform target_move;
    /// <summary>
    /// The chased transform: target_move points here while chasing and at patrol points otherwise,
    /// and it is restored from this field.
    /// </summary>
    public Transform  target_move_temp;
    public Transform  target_look;
    Animator target_anim;
    Animator anim;
    Rigidbody my_Rigidbody;
    Transform my_transform;
    public GameObject shadow;
    public GameObject shadow_land;
    public bool isMove, isLook;
    [Header("    ---Patrol moving---")]
    public bool isPatrol;
	[Header("    ---Patrol moving---")]
	public bool isPatrol_last_stop;
	[Header("    ---Patrol moving---")]
	public bool isRandom_patrol;
	public float m_MoveSpeedMultiplier = 1f;
	/// <summary>
	/// Compared with squared distances, so 1 means 1 m and 0.35 means about 0.59 m.
	/// </summary>
	public float stopping_distance = 1f;
	public Transform[] patrol_point;
    float patrol_timer;
    int id_patrol;
    public AudioSource aSource;
    public AudioSource aSource_voice;
    public bool isCanInteraction = true;
    public bool isApply_look_stop = true;
    [HideInInspector]
    public Timer_manager timer_voice;
    /// <summary>
    /// Also a squared distance; 0 turns the check off so movement updates every frame, while for
    /// example 100 lets the officer move only within 10 m.
    /// </summary>
    public float detect_distance;
    public Ticket_system ticket_system;
    /// <summary>
    /// Latches so that the door path is requested only once; it is cleared when the chase resumes.
    /// </summary>
    public bool isRefresh_vehicle;
    float dist_to_target_move;
    bool isCarArrest;

    void Start()
    {
        my_transform = transform;
        my_Rigidbody = GetComponent<Rigidbody>();
        anim = GetComponent<Animator>();
        // The next line needs target_move_temp, so at least one of the two must be set in the
        // Inspector.
        if(!target_move_temp && target_move)
        {
            target_move_temp = target_move;
        }
        target_anim = target_move_temp.GetComponent<Animator>();
        if(isPatrol)
        {
            isMove = false;
            // A random patroller starts out standing at a random point and waits 6 to 8 s for
            // patrol_timer; a sequential one starts walking at once.
            if(isRandom_patrol)
            {
                Transform temp_point = patrol_point[Random.Range(0, patrol_point.Length)];
                transform.position = temp_point.position;
                transform.rotation = temp_point.rotation;
            }
            else
            {
                isMove = true;
            }
            patrol_timer = Time.time + Random.Range(6f, 8f);
            target_move = patrol_point[!isRandom_patrol ? id_patrol : Random.Range(0, patrol_point.Length)];
        }
        scr_VehicleCamera = Camera.main.GetComponent<VehicleCamera>();
    }

    void Update()
    {
        // A squared distance, so every threshold compared with it is squared too: 5 is about 2.24
        // m.
        dist_to_target_move = (target_move.position - transform.position).sqrMagnitude;
        if (!isPatrol)
        {
            // Casts 3 m forward from 1 m up; the single | evaluates both tag comparisons. The hit
            // only triggers the request, and the path itself is built around
            // scr_VehicleCamera.target.
            if (!isRefresh_vehicle && scr_VehicleCamera.enabled && Physics.Raycast(transform.position + Vector3.up * 1, transform.forward, out RaycastHit hit, 3f) && (hit.collider.tag == "Vehicle" | hit.collider.tag == "Stock"))
            {
                isRefresh_vehicle = true;
                var car_comp = scr_VehicleCamera.target.GetComponent<CarComponents>();
                if (car_comp)
                {
                    // TakePath is the callback that receives the door path.
                    Path_find_at_car.GetIn_Left_door(car_comp.path_points, car_comp.transform, transform, TakePath);

                }
            }
        }
        else
        {
            // Leaves the door path (set up by the request above) and chases again when the target
            // is over about 4.1 m away or the player is no longer in a vehicle; a patrol goes on.
            if (isRefresh_vehicle && (dist_to_target_move > 17  | !scr_VehicleCamera.enabled))
            {
                // Restores the chased transform and the 1 m stopping distance that TakePath had
                // lowered.
                target_move = target_move_temp;
                stopping_distance = 1f;
                isPatrol = false; isRefresh_vehicle = false;
            }
        }
        
        if (detect_distance == 0)
        {
            Update_movement();
        }
        else
        {
            if (dist_to_target_move < detect_distance)
            {
                Update_movement();
            }
            else
            {
                anim.SetFloat("Forward", 0f);
            }
        }
        

    }

    void Update_movement()
    {
        if (isMove && isCanInteraction)
        {
            // While a ticket is pending, the officer shouts every 5 to 15 s: each time
            // timer_voice.Update_timer() returns false, the timer restarts with a new random
            // length.
            if (ticket_system && ticket_system.isTicket_person && ticket_system.isCanVoice_interaction)
            {
                if (!timer_voice.Update_timer())
                {
                    timer_voice.StartTimer(true, Random.Range(5f, 15f));

                    if (aSource_voice.isPlaying) aSource_voice.Stop();
                    aSource_voice.clip = Resources.Load("Sounds/Humans/Voice/cop_stop_3") as AudioClip;
                    aSource_voice.Play();
                }
            }
            

                if (target_move)
                {
                    // Skips the velocity update when deltaTime is 0, as when the game is paused,
                    // to avoid dividing by zero.
                    if (Time.deltaTime > 0)
                    {
                        // Turns this frame's root-motion step into a velocity, keeping the
                        // Rigidbody's own vertical speed so gravity still acts.
                        Vector3 velocity = anim.deltaPosition * m_MoveSpeedMultiplier / Time.deltaTime;
                        velocity.y = my_Rigidbody.velocity.y;
                        my_Rigidbody.velocity = velocity;
                    }
                    // Turns only around Y, closing 8.5 times deltaTime of the remaining angle each
                    // frame, which is about 14% at 60 fps.
                    my_transform.rotation = Quaternion.Lerp(my_transform.rotation, Quaternion.Euler(my_transform.rotation.eulerAngles.x, Quaternion.LookRotation(target_move.position - my_transform.position).eulerAngles.y, my_transform.rotation.eulerAngles.z), Time.deltaTime * 8.5f);
                    anim.SetFloat("Forward", 0.5f * m_MoveSpeedMultiplier);


                    if(!isPatrol)
                    {
                        if (ticket_system && ticket_system.isTicket_person)
                        {
                            // Within 5 squared units (about 2.24 m), a ticket request goes to the
                            // first entry in tickets every frame; Interaction also needs
                            // isCan_interaction and the smaller stopping_distance.
                            if (dist_to_target_move <= 5f)
                            {
                                ticket_system.tickets[0].Take_Ticket_Request(ticket_system.id_Ticket);
                                if (ticket_system.isCan_interaction)
                                {
                                    if (dist_to_target_move <= stopping_distance)
                                    {
                                        Interaction();
                                    }

                                }
                                else
                                {
                                    if (dist_to_target_move <= 5f)
                                    {
                                        isMove = false; anim.SetFloat("Forward", 0f);
                                    }

                                }
                            }
                            else
                            {
                                // Leaving the 5-unit range withdraws the permission, so
                                // Interaction cannot fire until something sets it again.
                                if (ticket_system.isCan_interaction)
                                {
                                    ticket_system.isCan_interaction = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // On reaching a patrol point the officer stops, and on the next frame this
                        // method's else branch calls Patrol_function to choose the next point.
                        if (dist_to_target_move <= stopping_distance)
                        {
                            isMove = false; anim.SetFloat("Forward", 0f);
                        }
                    }

                }

            
        }
        else
        {
            // A stopped ticket officer starts again when interaction is allowed, or otherwise once
            // the target is more than 6 m away; this is a real distance, not a squared one.
            if (!isPatrol && ticket_system && ticket_system.isTicket_person)
            {
                if (!ticket_system.isCan_interaction)
                {
                    if (Vector3.Distance(transform.position, target_move.position) > 6f)
                    {
                        isMove = true;
                    }
                }
                else
                {
                    isMove = true;
                }
            }
            // Runs every frame the officer is not moving; in sequential mode it sets isMove again
            // at once, so only random patrols actually wait.
            Patrol_function();
        }
    }

    void Interaction()
    {
        // Turns off physics and collision so the officer can be placed against the target, and the
        // cleared isCanInteraction keeps Update_movement from moving it again.
        my_Rigidbody.isKinematic = true;
        GetComponent<CapsuleCollider>().enabled = false;
        my_Rigidbody.useGravity = false;
        isCanInteraction = false;
        isMove = false;
        anim.SetFloat("Forward", 0f);

        // The target's Animator flags choose the branch: for a driving target the officer is
        // parented to the vehicle and the vehicle is frozen; otherwise the target receives
        // messages and the officer plays Police_anim.
        if (target_anim.GetBool("DriveCar") || target_anim.GetBool("DriveBike"))
        {
            if (scr_VehicleCamera.target)
            {
                my_transform.parent = scr_VehicleCamera.target;
                var vehicle_Rigidbody = scr_VehicleCamera.target.root.GetComponent<Rigidbody>();
                vehicle_Rigidbody.isKinematic = true;
            }

            LookAt_Rotation.Rotation(this.my_transform, target_move_temp, 0f);
            Camera.main.GetComponent<UI_element>().panel_wasted.gameObject.SetActive(true);
        }
        else
        {
            // SendMessage calls methods of these names on the target's components, and with no
            // receiver Unity logs an error.
            target_move.SendMessage("Take_message_police", 2);
            target_move.SendMessage("Take_message_police_target", transform);
            anim.SetFloat("Police_anim", 1);
            anim.SetInteger("Police_state", 0);
            anim.Play("Police_anim");
            shadow.SetActive(false);
        }
        timer_voice.StartTimer(false, 0);
    }
    void Interaction_sound()
    {
        if (aSource_voice.isPlaying) aSource_voice.Stop();
        // Integer Random.Range(0, 3) yields 0, 1 or 2, one value for each clip.
        int temp_rand = Random.Range(0, 3);
        if (temp_rand == 0)
        {
            aSource_voice.clip = Resources.Load("Sounds/Humans/Voice/Stop_strongle_You_underarrest") as AudioClip;
        }
        else if (temp_rand == 1)
        {
            aSource_voice.clip = Resources.Load("Sounds/Humans/Voice/Dont_move_You_underarrest") as AudioClip;
        }
        if (temp_rand == 2)
        {
            aSource_voice.clip = Resources.Load("Sounds/Humans/Voice/You_underarrest") as AudioClip;
        }
        aSource_voice.Play();
    }
    public void Move_simple()
    {
        isMove = true;
    }

    public void Event_anim(int id_anim)
    {
        //0 - Object Arrested-cuffs-on
        //1 - Object Arrested-last time
        if (id_anim == 0)
        {
            if (aSource.isPlaying) aSource.Stop();
            aSource.clip = Resources.Load("Sounds/Humans/handcuffs") as AudioClip;
            aSource.Play();
        }
        if (id_anim == 1)
        {
            if (aSource.isPlaying) aSource.Stop();
            aSource.clip = Resources.Load("Sounds/Humans/landing_arrest") as AudioClip;
            aSource.Play();
            // Disabling the component stops Update, so the officer no longer moves after the final
            // arrest event.
            this.enabled = false;
        }
        // -1 is a third event id besides the two listed above.
        if (id_anim == -1)
        {
            shadow_land.SetActive(true);
            my_Rigidbody.interpolation = RigidbodyInterpolation.None;
            ticket_system.isCanVoice_interaction = false;

        }
    }

    /// <summary>
    /// Retargets both the current and the chased target; a target that carries a Ticket_system is
    /// also appended to tickets, where tickets[0] is the one asked for a ticket.
    /// </summary>
    public void Take_target_ticket(Transform m_target)
    {
        target_move = m_target;
        target_move_temp = m_target;
        if(ticket_system  && m_target.GetComponent<Ticket_system>())
        {
            ticket_system.tickets.Add(m_target.GetComponent<Ticket_system>());
        }
    }

    /// <summary>
    /// Path callback from the door search: walks the points in order from the first, also for a
    /// random patroller, with a 0.35 squared stopping distance and arrests at the last.
    /// </summary>
    void TakePath(Transform[] _path, bool isRight_side)
    {
        patrol_point = _path;
        stopping_distance = 0.35f;
        id_patrol = 0;
        // With isMove false, the next Update_movement takes its else branch and Patrol_function
        // sends the officer to point 0.
        isMove = false;
        isPatrol = true;
        isRandom_patrol = false;
        isPatrol_last_stop = true;
    }


    public void Move_transition(Transform _target_move)
    {
        // The components are fetched here too, because this may run before Start.
        if (!anim)
        {
            anim = GetComponent<Animator>();
        }
        if (!my_Rigidbody)
        {
            my_Rigidbody = GetComponent<Rigidbody>();
        }
        if (_target_move)
        {
            target_move = _target_move;
            target_move_temp = _target_move;
            isMove = true;
        }
        else
        {
            // A null target stops the officer in place and clears the patrol flag, so
            // Patrol_function does nothing.
            isMove = false;
            isPatrol = false;
            isLook = true;
            anim.SetFloat("Forward", 0f);
            my_Rigidbody.velocity = Vector3.zero;
        }

    }

    void Patrol_function()
    {
        if (isPatrol && patrol_point.Length > 0)
        {
            if (isRandom_patrol)
            {
                if (patrol_timer < Time.time)
                {
                    // Every 3 to 8 s a random point is chosen, which may be the current one.
                    patrol_timer = Time.time + Random.Range(3f, 8f);
                    isMove = true;
                    target_move = patrol_point[!isRandom_patrol ? id_patrol : Random.Range(0, patrol_point.Length)];
                }
            }
            else
            {
				// Looping patrol: after the last point, id_patrol wraps back to 0.
				if(!isPatrol_last_stop)
				{
					if (id_patrol >= patrol_point.Length)
					{
						id_patrol = 0;
					}
					isMove = true;
					target_move = patrol_point[id_patrol];
					id_patrol ++;
				}
				else
				{
					// One-way patrol, as set by TakePath: with 3 points the officer visits 0, 1
					// and 2, and when it stops at 2, id_patrol is 3 and the arrest below runs.
					if (id_patrol >= patrol_point.Length)
					{
						// Stops all movement before parenting to the vehicle, so no velocity
						// carries over.
						Move_transition(null);
						id_patrol = 0;
						my_Rigidbody.isKinematic = true;
						transform.parent = scr_VehicleCamera.target;
						LookAt_Rotation.Rotation(this.my_transform, target_move_temp, 0f);
						// Disables player control, vehicle control and both cameras, then moves
						// the main camera to the car's left-door camera pose.
						Camera.main.GetComponent<PlayerCamera>().enabled = false;
						var car_comp = scr_VehicleCamera.target.GetComponent<CarComponents>();
						target_move_temp.GetComponent<DriveVehicle>().enabled = false;
						scr_VehicleCamera.enabled = false;
						if (car_comp)
						{
							car_comp.GetComponent<Rigidbody>().isKinematic = true;
                             Camera.main.transform.position = car_comp.camera_get_in_left.position;
                             Camera.main.transform.rotation = car_comp.camera_get_in_left.rotation;
                        }
                        Camera.main.GetComponent<UI_element>().panel_wasted.gameObject.SetActive(true);

						// Disabling the component ends Update, so this block runs once.
						this.enabled = false;
					}
					else
					{
						isMove = true;
						target_move = patrol_point[id_patrol];
						id_patrol ++;
					}
					
				}


            }

        }
    }
}
