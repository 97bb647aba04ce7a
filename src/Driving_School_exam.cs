/*
 * Runs one driving-school exam room: Start reads the chosen exam index from PlayerPrefs, spawns or
 * resets that exam's vehicle, turns on its cones and waypoint triggers and docks the exam panels
 * under the game UI. Update starts the countdown once the vehicle camera becomes active, then
 * moves the player through the waypoints, with parking checks on the car exams. Take_Message
 * receives cone hits and waypoint arrivals from triggers. A cone count of zero or an expired timer
 * brakes the vehicle and shows the fail panel. Reaching the last waypoint calls Finish.
 * Restart_exam swaps in a fresh room, and Warp_in_time returns the player to the linked warp point
 * and destroys the vehicle and the room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;


public class Driving_School_exam : MonoBehaviour 
{
    private UI_element scr_UI_element;

    private VehicleCamera scr_VehicleCamera;

    private GameControl scr_GameControl;

    private GameUI scr_GameUI;

    /// <summary>
    /// Cones the player may still hit; loaded from the current requirement in Start and lowered on
    /// each "Bump_cone" while the timer runs.
    /// </summary>
    public int cone_count;

    public Transform point_vehicle;

    Transform exam_vehicle;

    /// <summary>
    /// Indexed by cur_exam, and that index is also saved as the licence key "DrLicence"+cur_exam in
    /// Finish, so entry order sets both the exam and the licence it awards.
    /// </summary>
    [Header("Должно быть в таком же порядке как в скрипте Driving_scgool_room/licences!!!!!!")]
    public Driving_school_requirements[] requirements;

    int _minute;
    int _sec;

    [System.Serializable]
    public class Driving_school_requirements
    {
        public string name;

        public float time;

        public int cones;

        public GameObject vehicle_prefab;

        public Vector3 spawn_offset;

        public GameObject go_cones;

        public GameObject[] way_trigger_points;

        public GameObject[] parking_places;
    }

    /// <summary>
    /// Index of the active trigger in the current exam's way_trigger_points; when it equals the
    /// array length, Update calls Finish.
    /// </summary>
    int cur_waypoint;


    /// <summary>
    /// Set by Restart_exam on the replacement room before that room's Start runs; each restart adds
    /// time and cones in Start.
    /// </summary>
    [HideInInspector]
    public int restart_value;

    /// <summary>
    /// Overwritten from PlayerPrefs in Start; 0 selects the bike path, other in-range values the
    /// car path.
    /// </summary>
    int cur_exam = -1;

    float time_count;

    bool isStartTimer;

    bool isFinish;

    public Text text_timer;

    public Text text_cones;

    public Animator anim_exam_panel;

    public Animator anim_exam_failed;

    public Animator anim_cones_text;

    public Animator anim_male;

    /// <summary>
    /// Parking checker; it is given the four wheel transforms, and its Update returns false once
    /// the car is parked, which advances the waypoint.
    /// </summary>
    [SerializeField]Parking parking;

    public Warp_Room scr_Warp_Room;

    Transform player;

    /// <summary>
    /// While true, Update brakes rb_vehicle each frame until it is slow enough to eject the player.
    /// </summary>
    bool isVehicleStop;

    Rigidbody rb_vehicle;

    public Text text_fail_exam;
    public Text text_fail_question;
    public Text text_fail_no;
    public Text text_fail_yes;
    public Text text_fail_description;

    /// <summary>
    /// Wheel transforms in FR, FL, BR, BL order, used as ray origins by parking.
    /// </summary>
    Transform[] car_ray_points = new Transform[4];

    public Transform[] sit_pointers;

    public Look_at arrow_one;

    public Mission_Cameras camera_manager;

    public Mission_Message message_manager;

    public Localization_manager localization_manager;

    public bool isTest;

    /// <summary>
    /// Setup runs before the first Update, so restart_value and exam_vehicle set by Restart_exam
    /// right after Instantiate are already in place here.
    /// </summary>
    void Start()
    {
        localization_manager.Initialization();

        cur_exam = PlayerPrefs.GetInt("CurDrivingExam");

        // Exam 0 has no "no" button on the fail panel.
        if (cur_exam == 0)
        {
            text_fail_no.transform.parent.gameObject.SetActive(false);
        }
        
        scr_UI_element = Camera.main.GetComponent<UI_element>();

        scr_VehicleCamera = Camera.main.GetComponent<VehicleCamera>();

        scr_GameControl = Camera.main.GetComponent<GameControl>();

        scr_GameUI = Camera.main.GetComponent<GameUI>();

        scr_UI_element.Enable_change_light(true);

        Camera.main.SendMessage("Look_camera_forward");

        player = scr_Warp_Room.player.transform;

        // Moves the exam panel under the same UI parent as the money text so it renders in the
        // game HUD; Warp_in_time and Restart_exam move it back under this object so it is
        // destroyed with the room.
        anim_exam_panel.transform.SetParent(scr_UI_element.text_player_money.transform.parent);
        anim_exam_panel.transform.localScale = new Vector3(1, 1, 1);
        anim_exam_panel.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-145.0861f, -53.97824f);
        anim_exam_panel.gameObject.SetActive(true);



        anim_exam_failed.transform.SetParent(scr_UI_element.text_player_money.transform.parent.parent);
        anim_exam_failed.transform.localScale = new Vector3(1, 1, 1);
        anim_exam_failed.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;






        // Out-of-range indices skip the spawn, leaving exam_vehicle unset for the branches below.
        if (cur_exam>=0 & cur_exam<requirements.Length) // если игрок уже запускал экзамен 
        {
            // A vehicle handed over by Restart_exam is reused and only moved back to the start
            // point with this exam's offset.
            if (exam_vehicle) // если был заспавнен автомобиль то его сбрасываем на стартовую точку, иначе заспавниваем
            {
                exam_vehicle.position = point_vehicle.position+requirements[cur_exam].spawn_offset;
                exam_vehicle.rotation = point_vehicle.rotation;
            }
            else
            {
                exam_vehicle = Instantiate(requirements[cur_exam].vehicle_prefab, point_vehicle.position+requirements[cur_exam].spawn_offset, point_vehicle.rotation).transform;
            }
            requirements[cur_exam].go_cones.SetActive(true);
            // Turns on the shared parent of all waypoint triggers; Update then enables each
            // trigger one at a time.
            requirements[cur_exam].way_trigger_points[0].transform.parent.gameObject.SetActive(true);
            rb_vehicle = exam_vehicle.GetComponent<Rigidbody>();
            time_count = requirements[cur_exam].time;
            cone_count = requirements[cur_exam].cones;
            text_cones.text = localization_manager.translates[6].name + ": " + cone_count;
        }
        // On the bike exam, the seat pointers and arrow stay hidden until the instructor's talk
        // ends in Update.
        if (cur_exam == 0) // если игро запускает экзам на мотоцикл
        {
            sit_pointers[0].position = exam_vehicle.GetComponent<BikeComponents>().handleTrigger.position;
            sit_pointers[1].position = exam_vehicle.GetComponent<BikeComponents>().handleTriggerRight.position;

            sit_pointers[0].gameObject.SetActive(false);
            sit_pointers[1].gameObject.SetActive(false);

            arrow_one.Pos_target = exam_vehicle.gameObject;
            arrow_one.Height_offset = 3f;
            arrow_one.gameObject.SetActive(false);

        }
        else // если запускает на машину
        {
            CarComponents main_vehicle = exam_vehicle.GetComponent<CarComponents>();


            // Car exams never run out of fuel, so only time and cones can fail them.
            main_vehicle.fuel_data.isInfinityFuel = true;

            message_manager.cur_id_text = 2;
            message_manager.SendMessage_text(false, this, 0, false);


            sit_pointers[0].position = main_vehicle.handleTrigger.position;
            if (main_vehicle.handleTrigger_right)
            {
                sit_pointers[1].position = main_vehicle.handleTrigger_right.position;
            }
            else
            {
                sit_pointers[1].gameObject.SetActive(false);
            }


            arrow_one.Pos_target = exam_vehicle.gameObject;
            if (cur_exam == 0 | cur_exam == 1)
            {
                arrow_one.Height_offset = 3f;
            }
            else
            {
                arrow_one.Height_offset = 5.5f;
            }
        }

        // Only exams 1 and 2 use parking. The wheel lookup tries "Whell_lod_*" names first and
        // falls back to the plain names for each wheel missing on the prefab.
        if (exam_vehicle && cur_exam == 1 | cur_exam == 2)
        {
            car_ray_points[0] = exam_vehicle.Find("Wheels").Find("Whell_lod_FR");
            car_ray_points[1] = exam_vehicle.Find("Wheels").Find("Whell_lod_FL");
            car_ray_points[2] = exam_vehicle.Find("Wheels").Find("Whell_lod_BR");
            car_ray_points[3] = exam_vehicle.Find("Wheels").Find("Whell_lod_BL");

            if (!car_ray_points[0])
            {
                car_ray_points[0] = exam_vehicle.Find("Wheels").Find("FR");
            }
            if (!car_ray_points[1])
            {
                car_ray_points[1] = exam_vehicle.Find("Wheels").Find("FL");
            }
            if (!car_ray_points[2])
            {
                car_ray_points[2] = exam_vehicle.Find("Wheels").Find("BR");
            }
            if (!car_ray_points[3])
            {
                car_ray_points[3] = exam_vehicle.Find("Wheels").Find("BL");
            }

            parking.GetRayPoints(car_ray_points);

            parking.Start();
        }


        // The exit warp stays off while the exam begins; for car exams Update turns it back on
        // once the player walks 2.3 units away.
        scr_Warp_Room.gameObject.SetActive(false);

        camera_manager.Initialization(message_manager, this);

        if (cur_exam==0)
        {
            camera_manager.cameras[0].isCanLerp = true;
            anim_male.SetBool("IsTalking", true);
        }



        // Bonus for retries: restart_value 1 adds 3.8 s and no cones, 2 adds 7.6 s and 1 cone, 3
        // adds 11.4 s and 2 cones.
        if (restart_value>0)
        {
            time_count += restart_value * 3.8f;
            cone_count += restart_value-1;
            text_cones.text = localization_manager.translates[6].name+": " + cone_count;
        }
    }

    /// <summary>
    /// Per-frame state machine: camera comparison, countdown or start detection, bike intro end,
    /// parking checks, braking, warp re-enable, and finish or exit.
    /// </summary>
    void Update()
    {
        #region cam_comparison
        camera_manager.Comparison();
        #endregion
        

        if(isStartTimer)
        {
            // Time.deltaTime makes the countdown frame-rate independent; clamping to 0 and
            // stopping the vehicle ends the run as a time failure.
            time_count -= Time.deltaTime;

            if (time_count <= 0)
            {
                time_count = 0;
                isStartTimer = false;
                isVehicleStop = true;

                scr_UI_element.scr_arrow.gameObject.SetActive(false);
                scr_GameUI.enabled = false;
                scr_GameUI.panels.vehicleControl.SetActive(false);

                parking.panel_parking.gameObject.SetActive(false);
            }
                    // Formats as minutes:seconds with a zero-padded second, for example 75.4 gives
                    // 1:15 and 65.2 gives 1:05.
                    _minute = Mathf.FloorToInt(time_count / 60);
                    _sec = (int)(time_count - (_minute * 60));
                    
                    if (_sec < 10) {
                        text_timer.text = localization_manager.translates[7].name+" " + _minute + ":" + "0" + _sec;
                    } else {
                        text_timer.text = localization_manager.translates[7].name + " " + _minute + ":" + _sec;
                    }

        }
        else if (!anim_exam_panel.GetCurrentAnimatorStateInfo(0).IsName("Message_Enable"))
        {
            // The vehicle camera only becomes enabled once the player is in the vehicle, which
            // starts the timer and shows the first waypoint; the check waits until the panel's
            // Message_Enable state is not playing.
            if (scr_VehicleCamera.enabled) // если игрок сел в машину
            {
                isStartTimer = true;

                if (sit_pointers[0].gameObject.activeSelf)
                {
                    sit_pointers[0].gameObject.SetActive(false);
                }
                if (sit_pointers[1].gameObject.activeSelf)
                {
                    sit_pointers[1].gameObject.SetActive(false);
                }

                arrow_one.gameObject.SetActive(false);

                message_manager.SendMessage_text(false, this, 0, false);


                requirements[cur_exam].way_trigger_points[cur_waypoint].SetActive(true);
                scr_UI_element.scr_arrow.Target = requirements[cur_exam].way_trigger_points[cur_waypoint].transform;
                scr_UI_element.scr_arrow.gameObject.SetActive(true);

                anim_exam_panel.Play("Message_Enable");
            }
        }


        // Bike exam only: once the camera sequence stops and the instructor is still flagged as
        // talking, the talk ends and the seat pointers and arrow appear, so this runs a single
        // time.
        if (cur_exam == 0 && !isStartTimer && !camera_manager.isWork && anim_male.GetBool("IsTalking"))
        {
            anim_male.SetBool("IsTalking", false);

            message_manager.SendMessage_text(false, this, 0, false);

            sit_pointers[0].gameObject.SetActive(true);
            sit_pointers[1].gameObject.SetActive(true);

            arrow_one.gameObject.SetActive(true);
        }
        // Groups as (exam 1 or 2) && (waypoint 2 or 11) && timer running; at those waypoints
        // parking is polled each frame instead of a trigger advancing the route.
        if ((cur_exam == 2 | cur_exam == 1 ) && cur_waypoint == 2 | cur_waypoint == 11 && isStartTimer)
        {
            if (!parking.Update())
            {
                Take_Message("next_way_point");
            }
        }
        if (isVehicleStop)
        {
            // Lerping with deltaTime*8 shrinks the speed quickly but never reaches zero, so it
            // snaps to zero at magnitude 2 or less.
            rb_vehicle.velocity = Vector3.Lerp(rb_vehicle.velocity, Vector3.zero, Time.deltaTime * 8);
            if (rb_vehicle.velocity.magnitude<=2)
            {
                rb_vehicle.velocity = Vector3.zero;
                scr_GameControl.GetOutVehicle();

                isVehicleStop = false;

                // After a finish, isFinish blocks the fail panel; otherwise destr reports the
                // failure.
                if(!isFinish)
                StartCoroutine(destr());
              
            }
        }

        if (cur_exam!=0)
        {
            if (!scr_Warp_Room.gameObject.activeSelf)
            {
                if (Vector3.Distance(player.position, scr_Warp_Room.transform.position) >= 2.3f)
                {
                    scr_Warp_Room.gameObject.SetActive(true);
                }
            }
        }

        // Waits for the congratulation animation object to turn off before warping out.
        if (isFinish)
        {
            if (!scr_UI_element.driving_licence_sources.anim_driving_licence_cong.gameObject.activeSelf)
            {


                scr_UI_element.anim_image_warp.Play("Locate");
                StartCoroutine(Warp_in_time(0.3f));

                scr_GameUI.mapUI.mini_map_black.gameObject.SetActive(false);

                message_manager.Hide_Message();

                scr_UI_element.scr_arrow.gameObject.SetActive(false);
                scr_GameUI.enabled = true;
            }
        }
        else if (cur_waypoint == requirements[cur_exam].way_trigger_points.Length)
        {
            
            // Hides the HUD arrow and vehicle controls and brakes the vehicle, like a failure, but
            // Finish sets isFinish so the fail panel is skipped.
            Finish();
            isStartTimer = false;
            isVehicleStop = true;

            scr_UI_element.scr_arrow.gameObject.SetActive(false);
            scr_UI_element.scr_arrow.Target = null;
            scr_GameUI.enabled = false;
            scr_GameUI.panels.vehicleControl.SetActive(false);
        }


        
    }

    /// <summary>
    /// Entry point for trigger messages; "Bump_cone" only counts while the timer runs, so hits
    /// before the start or after the end are ignored.
    /// </summary>
    public void Take_Message(string id_name)
    {
        switch (id_name)
        {
            case "Bump_cone":

                if (isStartTimer)
                {
                    cone_count--;
                    text_cones.text = localization_manager.translates[6].name + ": " + cone_count;
                    anim_cones_text.Play("Bump");


                    // Running out of cones stops the run; destr later picks the cone failure text
                    // because cone_count is at or below zero.
                    if (cone_count <= 0)
                    {
                        isStartTimer = false;
                        isVehicleStop = true;

                        scr_UI_element.scr_arrow.gameObject.SetActive(false);
                        scr_UI_element.scr_arrow.Target = null;
                        scr_GameUI.enabled = false;
                        scr_GameUI.panels.vehicleControl.SetActive(false);
                    }
                }
                break;
            case "next_way_point":

                // Incremented before the bounds check; reaching the array length hides the arrow
                // and lets Update call Finish on the next frame.
                cur_waypoint++;

                if (cur_waypoint < requirements[cur_exam].way_trigger_points.Length)
                {
                    requirements[cur_exam].way_trigger_points[cur_waypoint].SetActive(true);
                    scr_UI_element.scr_arrow.Target = requirements[cur_exam].way_trigger_points[cur_waypoint].transform;
                }
                else
                {
                    scr_UI_element.scr_arrow.gameObject.SetActive(false);
                }


                // For car exams, waypoint 2 opens the first parking place and panel, 3 closes
                // them, and 11 opens the second place and refreshes the wheel points.
                if (cur_exam == 1 | cur_exam == 2)
                {
                    if (cur_waypoint == 2)
                    {
                        parking.panel_parking.gameObject.SetActive(true);
                        requirements[cur_exam].parking_places[0].SetActive(true);
                    }
                    else if (cur_waypoint == 3)
                    {
                        parking.panel_parking.gameObject.SetActive(false);
                        requirements[cur_exam].parking_places[0].SetActive(false);
                    }
                    else if (cur_waypoint == 11)
                    {
                        parking.panel_parking.gameObject.SetActive(true);
                        parking.GetRayPoints(car_ray_points);
                        requirements[cur_exam].parking_places[1].SetActive(true);
                    }
                }
            break;
        }
        
        
    }

    /// <summary>
    /// Ends the bike instructor's camera sequence early; no effect on car exams.
    /// </summary>
    public void Skip_talk()
    {
        if (cur_exam == 0)
        {
            camera_manager.Stop_Lerp_Camera(camera_manager.cur_cam);
        }
    }

    /// <summary>
    /// Button 1 retries; 0 and 3 warp out. Every id, including unhandled ones, turns the minimap
    /// and game UI back on.
    /// </summary>
    public void Button_exam(int id_button)
    {
        switch (id_button)
        {
            case 0:
                scr_UI_element.anim_image_warp.Play("Locate");
                StartCoroutine(Warp_in_time(0.3f));

                scr_GameUI.mapUI.mini_map_black.gameObject.SetActive(false);

                message_manager.Hide_Message_fail();

                scr_UI_element.scr_arrow.gameObject.SetActive(false);

            break;
            case 1:
                

                Restart_exam();

            break;
            case 3:
                scr_UI_element.anim_image_warp.Play("Locate");
                StartCoroutine(Warp_in_time(0.3f));

                scr_GameUI.mapUI.mini_map_black.gameObject.SetActive(false);

                message_manager.Hide_Message_fail();


                scr_UI_element.scr_arrow.gameObject.SetActive(false);
               

            break;
        }
        scr_GameUI.panels.miniMap.SetActive(true);
        scr_GameUI.enabled = true;
    }

    public void Restart_exam()
    {
        // Reparents the borrowed UI panels under this room so Destroy(gameObject) removes them
        // with it; the new room re-docks its own copies in Start.
        parking.panel_parking.transform.SetParent(transform);
        anim_exam_panel.transform.SetParent(transform);
        anim_exam_failed.transform.SetParent(transform);




        scr_UI_element.anim_image_warp.Play("Location_very_long_disable");
        // The replacement room keeps this warp's link to Point2, arrives with its warp flags set,
        // and inherits the vehicle and an incremented restart_value.
        GameObject new_room = Instantiate(Resources.Load<GameObject>("Prefabs/Rooms/Driving_school_exam_place"), transform.position, Quaternion.identity);
        Warp_Room script_warp_room = new_room.transform.Find("WarpPoint").GetComponent<Warp_Room>();
        script_warp_room.Point2 = scr_Warp_Room.Point2;
        script_warp_room.transform.Find("Enter_Circle").GetComponent<MeshRenderer>().enabled = false;
        script_warp_room.isWarp = false;
        script_warp_room._resp = true;
        script_warp_room.player = player.gameObject;
        scr_UI_element.temp_room = new_room;
        new_room.GetComponent<Driving_School_exam>().exam_vehicle = exam_vehicle;
        new_room.GetComponent<Driving_School_exam>().restart_value = restart_value + 1;

        Destroy(gameObject);

        // The player is placed on the new room's warp point after this room is queued for
        // destruction.
        player.position = script_warp_room.transform.position;
        player.rotation = script_warp_room.transform.rotation;
    }

    /// <summary>
    /// Marks the licence as earned by storing 2 under this exam's key, and leaves isFinish set for
    /// Update's exit path.
    /// </summary>
    public void Finish()
    {
        parking.panel_parking.gameObject.SetActive(false);
        parking.panel_parking.transform.SetParent(transform);
        message_manager.Hide_Message();

        PlayerPrefs.SetInt("DrLicence"+cur_exam, 2);
        scr_UI_element.Congratulation(1, 0, 0); // показываем анимацию поздравления с прохождением
        isFinish = true;
    }

    /// <summary>
    /// After a 0.5 s delay, hides the game UI and shows the fail panel; translates[0] explains a
    /// cone failure, and translates[1] covers the only other way here, the expired timer.
    /// </summary>
    IEnumerator destr()
    {
        yield return new WaitForSeconds(0.5f);


        scr_GameUI.enabled = false;
        scr_GameUI.panels.miniMap.SetActive(false);
        scr_GameUI.panels.playerControl.SetActive(false);
        scr_GameUI.panels.vehicleControl.SetActive(false);
        anim_exam_failed.gameObject.SetActive(true);

        if (cone_count <= 0)
        {
            text_fail_description.text = localization_manager.translates[0].name;
        }
        else
        {
            text_fail_description.text = localization_manager.translates[1].name;
        }
    }

    /// <summary>
    /// After the warp-out animation has played for timer seconds, moves the player to the linked
    /// warp point, returns the borrowed panels, then destroys the vehicle and this room.
    /// </summary>
    IEnumerator Warp_in_time(float timer)
    {
        yield return new WaitForSeconds(timer);

        Warp_Room script_warp_room = scr_Warp_Room.Point2.GetComponent<Warp_Room>();
        scr_Warp_Room.MeshWarp2_Disabled();
        script_warp_room.isWarp = false;
        script_warp_room._resp = true;
        script_warp_room.player = player.gameObject;
        player.position = script_warp_room.transform.position;
        player.rotation = script_warp_room.transform.rotation;

        parking.panel_parking.transform.SetParent(transform);
        anim_exam_panel.transform.SetParent(transform);
        anim_exam_failed.transform.SetParent(transform);
        scr_UI_element.image_drive_vehicle.gameObject.SetActive(false);
        Destroy(exam_vehicle.gameObject);
        Destroy(gameObject);
    }
}
