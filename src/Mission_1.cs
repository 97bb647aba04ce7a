using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Step machine for the first story mission. Update polls a condition for the current step and
/// calls Steps, which runs that step's actions once; briefing runs the timed dialogue for steps -1,
/// 2, 4 and 6. Order is 0, -1, 1, 2, 3, 4, 5, 6, then Finish.
/// </summary>
public class Mission_1 : MonoBehaviour
{
    /// <summary>
    /// Starts at 0 and Start calls Steps(0). -1 is a real step (waiting for the SMS), so it cannot
    /// be used to mean "not started".
    /// </summary>
    private int cur_step; // Current step mission
    private VehicleCamera scr_VehicleCamera; // VehicleCamera script
    public Simple_Movement_AI friend; // Simple_Movement_AI script
    public Transform[] positions; // Target points for AI
    public GameObject[] pointers; // Objectives arrow

    private RCCCarControllerV2 scr_taxi; // Taxi script
    public Transform taxi_point; // Taxi spawn point

    public Mission_Cameras camera_manager; // Cameras manager
    public Mission_Message message_manager; // Message manager

    public Transform pizzeria_source; // Spawn source for Pizzeria
    /// <summary>
    /// Taken from the Pool in Start and kept inactive until step 6 places it at the pizzeria's
    /// pizza_point.
    /// </summary>
    GameObject temp_pizza; // Copy of Pizza (n)
    Pizzeria scr_Pizzeria; // Pizzeria script

    Coroutine coroutine_briefing; // Temp coroutine briefing
    /// <summary>
    /// Only used by the step 4 dialogue. It counts phases 0 to 3 and is set back to 0 when step 5
    /// starts.
    /// </summary>
    int id_briefing; // Dialog counter

