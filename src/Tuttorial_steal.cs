/*
 * Runs a scripted stealing tutorial as a numbered step machine held in cur_step. Start caches
 * components from the main camera, the player car (player_vehicles[1]) and the mission room's
 * dealer, then calls Steps(0). Steps sets cur_step and does that step's one-time work (cameras,
 * messages, arrows, AI targets). Update polls game state each frame and calls Steps when the
 * current step's condition holds. Take_message lets other objects jump to steps by name, and
 * paused_steps runs the timed sequences of steps 6 and 25, the last of which ends in Finish, which
 * pays out and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


/// <summary>
/// Steps 7 and 24 have no block in Steps; they exist only as states that Update polls.
/// </summary>
public class Tuttorial_steal : MonoBehaviour
{
    /// <summary>
    /// Reward added to the saved "player_money" value and shown in the congratulation call in
    /// Finish.
    /// </summary>
    public int money;
    PlayerCamera scr_PlayerCamera;
    VehicleCamera scr_VehicleCamera;
    GameUI scr_GameUI;
    UI_element scr_UI_element;

    IK_Manager scr_IK_Manager;
    IK_Manager_AI scr_IK_Manager_AI;

    GameObject panel_palce_in_car;

    Transform my_pl_pos;
    Transform my_deal_pos;

    public Warp_Room_stealing warp_house;
    public Transform home_clamp_collider;
    /// <summary>
    /// Assigned only in step 9; the step 10 check in Update reads it, so step 10 relies on step 9
    /// having run first.
    /// </summary>
    GameObject ray_trigger_lock;
    public GameObject steal_obj_dealer;

    public Look_at red_arrow;
    LookAtTargetController arrow_LookAt;

    /// <summary>
    /// Current tutorial step; written only by Steps, read by Update and by paused_steps to choose
    /// its branch.
    /// </summary>
    int cur_step;

    Simple_Movement_AI scr_Simple_Movement_AI;
    Rigidbody car_Rigidbody;


    Obj_stock car_stock;
    public Transform[] ai_way_points;

    public Transform cameras_steal_shop;
    public Transform out_shop;



    public Mission_Cameras camera_manager;
    public Mission_Message message_manager;



    [Header("--- Only for Test ---")]
    public bool isTest;


    /// <summary>
    /// Exit waypoints beside the car, chosen in paused_steps at step 6 and consumed in order by the
    /// step 7 block of Update; null means already reached or not needed.
    /// </summary>
    Transform path_from_car1;
    Transform path_from_car2;


    /// <summary>
    /// All lookups go through Camera.main, so the main camera must carry PlayerCamera,
    /// VehicleCamera, GameUI and UI_element before this runs.
    /// </summary>
    void Start()
    {

        scr_PlayerCamera = Camera.main.GetComponent<PlayerCamera>();
        scr_VehicleCamera = Camera.main.GetComponent<VehicleCamera>();
        scr_GameUI = Camera.main.GetComponent<GameUI>();
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        arrow_LookAt = scr_UI_element.scr_arrow;

        // The same car, player_vehicles[1], is used for braking, the red arrow target, the cargo
        // stock and the door trigger for the whole mission.
        car_Rigidbody = scr_UI_element.player_vehicles[1].GetComponent<Rigidbody>();

        // The dealer is taken from the room's Load_Steal_mission and patrols until step 1 stops
        // him.
        scr_Simple_Movement_AI = scr_UI_element.temp_room.GetComponent<Load_Steal_mission>().dealer.GetComponent<Simple_Movement_AI>();
        scr_Simple_Movement_AI.isPatrol = true;
        scr_Simple_Movement_AI.enabled = true;

        scr_IK_Manager_AI = scr_Simple_Movement_AI.GetComponent<IK_Manager_AI>();
        scr_IK_Manager = scr_PlayerCamera.target.GetComponent<IK_Manager>();


        my_pl_pos = scr_PlayerCamera.target;
        my_deal_pos = scr_Simple_Movement_AI.transform;





        // The count text's parent is the in-car cargo panel; it stays hidden until step 18 shows
        // it, step 25 hides it again and Finish reparents it under this object.
        car_stock = scr_UI_element.player_vehicles[1].transform.GetComponentInChildren<Obj_stock>();
        panel_palce_in_car = car_stock.text_count.transform.parent.gameObject;
        panel_palce_in_car.SetActive(false);



        // out_shop takes the pose of the room warp's exit point.
        out_shop.transform.position = scr_UI_element.temp_room.GetComponent<Load_Steal_mission>().scr_Warp_Room.Point2.transform.position;
        out_shop.transform.rotation = scr_UI_element.temp_room.GetComponent<Load_Steal_mission>().scr_Warp_Room.Point2.transform.rotation;




        // Comparison runs in Update, so the camera manager is initialised here before the first
        // frame.
        camera_manager.Initialization(message_manager, this);
        cameras_steal_shop.position = scr_UI_element.temp_room.transform.position;
        cameras_steal_shop.rotation = scr_UI_element.temp_room.transform.rotation;


        scr_Simple_Movement_AI.GetComponent<Random_Human>().Change_hat(5);

        // The car's right door trigger stays off during the mission and is switched back on in
        // Finish.
        car_Rigidbody.GetComponent<CarComponents>().handleTrigger_right.gameObject.SetActive(false);

        Steps(0);

    }




    /// <summary>
    /// Checks run top to bottom in one frame, so when one check calls Steps, later checks in the
    /// same frame already see the new step. For example, step 5 reaching a speed under 0.5 moves to
    /// 6, and the step 6 block runs in that same frame.
    /// </summary>
    void Update()
    {
        camera_manager.Comparison();

        // Step 1 waits until the room object is gone.
        if (cur_step == 1 && !scr_UI_element.temp_room)
        {
            Steps(2);
        }



        // Step 2 ends when the second mission camera has finished its lerp.
        if (cur_step == 2 && !camera_manager.cameras[1].isCanLerp)
        {
            Steps(3);
        }



        // Steps 3 and 4 toggle on whether the player is driving: entering the car leads to 4,
        // leaving it goes back to 3.
        if (cur_step == 3 && scr_VehicleCamera.enabled)
        {
            Steps(4);
        }



        if (cur_step == 4 && !scr_VehicleCamera.enabled)
        {
            Steps(3);
        }



        // Brakes the car after arrival. Vector3.Lerp clamps t to 1, so at 60 fps t is about 0.33
        // and the speed keeps two thirds per frame (10, 6.7, 4.4, and so on), falling under 0.5
        // after about 8 frames. When deltaTime is above 0.05 the speed becomes zero in one frame.
        if (cur_step == 5)
        {
            car_Rigidbody.velocity = Vector3.Lerp(car_Rigidbody.velocity, Vector3.zero, Time.deltaTime * 20f);

            if (car_Rigidbody.velocity.magnitude < 0.5f)
            {
                Steps(6);
                car_Rigidbody.velocity = Vector3.zero;
            }
        }



        // Keeps the car still while the step 6 coroutine gets the dealer out, cutting the speed by
        // up to 20 times deltaTime each frame.
        if (cur_step == 6)
        {
            car_Rigidbody.velocity = Vector3.MoveTowards(car_Rigidbody.velocity, Vector3.zero, Time.deltaTime * 20f);
        }




        // The dealer walks path_from_car1, then path_from_car2 if set, then ai_way_points[3]. A
        // sqrMagnitude of 1.2 means he is within about 1.1 units. Clearing path_from_car1 sends
        // the next frames into the else branch.
        if (cur_step == 7)
        {
            if (path_from_car1)
            {
                if ((scr_Simple_Movement_AI.transform.position - path_from_car1.position).sqrMagnitude <= 1.2f)
                {
                    if (path_from_car2)
                    {
                        scr_Simple_Movement_AI.target_move = path_from_car2;
                        scr_Simple_Movement_AI.isMove = true;
                        path_from_car1 = null;
                    }
                    else
                    {
                        scr_Simple_Movement_AI.target_move = ai_way_points[3];
                        scr_Simple_Movement_AI.isMove = true;
                        Steps(8);
                    }
                }
            }
            else
            {
                if (path_from_car2)
                {
                    if ((scr_Simple_Movement_AI.transform.position - path_from_car2.position).sqrMagnitude <= 1.2f)
                    {
                        scr_Simple_Movement_AI.target_move = ai_way_points[3];
                        scr_Simple_Movement_AI.isMove = true;
                        path_from_car2 = null;
                        Steps(8);
                    }
                }
            }
        }




        // warp_house.temp is checked for existence only, and is then used as the house instance in
        // step 9.
        if (cur_step == 8 && warp_house.temp)
        {
            Steps(9);
        }



        if (cur_step == 10 && !ray_trigger_lock.activeSelf)
        {
            Steps(11);
        }



        // Steps 11 and 12 each end when the dealer stops moving: 11 goes to 12 and 12 goes to 13.
        // Because step 11 sets isMove, it cannot skip ahead in the frame it starts.
        if ((cur_step == 11 || cur_step == 12) && !scr_Simple_Movement_AI.isMove)
        {
            Steps(cur_step == 11 ? 12 : 13);
        }




        if (cur_step == 13)
        {
            if (scr_IK_Manager.is_Pick_Up)
            {
                Steps(14);
            }
        }


        // While the player holds the item, the dealer pauses his patrol when the player is farther
        // than about 3.87 units (squared 15) and resumes it closer than about 3.16 (squared 10).
        // Between those distances nothing changes, so the patrol does not flicker at one
        // threshold.
        if (cur_step == 14)
        {
            if ((my_pl_pos.position - my_deal_pos.position).sqrMagnitude > 15)
            {
                if (scr_Simple_Movement_AI.isPatrol)
                {
                    scr_Simple_Movement_AI.isPatrol = false;
                    scr_Simple_Movement_AI.Move_transition(null);
                }
            }
            else
            {
                if ((my_pl_pos.position - my_deal_pos.position).sqrMagnitude < 10)
                {
                    if (!scr_Simple_Movement_AI.isPatrol)
                    {
                        scr_Simple_Movement_AI.isMove = true;
                        scr_Simple_Movement_AI.isPatrol = true;
                    }
                }
            }


            // Dropping the item moves to step 15, which shows a failure text. Picking it up again
            // returns to 14.
            if (!scr_IK_Manager.is_Pick_Up)
            {
                Steps(15);
            }
        }




        if (cur_step == 15)
        {
            if (scr_IK_Manager.is_Pick_Up)
            {
                Steps(14);
            }
        }




        if (cur_step == 16)
        {
            if (warp_house.Warp2.Warp2)
            {
                Steps(17);
            }
        }



        // After step 17 restarts the patrol, step 18 waits for isPatrol to turn false again.
        if (cur_step == 17 && !scr_Simple_Movement_AI.isPatrol)
        {
            Steps(18);
        }




        if (cur_step == 18 && car_stock.Count > 1)
        {
            Steps(19);
        }




        if (cur_step == 19 && !camera_manager.cameras[2].isCanLerp)
        {
            Steps(20);
        }




        // Both checks run inside this block even after the first one changes the step. If the
        // player picks up and the count reaches 6 in the same frame, step 21 is immediately
        // replaced by 22.
        if (cur_step == 20)
        {
            if (scr_IK_Manager.is_Pick_Up)
            {
                Steps(21);
            }


            if (car_stock.Count == 6)
            {
                Steps(22);
            }
        }



        if (cur_step == 21 && !scr_IK_Manager.is_Pick_Up)
        {
            Steps(20);
        }




        if (cur_step == 22 && scr_VehicleCamera.enabled)
        {
            Steps(23);
        }



        if (cur_step == 23 && !scr_VehicleCamera.enabled)
        {
            Steps(22);
        }




        // Same braking as step 5, but leads to the finale step 25.
        if (cur_step == 24)
        {
            car_Rigidbody.velocity = Vector3.Lerp(car_Rigidbody.velocity, Vector3.zero, Time.deltaTime * 20f);

            if (car_Rigidbody.velocity.magnitude < 0.5f)
            {
                Steps(25);
                car_Rigidbody.velocity = Vector3.zero;
            }
        }

    }







    /// <summary>
    /// Sets the step, then runs whichever blocks match it. Each block re-reads cur_step, so when a
    /// block makes a nested call (the isTest shortcuts in steps 0 and 2), the outer call afterwards
    /// also runs the later block for the new step once more.
    /// </summary>
    void Steps(int id_step)
    {
        cur_step = id_step;





        // Intro: the first mission camera takes over, and the player camera and controls are
        // disabled until step 1.
        if (cur_step == 0)
        {
            camera_manager.Start_Lerp_Camera(0);
            scr_PlayerCamera.enabled = false;
            scr_GameUI.isHide_Controls = true;
            message_manager.SendMessage_text(false, this, 0, true);

            message_manager.button_skip.SetActive(false);

            if (isTest)
            {
                camera_manager.Stop_Lerp_Camera(0);
                message_manager.Hide_Talking();
                Steps(1);
            }
        }



        // Detaches the dealer from his patrol, parents him to this object and places him at the
        // first waypoint, then gives control back to the player.
        if (cur_step == 1)
        {
            camera_manager.Stop_Lerp_Camera(0);
            scr_Simple_Movement_AI.isPatrol = false;
            scr_Simple_Movement_AI.Move_transition(null);
            scr_Simple_Movement_AI.transform.SetParent(transform);
            scr_Simple_Movement_AI.transform.position = ai_way_points[0].position;
            scr_Simple_Movement_AI.transform.rotation = ai_way_points[0].rotation;

            scr_PlayerCamera.enabled = true;
            scr_GameUI.isHide_Controls = false;

            message_manager.SendMessage_text(false, this, 0, false);
        }




        if (cur_step == 2)
        {
            message_manager.Hide_Message();
            scr_Simple_Movement_AI.Move_transition(ai_way_points[1]);
            camera_manager.Start_Lerp_Camera(1);

            if (isTest)
            {
                camera_manager.Stop_Lerp_Camera(1);
                Steps(3);
            }
        }



        // Red arrow points at the car while the guide arrow and the destination marker
        // ai_way_points[2] are hidden; step 4 swaps these.
        if (cur_step == 3)
        {
            red_arrow.gameObject.SetActive(true);
            red_arrow.Pos_target = car_Rigidbody.gameObject;

            camera_manager.Stop_Lerp_Camera(1);
            arrow_LookAt.gameObject.SetActive(false);
            ai_way_points[2].gameObject.SetActive(false);
            message_manager.cur_id_text = 1;
            message_manager.SendMessage_text(false, this, 0, false);
        }
        if (cur_step == 4)
        {
            red_arrow.gameObject.SetActive(false);
            arrow_LookAt.gameObject.SetActive(true);
            arrow_LookAt.Target = ai_way_points[2];
            ai_way_points[2].gameObject.SetActive(true);

            message_manager.cur_id_text = 2;
            message_manager.SendMessage_text(false, this, 0, false);


            if (isTest)
            {
                car_Rigidbody.position = ai_way_points[2].position;
            }
        }



        if (cur_step == 5)
        {
            red_arrow.gameObject.SetActive(false);
            arrow_LookAt.Target = null;
            arrow_LookAt.gameObject.SetActive(false);
            message_manager.Hide_Message();
        }




        // The destination marker leaves the radar, the player is put out of the car, and the
        // dealer's body is made non-kinematic with tighter stopping for the walk out. The timed
        // exit runs in paused_steps.
        if (cur_step == 6)
        {
            ai_way_points[2].GetComponent<Radar_target>().Add_Remove_Target(false);

            Camera.main.GetComponent<GameControl>().GetOutVehicle();
            StartCoroutine(paused_steps());


            scr_Simple_Movement_AI.GetComponent<Rigidbody>().isKinematic = false;
            scr_Simple_Movement_AI.stopping_distance = 0.1f;
            scr_Simple_Movement_AI.m_RotationSpeedMultipler = 8.5f;
        }




        if (cur_step == 8)
        {
            scr_Simple_Movement_AI.m_RotationSpeedMultipler = 8.5f;
            scr_Simple_Movement_AI.stopping_distance = 0.6f;
            scr_Simple_Movement_AI.isApply_look_stop = true;
            message_manager.SendMessage_text(false, this, 0, false);

            warp_house.gameObject.SetActive(true);
        }


        // Moves the house clamp collider onto the spawned house, puts the dealer at waypoint 4 and
        // walks him to 5. It also finds the door trigger that step 10 watches by child names.
        if (cur_step == 9)
        {
            home_clamp_collider.position = warp_house.temp.transform.position;
            home_clamp_collider.rotation = warp_house.temp.transform.rotation;

            scr_Simple_Movement_AI.transform.position = ai_way_points[4].position;
            scr_Simple_Movement_AI.transform.rotation = ai_way_points[4].rotation;

            scr_Simple_Movement_AI.m_RotationSpeedMultipler = 20f;
            scr_Simple_Movement_AI.target_move = ai_way_points[5];
            scr_Simple_Movement_AI.isMove = true;


            message_manager.SendMessage_text(false, this, 0, false);

            ray_trigger_lock = warp_house.temp.transform.Find("Wall_door_trigger_tuttorial").Find("Ray_trigger").gameObject;

            scr_Simple_Movement_AI.GetComponent<Rigidbody>().useGravity = true;
        }



        if (cur_step == 10)
        {
            scr_Simple_Movement_AI.GetComponent<Rigidbody>().isKinematic = true;
            message_manager.SendMessage_text(false, this, 0, false);
        }



        // Moves the player to waypoint 7 and the car to waypoint 12 while the dealer walks to
        // waypoint 6.
        if (cur_step == 11)
        {
            camera_manager.scr_PlayerCamera.target.position = ai_way_points[7].position;
            camera_manager.scr_PlayerCamera.target.rotation = ai_way_points[7].rotation;

            scr_Simple_Movement_AI.target_move = ai_way_points[6];
            scr_Simple_Movement_AI.isMove = true;
            scr_Simple_Movement_AI.m_MoveSpeedMultiplier = 1.1f;

            message_manager.SendMessage_text(false, this, 0, false);


            car_Rigidbody.position = ai_way_points[12].position;
            car_Rigidbody.rotation = ai_way_points[12].rotation;
        }



        if (cur_step == 12)
        {
            scr_Simple_Movement_AI.target_move = ai_way_points[8];
            scr_Simple_Movement_AI.isMove = true;
        }



        // The dealer turns to the player and takes the item. His patrol becomes the two points 10
        // and 9, starting at index 0.
        if (cur_step == 13)
        {
            scr_Simple_Movement_AI.target_look = scr_IK_Manager.transform;
            scr_Simple_Movement_AI.Move_transition(null);

            scr_IK_Manager_AI.Take_obj(steal_obj_dealer);


            scr_Simple_Movement_AI.GetComponent<Rigidbody>().isKinematic = false;
            scr_Simple_Movement_AI.patrol_point = new Transform[2];
            scr_Simple_Movement_AI.patrol_point[0] = ai_way_points[10];
            scr_Simple_Movement_AI.patrol_point[1] = ai_way_points[9];
            scr_Simple_Movement_AI.id_patrol = 0;

        }




        if (cur_step == 14)
        {
            scr_Simple_Movement_AI.isPatrol = true;
            message_manager.cur_id_text = 4;
            message_manager.SendMessage_text(false, this, 0, false);
            ai_way_points[11].gameObject.SetActive(true);
        }



        if (cur_step == 15)
        {
            scr_Simple_Movement_AI.Move_transition(null);
            message_manager.cur_id_text = 6;
            message_manager.SendMessage_text(false, this, 0, false);

            message_manager.SendMessage_text_fail();
        }



        if (cur_step == 16)
        {
            scr_Simple_Movement_AI.isPatrol = false;
            message_manager.cur_id_text = 0;
            message_manager.SendMessage_text(false, this, 0, false);
        }



        // Puts the dealer back at waypoint 3 and patrols him between 13 and 14, facing the player.
        // isPatrol_last_stop is set alongside isPatrol.
        if (cur_step == 17)
        {
            scr_Simple_Movement_AI.transform.position = ai_way_points[3].position;
            scr_Simple_Movement_AI.transform.rotation = ai_way_points[3].rotation;


            scr_Simple_Movement_AI.patrol_point[0] = ai_way_points[13];
            scr_Simple_Movement_AI.patrol_point[1] = ai_way_points[14];
            scr_Simple_Movement_AI.id_patrol = 0;

            scr_Simple_Movement_AI.isPatrol_last_stop = true;
            scr_Simple_Movement_AI.isPatrol = true;
            scr_Simple_Movement_AI.Move_transition(ai_way_points[13]);

            scr_Simple_Movement_AI.target_look = scr_IK_Manager.transform;
            scr_Simple_Movement_AI.stopping_distance = 0.35f;

            message_manager.Hide_Message();
        }




        // The dealer drops the item, which is added to the car stock and parented to this object;
        // the red arrow now points at the stock.
        if (cur_step == 18)
        {
            if (!red_arrow.gameObject.activeSelf)
            {
                red_arrow.gameObject.SetActive(true);
            }

            red_arrow.Pos_target = car_stock.gameObject;


            scr_IK_Manager_AI.Drop_obj(false);
            panel_palce_in_car.SetActive(true);

            car_stock.Add_Obj(steal_obj_dealer);

            steal_obj_dealer.transform.parent = transform;


            message_manager.cur_id_text = 7;
            message_manager.SendMessage_text(false, this, 0, false);
        }




        // Turns the player and the dealer to face each other, restarts the dealer patrol between
        // 13 and 15, and shows marker 17.
        if (cur_step == 19)
        {
            if (red_arrow.gameObject.activeSelf)
            {
                red_arrow.gameObject.SetActive(false);
            }

            message_manager.Hide_Message();

            message_manager.cur_id_text = 8;
            message_manager.SendMessage_text(false, this, 0, true);

            camera_manager.Start_Lerp_Camera(2);


            scr_IK_Manager.transform.position = ai_way_points[16].position;
            scr_IK_Manager.transform.rotation = ai_way_points[16].rotation;

            LookAt_Rotation.Rotation(scr_IK_Manager.transform, scr_Simple_Movement_AI.transform, 0);
            LookAt_Rotation.Rotation(scr_Simple_Movement_AI.transform, scr_IK_Manager.transform, 0);

            scr_Simple_Movement_AI.patrol_point[0] = ai_way_points[13];
            scr_Simple_Movement_AI.patrol_point[1] = ai_way_points[15];
            scr_Simple_Movement_AI.id_patrol = 0;

            scr_Simple_Movement_AI.isPatrol_last_stop = true;
            scr_Simple_Movement_AI.isPatrol = true;
            scr_Simple_Movement_AI.Move_transition(ai_way_points[13]);

            ai_way_points[17].gameObject.SetActive(true);
        }




        if (cur_step == 20)
        {
            camera_manager.Stop_Lerp_Camera(2);
            if (red_arrow.gameObject.activeSelf)
            {
                red_arrow.gameObject.SetActive(false);
            }



            message_manager.cur_id_text = 6;
            message_manager.SendMessage_text(false, this, 0, false);


            // Test mode sets the count to 6, so the step 20 check in Update moves straight to step
            // 22.
            if (isTest)
            {
                car_stock.Count = 6;
            }
        }




        if (cur_step == 21)
        {
            if (!red_arrow.gameObject.activeSelf)
            {
                red_arrow.gameObject.SetActive(true);
            }

            message_manager.cur_id_text = 7;
            message_manager.SendMessage_text(false, this, 0, false);
        }



        if (cur_step == 22)
        {
            if (!red_arrow.gameObject.activeSelf)
            {
                red_arrow.gameObject.SetActive(true);
            }
            red_arrow.Pos_target = car_Rigidbody.gameObject;


            warp_house.gameObject.SetActive(false);
            arrow_LookAt.gameObject.SetActive(false);


            message_manager.cur_id_text = 1;
            message_manager.SendMessage_text(false, this, 0, false);
        }


        if (cur_step == 23)
        {
            if (red_arrow.gameObject.activeSelf)
            {
                red_arrow.gameObject.SetActive(false);
            }
            ai_way_points[18].gameObject.SetActive(true);
            arrow_LookAt.gameObject.SetActive(true);
            arrow_LookAt.Target = ai_way_points[18];

            message_manager.cur_id_text = 12;
            message_manager.SendMessage_text(false, this, 0, false);
        }



        // Hides the cargo panel and guide, parks the car at waypoint 18, resets the dealer's
        // driving animation and places him at waypoint 19 with Car_sit_AI off. The timed ending
        // runs in paused_steps.
        if (cur_step == 25)
        {
            car_stock.text_count.transform.parent.gameObject.SetActive(false);
            ai_way_points[18].GetComponent<Radar_target>().Add_Remove_Target(false);
            arrow_LookAt.gameObject.SetActive(false);
            scr_UI_element.anim_image_warp.Play("Location_very_long_disable");

            StartCoroutine(paused_steps());


            car_Rigidbody.position = ai_way_points[18].position;
            car_Rigidbody.rotation = ai_way_points[18].rotation;

            scr_Simple_Movement_AI.anim.Play("Grounded");
            scr_Simple_Movement_AI.anim.SetBool("DriveCar", false);
            scr_Simple_Movement_AI.anim.SetFloat("CarStatus", 0);



            scr_Simple_Movement_AI.Move_transition(null);
            scr_Simple_Movement_AI.transform.parent = transform;
            scr_Simple_Movement_AI.transform.position = ai_way_points[19].position;
            scr_Simple_Movement_AI.transform.rotation = ai_way_points[19].rotation;
            scr_Simple_Movement_AI.GetComponent<Car_sit_AI>().enabled = false;

            message_manager.Hide_Message();
        }
    }








    /// <summary>
    /// Entry point for named events from other objects; each name either jumps to a step or, for
    /// "Dealer_sit_to_car", seats the dealer without changing the step.
    /// </summary>
    public void Take_message(string id_name)
    {
        if (id_name == "Dealer_out")
        {
            Steps(1);
        }


        // Hands the dealer to Car_sit_AI and seats him on the right of the car. Simple_Movement_AI
        // stays off until paused_steps turns it back on at step 6.
        if (id_name == "Dealer_sit_to_car")
        {
            scr_Simple_Movement_AI.GetComponent<Car_sit_AI>().enabled = true;
            scr_Simple_Movement_AI.GetComponent<Rigidbody>().isKinematic = true;
            scr_Simple_Movement_AI.SendMessage("Sit_transition_right", scr_UI_element.player_vehicles[1].GetComponent<CarComponents>());
            scr_Simple_Movement_AI.enabled = false;
        }



        if (id_name == "Com_at_house")
        {
            Steps(5);
        }



        if (id_name == "Dealer_at_door")
        {
            Steps(10);
        }



        if (id_name == "Dealer_exit")
        {
            Steps(16);
        }



        if (id_name == "Car_finish")
        {
            Steps(24);
        }
    }



    /// <summary>
    /// Called at the end of the step 25 sequence. It pays the reward, ends mission mode, empties
    /// the car stock, restores the door trigger and skip button, and destroys the house and this
    /// object.
    /// </summary>
    public void Finish()
    {
        scr_UI_element.SendMessage("Take_message_phone_work", "03045");



        scr_UI_element.Congratulation(3, money, 0);



        // Adds the reward to the stored total; PlayerPrefs.GetInt returns 0 when the key does not
        // exist yet.
        PlayerPrefs.SetInt("player_money", (PlayerPrefs.GetInt("player_money") + money));
        scr_UI_element.player.GetComponent<Player_body>().Load_Clothes();


        scr_IK_Manager.Active_Mission(false);
        scr_UI_element.isMission = false;
        scr_UI_element.Enable_Warps(true);
        car_stock.text_count.transform.parent.SetParent(transform);

        // The length is read once, so Remove_Obj is called exactly that many times.
        int obj_count = car_stock.collection[0].obj.Length;
        for (int i = 0; i < obj_count; i++)
        {
            car_stock.Remove_Obj();
        }


        car_Rigidbody.GetComponent<CarComponents>().handleTrigger_right.gameObject.SetActive(true);
        message_manager.button_skip.SetActive(true);

        // The house is destroyed before this object, since warp_house.temp is reached through this
        // object.
        Destroy(warp_house.temp);
        Destroy(gameObject);
    }








    /// <summary>
    /// Chooses its branch from cur_step when it starts. It is started right after Steps sets 6 or
    /// 25, so the matching branch runs.
    /// </summary>
    IEnumerator paused_steps()
    {
        if (cur_step == 6)
        {
            // Step 6 takes about 6 seconds in total: 2 s wait, path choice, 2 s, dealer exit
            // animation, 2 s, then walking starts and the step becomes 7.
            yield return new WaitForSeconds(2f);


            CarComponents car_comp = car_Rigidbody.GetComponent<CarComponents>();
            Vector3 pos0 = car_comp.path_points[0].position;
            Vector3 pos1 = car_comp.path_points[1].position;
            Vector3 pos2 = car_comp.path_points[3].position;
            Vector3 pos3 = car_comp.path_points[2].position;
            Vector3 point_in_pass_out_car = ai_way_points[3].position;


            // Picks the car side whose point 1 or 2 lies closer to ai_way_points[3]. Its partner
            // point (0 or 3) is added as a second stop only when the first point is farther from
            // the target. For example, squared distances pos1 9 and pos3 25 choose point 1, and
            // pos0 at 4 adds point 0.
            if ((pos1 - point_in_pass_out_car).sqrMagnitude < (pos3 - point_in_pass_out_car).sqrMagnitude)
            {
                path_from_car1 = car_comp.path_points[1];

                if ((pos1 - point_in_pass_out_car).sqrMagnitude > (pos0 - point_in_pass_out_car).sqrMagnitude)
                {
                    path_from_car2 = car_comp.path_points[0];
                }
            }
            else
            {
                path_from_car1 = car_comp.path_points[2];

                if ((pos3 - point_in_pass_out_car).sqrMagnitude > (pos2 - point_in_pass_out_car).sqrMagnitude)
                {
                    path_from_car2 = car_comp.path_points[3];
                }
            }


            yield return new WaitForSeconds(2f);
            scr_Simple_Movement_AI.anim.SetFloat("Forward", 0);
            scr_Simple_Movement_AI.SendMessage("Out_Transition");


            yield return new WaitForSeconds(2f);
            scr_Simple_Movement_AI.transform.SetParent(transform);
            scr_Simple_Movement_AI.enabled = true;



            scr_Simple_Movement_AI.target_move = path_from_car1;
            scr_Simple_Movement_AI.isMove = true;
            scr_Simple_Movement_AI.m_MoveSpeedMultiplier = 1.5f;
            Steps(7);
        }



        // The ending takes 22.5 seconds: 1 s, exit vehicle, 2 s, fourth camera and text 9, then
        // three message calls 6.5 s apart, each followed by a 6.5 s wait, before the camera stops
        // and Finish runs.
        if (cur_step == 25)
        {
            yield return new WaitForSeconds(1f);
            Camera.main.GetComponent<GameControl>().GetOutVehicle();


            yield return new WaitForSeconds(2f);
            camera_manager.Start_Lerp_Camera(3);


            message_manager.cur_id_text = 9;

            LookAt_Rotation.Rotation(scr_IK_Manager.transform, scr_Simple_Movement_AI.transform, 0);
            LookAt_Rotation.Rotation(scr_Simple_Movement_AI.transform, scr_IK_Manager.transform, 0);


            message_manager.SendMessage_text(false, this, 0, true);

            yield return new WaitForSeconds(6.5f);

            LookAt_Rotation.Rotation(scr_IK_Manager.transform, scr_Simple_Movement_AI.transform, 0);
            LookAt_Rotation.Rotation(scr_Simple_Movement_AI.transform, scr_IK_Manager.transform, 0);

            message_manager.SendMessage_text(false, this, 0, true);

            yield return new WaitForSeconds(6.5f);

            message_manager.SendMessage_text(false, this, 0, true);
            yield return new WaitForSeconds(6.5f);

            camera_manager.Stop_Lerp_Camera(3);
            Finish();
        }
    }
}