    void Start()
    {
        // Mission manager initialization
        camera_manager.Initialization(null, this);
        // VehicleCamera get component
        scr_VehicleCamera = Camera.main.GetComponent<VehicleCamera>();

        // Disable all house buttons
        camera_manager.scr_UI_element.Enable_Warps(false);

        // Load player at his room
        if (Time.time < 2)
        {
            // Only done within the first two seconds of play time. A mission loaded later leaves
            // the player where they already are.
            camera_manager.player.transform.position = camera_manager.scr_UI_element.warps[3].transform.position;
            camera_manager.player.transform.rotation = camera_manager.scr_UI_element.warps[3].transform.rotation;
        }

        // Copy Pizza (n) and disable it
        temp_pizza = Camera.main.GetComponent<Pool>().Instantiate_obj("Pizza");
        // Hidden right after it is taken so it does not show at the pool's location before step 6.
        temp_pizza.SetActive(false);

        // Set world time
        UI_element.time_world_h = 16;
        // With 16 and 59 the world clock reads 16:59 when the mission begins.
        UI_element.time_world_m = 59;

        // Spawn Taxi
        scr_taxi = (Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/car_5"), taxi_point.position, taxi_point.rotation) as GameObject).GetComponent<RCCCarControllerV2>();
        // Enable AI for Taxi
        scr_taxi.isAI_control = true;
        // Disable AI (Only move forward)
        scr_taxi.GetComponent<CarComponents>().isTaxi = true;
        // Enable infinity fuel for Efficiency
        scr_taxi.GetComponent<CarComponents>().fuel_data.isInfinityFuel = true;
        
        // UI Minimap for Taxi
        Radar_target taxi_radar
            = scr_taxi.GetComponent<Radar_target>();
        // Hide UI
        taxi_radar.Add_Remove_Target(false);
        // Disable UI (optimization)
        taxi_radar.enabled = false;

        // DeActive Luda (SMS idex:0)
        App_SMS.Deactive_SMS(0);

        // Go to step:0
        Steps(0);
    }

    /// <summary>
    /// Each check matches one value of cur_step. Steps changes cur_step right away, so at most one
    /// move happens per check. Any step that no check matches (2, 4, 6) moves forward only through
    /// briefing or Take_Message.
    /// </summary>
    void Update()
    {
        // Compare cameras
        camera_manager.Comparison();

        // If Wait SMS and message has been seen
        if (cur_step == -1 && App_SMS.Check_sms_status(0) == 2)
        {
            // Go to step:1
            Steps(1);
        }

        // If Wait warp and room been setted
        if (cur_step == 0 && !camera_manager.scr_UI_element.temp_room)
        {
            // Go to step:-1
            Steps(-1);
        }

        // If Wait look forward and VehicleCamera is Enabled
        if (cur_step == 1 && scr_VehicleCamera.enabled)
        {
            // Go to step:2
            Steps(2);
        }

        // If Wait get out Taxi and PlayerCamera is Enabled
        if (cur_step == 3 && camera_manager.scr_PlayerCamera.enabled)
        {
            // Go to step:4
            Steps(4);
        }

        // If Wait warp and room been setted
        if (cur_step == 5 && camera_manager.scr_UI_element.temp_room)
        {
            // Go to step:6
            Steps(6);
        }
    }

    /// <summary>
    /// Sets cur_step first, then runs only the block for that value. Calling it again with the same
    /// id repeats that block's side effects, such as starting another briefing coroutine.
    /// </summary>
    void Steps(int id_step)
    {
        // Set step
        cur_step = id_step;

        // step:-1
        if (cur_step == -1)
        {
            // Hide controls
            camera_manager.scr_GameUI.isHide_Controls = true;

            // Briefing
            coroutine_briefing = StartCoroutine(briefing());
        }

        // step:1
        if (cur_step == 1)
        {
            // Look camera forward
            camera_manager.scr_PlayerCamera.Look_camera_forward();
            // Send message
            message_manager.SendMessage_text(false, this, 0, false);
            // View pointer
            pointers[0].SetActive(true);
            // Show controls
            camera_manager.scr_GameUI.isHide_Controls = false;
        }

        // step:2
        if (cur_step == 2)
        {
            // Hide pointers
            pointers[0].SetActive(false);
            // Start Taxi engine
            scr_taxi.KillOrStartEngine();
            // Briefing
            coroutine_briefing = StartCoroutine(briefing());
            // Hide message
            message_manager.Hide_Message();
        }

        // step:3
        if (cur_step == 3)
        {
            // Fix velocity of Taxi
            scr_taxi.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // Zeroing the velocity and making the body kinematic stops physics from moving the
            // taxi while it is teleported to positions[0]. Step 4 sets isKinematic back to false
            // so the taxi can drive away.
            scr_taxi.GetComponent<Rigidbody>().isKinematic = true;
            // Set to position road
            scr_taxi.transform.position = positions[0].position;
            // positions[0] is where the taxi stops on the road. Later the friend is also sent
            // there at the end of the step 6 dialogue.
            scr_taxi.transform.rotation = positions[0].rotation;

            // To get out, in Taxi
            Camera.main.GetComponent<GameControl>().GetOutVehicle();
            // Shows the player's first vehicle here, but its get-in trigger is turned off in the
            // next line. Finish turns it back on, so the bike cannot be used during the mission.
            camera_manager.scr_UI_element.player_vehicles[0].SetActive(true);
            // Disable UI
            camera_manager.scr_UI_element.player_vehicles[0].GetComponent<BikeComponents>().get_in_trigger.gameObject.SetActive(false);
            // The taxi's own get-in trigger stays off for the rest of the mission.
            scr_taxi.GetComponent<CarComponents>().getIn_trigger.gameObject.SetActive(false);
        }

        // step:4
        if (cur_step == 4)
        {
            // Show joystick UI
            camera_manager.scr_GameUI.panels.playerControl.transform.Find("Joystick (Movement)").gameObject.SetActive(true);
            // Camera to friend, from taxi
            camera_manager.Start_Lerp_Camera(0);
            // Brifing
            coroutine_briefing = StartCoroutine(briefing());
            // Start talking
            friend.anim.SetBool("IsTalking", true);
            // Start PreSet Path
            scr_taxi.isAI_forward = true;
            // Start moving
            scr_taxi.GetComponent<Rigidbody>().isKinematic = false;
        }

        // step:5
        if (cur_step == 5)
        {
            // Show controls
            camera_manager.scr_GameUI.isHide_Controls = false;
            // Tell about move at AI
            friend.isMove = true;
            // End lerping camera and return to basic camera
            camera_manager.Stop_Lerp_Camera(0);
            // Enable controls
            camera_manager.Enable_Control(true);
            // Stop talking
            friend.anim.SetBool("IsTalking", false);
            // Show Bar(+) and Radar button
            camera_manager.scr_UI_element.warps[0].gameObject.SetActive(true);
            // Only the first warp and its radar icon are shown. All other warps stay off from
            // Start until Finish calls Enable_Warps(true).
            camera_manager.scr_UI_element.warps[0].radar_source.radar_icon.gameObject.SetActive(true);
            // Look foward
            camera_manager.scr_PlayerCamera.Look_camera_forward();
            // Send message
            message_manager.SendMessage_text(false, this, 0, false);
        }

        // step:6
        if (cur_step == 6)
        {
            // Hide skip button of dialog
            message_manager.text_skip.transform.parent.gameObject.SetActive(false);
            // Invite Pizzeria initialization
            scr_Pizzeria = camera_manager.scr_UI_element.temp_room.GetComponent<Pizzeria>();
            // Invite Pizzeria at player
            pizzeria_source.position = camera_manager.scr_UI_element.temp_room.transform.position;
            // The pizzeria source is moved onto the room the player warped into, and step 6 reads
            // its pizza_point right after. So temp_room must not be null here; Update only enters
            // step 6 when it is set.
            pizzeria_source.rotation = camera_manager.scr_UI_element.temp_room.transform.rotation;
            // Copy Pizza (n) at pizza_point
            temp_pizza.transform.position = scr_Pizzeria.pizza_point.position;
            // Uses scr_Pizzeria, which was fetched two lines above, so these lines must come after
            // that call.
            temp_pizza.transform.rotation = scr_Pizzeria.pizza_point.rotation;
            // Enable copy Pizza (n)
            temp_pizza.gameObject.SetActive(true);
            // Set pizzeria point at target
            friend.target_move = positions[1];
            // Set AI at station
            friend.transform.position = positions[1].position;
            // The friend is placed at positions[1] and also given it as target. Then take_pizza
            // sends them back to positions[1] after they pick up the pizza.
            friend.transform.rotation = positions[1].rotation;
            // Start lerping first camera
            camera_manager.Start_Lerp_Camera(1);
            // Briefing
            coroutine_briefing = StartCoroutine(briefing());
            // Hide message
            message_manager.Hide_Message();
        }
    }
    // Take message from mission triggers
    public void Take_Message(string id_name)
    {
        // if id_name == "take_pizza"
        if (id_name == "take_pizza")
        {
            // Take in Pizza (n) at location
            StartCoroutine(take_pizza());
        }
        // if id_name == "sit_taxi"
        if (id_name == "sit_taxi")
        {
            // Hide Joystick
            camera_manager.scr_GameUI.panels.playerControl.transform.Find("Joystick (Movement)").gameObject.SetActive(false);
        }
    }

    // Mission Finish
    public void Finish()
    {
        // Enable get in bike
        camera_manager.scr_UI_element.player_vehicles[0].GetComponent<BikeComponents>().get_in_trigger.gameObject.SetActive(true);

        // Enable invite Pizzeria at player
        scr_Pizzeria.pointers[1].gameObject.SetActive(true);
        // Show skip button of dialog
        message_manager.text_skip.transform.parent.gameObject.SetActive(true);

        // Show congratulation
        camera_manager.scr_UI_element.Congratulation(2, 0, 0);

        // Save status mission
        PlayerPrefs.SetInt("Story_mission", PlayerPrefs.GetInt("Story_mission") + 1);

        // Load new mission
        camera_manager.scr_UI_element.SendMessage("Load_Mission");

        // Enable all exit buttons
        camera_manager.scr_UI_element.Enable_Warps(true);

        // Return Taxi in father object
        scr_taxi.transform.SetParent(transform);

        // Destroy mission object
        Destroy(gameObject);
    }

    // Skip briefing
    public void Skip_talk()
    {
        // At the first step
        if (cur_step == -1)
        {
            // Stop briefing
            StopCoroutine(coroutine_briefing);

            // Hide briefing
            message_manager.Hide_Talking();

            // Go to step:1
            Steps(1);
        }

        // At the meeting at the pizzeria
        if (cur_step == 4)
        {
            // Stop briefing
            StopCoroutine(coroutine_briefing);

            // Next phase briefing
            id_briefing++;

            // Start briefing (next phase briefing)
            coroutine_briefing = StartCoroutine(briefing());
        }
    }

    /// <summary>
    /// Started by the "take_pizza" trigger. It expects step 6 to have run already, because
    /// scr_Pizzeria and temp_pizza are set there.
    /// </summary>
    IEnumerator take_pizza()
    {
        // Disable warp
        scr_Pizzeria.pointers[1].gameObject.SetActive(false);

        // Pause
        yield return new WaitForSeconds(1.3f);

        // Transfering Pizza (n) to AI
        friend.SendMessage("Take_obj", temp_pizza);
        // AI: Wait (Target: Taxi)
        friend.target_move = positions[1].transform;
        // AI: Start action
        friend.isMove = true;
    }


    /// <summary>
    /// Each call reads cur_step only when it starts. Steps 2 and 4 start a new copy of this
    /// coroutine to move on. In step 4, each phase starts the next one after 6 s, and Skip_talk can
    /// stop the current phase and start the next one early. Phase 3 calls Steps(5).
    /// </summary>
    IEnumerator briefing()
    {
        // 1 Step
        if (cur_step == -1)
        {
            // The SMS is sent one second after step -1. Update then waits for its status to become
            // 2 before moving to step 1.
            yield return new WaitForSeconds(1f);
            // Activate Luda(SMS index:0)
            App_SMS.Active_SMS(0);
        }
        // 2 Step
        if (cur_step == 2)
        {
            // Pause
            yield return new WaitForSeconds(0.4f);
            // Pre-set path at Taxi
            scr_taxi.isAI_forward = true;
            // Pause
            yield return new WaitForSeconds(2.6f);
            // Show text screen Temp room
            camera_manager.scr_UI_element.anim_image_warp.Play("Location_very_long");
            // In total the taxi drives for about 0.4 + 2.6 + 1 = 4 s with isAI_forward set before
            // step 3 moves it to the stop point.
            yield return new WaitForSeconds(1f);
            // Stop Taxi
            scr_taxi.isAI_forward = false;
            // Go to Step:3
            Steps(3);
        }
        // 4 Step
        if (cur_step == 4)
        {
            // Phase 1
            if (id_briefing == 0)
            {
                // Play Phase 1
                message_manager.SendMessage_text(false, this, 0, true);
                // Pause
                yield return new WaitForSeconds(6f);
                // Next phase briefing
                id_briefing++;
                // Start briefing (next phase briefing)
                coroutine_briefing = StartCoroutine(briefing());
            }
            // Phase 2
            else if (id_briefing == 1)
            {
                // Diable Taxi
                scr_taxi.gameObject.SetActive(false);
                // Play Phase 2
                message_manager.SendMessage_text(false, this, 0, true);
                // Pause
                yield return new WaitForSeconds(6f);
                // Next phase briefing
                id_briefing++;
                // Start briefing (next phase briefing)
                coroutine_briefing = StartCoroutine(briefing());
            }
            // Phase 3
            else if (id_briefing == 2)
            {
                // Play Phase 3
                message_manager.SendMessage_text(false, this, 0, true);
                // Pause
                yield return new WaitForSeconds(6f);
                // Next phase briefing
                id_briefing++;
                // Start briefing (next phase briefing)
                coroutine_briefing = StartCoroutine(briefing());
            }
            // Go to Step:5
            else if (id_briefing == 3)
            {
                // Go to step:5
                Steps(5);
                // Stop briefing (next phase briefing)
                id_briefing = 0;

                // Hide brifing
                message_manager.Hide_Talking();
            }
        }
        // 6 Step
        if (cur_step == 6)
        {
            // Play Phase 1
            message_manager.SendMessage_text(false, this, 0, true);
            // Pause
            yield return new WaitForSeconds(4f);
            // AI: Target move - Back to taxi
            friend.target_move = positions[2].transform;
            // The friend's target moves from positions[1] to positions[2], but near the end the
            // friend is teleported to positions[0] anyway.
            friend.isMove = true;

            // Pause
            yield return new WaitForSeconds(2f);

            // Play Phase 2
            message_manager.SendMessage_text(false, this, 0, true);

            // Pause
            yield return new WaitForSeconds(5f);

            // Camera view at taxi
            camera_manager.Stop_Lerp_Camera(1);
            // Camera 1 must be stopped before camera 2 starts, so that only one lerp runs at a
            // time.
            camera_manager.Start_Lerp_Camera(2);

            // This one-second pause lets the camera turn toward the taxi before Phase 3 starts.
            yield return new WaitForSeconds(1f);

            // Play Phase 3
            message_manager.SendMessage_text(false, this, 0, true);


            // Pause
            yield return new WaitForSeconds(6f);

            // Play Phase 4
            message_manager.SendMessage_text(false, this, 0, true);


            // Pause
            yield return new WaitForSeconds(6f);

            // Play Phase 5
            message_manager.SendMessage_text(false, this, 0, true);

            // Pause
            yield return new WaitForSeconds(6f);

            // Stop looking at taxi for free look
            camera_manager.Stop_Lerp_Camera(2);
            // Show text screen Location
            camera_manager.scr_UI_element.anim_image_warp.Play("Location_very_long");

            // Hide brifing
            message_manager.Hide_Talking();

            // AI: Drop pizza box to menu board and sit at taxi
            yield return new WaitForSeconds(0.15f);
            // The drop comes 0.15 s after the location animation starts. The teleport to
            // positions[0] then places the friend at the taxi stop.
            friend.SendMessage("Drop_obj", false);
            friend.transform.position = positions[0].position;

            // Finish destroys this object, so nothing after Finish in this coroutine would run.
            yield return new WaitForSeconds(0.9f);

            // Enable controls
            camera_manager.Enable_Control(true);
            // Finish mission
            Finish();
        }
    }
}
