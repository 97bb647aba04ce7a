/*
 * Runs the dealer point from which the stealing mission starts, including its tutorial flow. Start
 * wires the camera and message managers, moves panel_UI onto the game canvas and reads Thieflvl
 * into lvl, which decides the branch taken by Take_message, Update and Finish. A "Start_mission"
 * message checks energy, hunger and, at level 0, work demands. Start_mission then runs the
 * tutorial briefing, spawns a mission prefab at night, or shows a message that is hidden after
 * eight seconds. Update shows pointer_mission again once no mission or message is active and the
 * player has moved away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Load_Steal_mission : MonoBehaviour
{
    public string name_mission_prefab;
    public Transform panel_UI;
    public Animator dealer;
    public Button _button_action_stealing;
    public Text _text_message,text_amount,text_money;
    public Animator anim_add_money;
    public Image _noise_line;
    public Tuttorial_signalling_code scr_Tuttorial_signalling_code;
    public Mission_Cameras camera_manager;
    public Mission_Message message_manager;
    public Warp_Room scr_Warp_Room;
    public GameObject pointer_mission;
    public GameObject head_ray_trigger_door, tutorial_dor,tuttorial_signalling;
    public bool isMission_tutorial;
    GameObject temp_mission;
    Coroutine coroutine_disable_message;
    [HideInInspector]
    public GameObject player;
    UI_element scr_UI_element;
    Transform vehicle_pos;
    int lvl;

    [Header("---ONLY FOR TEST---")]
    public bool isTest;

    void Start()
    {
        // camera_manager receives the message manager and this loader here, and Update calls
        // Comparison on it every frame afterwards.
        camera_manager.Initialization(message_manager, this);
        // player comes from Warp_Room and is used by the dealer head target below and by the later
        // methods.
        player = scr_Warp_Room.player;
        dealer.SendMessage("Take_head_target", player.GetComponent<Player_body>().pos_Head);
        // Moves panel_UI under the canvas parent of the money text; OnDestroy destroys it if no
        // spawned mission exists.
        Transform_UI(true);
        scr_UI_element = Camera.main.GetComponent<UI_element>();
		lvl = PlayerPrefs.GetInt("Thieflvl");

		// At Thieflvl 0 or 1 the parent of tuttorial_signalling is hidden; level 2 keeps it for
		// the signalling tutorial.
		if (lvl == 0 | lvl == 1) {
			tuttorial_signalling.transform.parent.gameObject.SetActive (false);
		}
    }

    void Update()
    {
        camera_manager.Comparison();

        if (isMission_tutorial)
        {
			// The level 0 tutorial ends when tutorial_dor is deactivated, and Finish clears
			// isMission_tutorial so this runs once.
			if (lvl == 0 && !tutorial_dor.activeSelf) {
				Finish ();            
			}

			// At level 2 the tutorial flag is cleared once scr_Tuttorial_signalling_code has been
			// disabled.
			if (lvl == 2 && !scr_Tuttorial_signalling_code.enabled) {
				isMission_tutorial = false;
			}

        }

        if (!isMission_tutorial && !temp_mission && !pointer_mission.activeSelf && coroutine_disable_message == null)
        {
            // sqrMagnitude > 4 means the two are more than 2 units apart without taking a square
            // root; a 3-unit gap gives 9 and shows the pointer.
            if ((pointer_mission.transform.position - player.transform.position).sqrMagnitude > 4)
            {
                pointer_mission.gameObject.SetActive(true);
            }
        }

    }

    void OnDestroy()
    {
        // Unity's object test treats a destroyed mission as false, so the panel is removed from
        // the canvas whenever no spawned mission remains.
        if (!temp_mission && panel_UI)
        {
            Destroy(panel_UI.gameObject);
        }

        // A non-null coroutine_disable_message means a message is still showing, so it is hidden
        // here before its timer can run.
        if (coroutine_disable_message != null && scr_UI_element.text_message.transform.parent)
        {
            scr_UI_element.text_message.transform.parent.GetComponent<Animator>().Play("Message_Disable");
        }

        if (isMission_tutorial)
        {
            if (message_manager.anim_message)
            {
                message_manager.Hide_Message_fail();
            }
            if (scr_Tuttorial_signalling_code && scr_Tuttorial_signalling_code.message_manager.anim_message)
            {
                scr_Tuttorial_signalling_code.message_manager.Hide_Message_fail();
            }
        }
    }

    IEnumerator briefing()
    {
        // Camera lerp runs during the briefing, SendMessage_text is called four times 6 seconds
        // apart, and after 7 more seconds the lerp stops.
        camera_manager.cameras[0].isCanLerp = true;
        yield return new WaitForSeconds(0.5f);

        message_manager.cur_id_text = 0;
        message_manager.SendMessage_text(false, this, 0, true);
        // The skip button stays hidden for the whole 25.5 seconds of the briefing (0.5 + 6 + 6 + 6
        // + 7).
        message_manager.button_skip.SetActive(false);
        yield return new WaitForSeconds(6);
        message_manager.SendMessage_text(false, this, 0, true);
        yield return new WaitForSeconds(6);
        message_manager.SendMessage_text(false, this, 0, true);
        yield return new WaitForSeconds(6);
        message_manager.SendMessage_text(false, this, 0, true);
        yield return new WaitForSeconds(7);
        camera_manager.Stop_Lerp_Camera(0);
        message_manager.button_skip.SetActive(true);
    }

    IEnumerator disable_message()
    {
        yield return new WaitForSeconds(8);
        scr_UI_element.text_message.transform.parent.GetComponent<Animator>().Play("Message_Disable");
        coroutine_disable_message = null;
    }

    /// <summary>
    /// Outside level 2 the door ray trigger and head tracking are turned off, a congratulation and
    /// phone message "03015" are sent, and the pointer is shown again; at level 2 only the message
    /// is hidden. Active_Mission false is sent to the player in every case.
    /// </summary>
    public void Finish() //завершения миссии для обучения
    {
        if (isMission_tutorial)
        {
			if (lvl != 2) {
				head_ray_trigger_door.SetActive (false);
				player.GetComponent<Head_track> ().isLook_to_target = false;
				isMission_tutorial = false;
				camera_manager.scr_UI_element.Congratulation (2, 0, 3);
				Camera.main.SendMessage ("Take_message_phone_work", "03015");
				pointer_mission.SetActive (true);
				message_manager.Hide_Message ();
			} else {
				isMission_tutorial = false;
				message_manager.Hide_Message ();
			}


        }
        player.SendMessage("Active_Mission", false);
    }

    void Start_mission()
    {
        // The tutorial runs only when Thiefexp is exactly 0 and lvl is 0; the dealer and player
        // are turned to face each other first.
        if (PlayerPrefs.GetFloat("Thiefexp") == 0 & lvl == 0)
        {
            LookAt_Rotation.Rotation(dealer.transform, player.transform, 0);
            LookAt_Rotation.Rotation(player.transform, dealer.transform, 0);
            head_ray_trigger_door.SetActive(true);
            isMission_tutorial = true;
            if (!isTest)
            {
                // With isTest set the timed briefing is skipped and text 4 is shown at once.
                StartCoroutine(briefing());
            }
            else
            {
                message_manager.cur_id_text = 4;
                message_manager.SendMessage_text(false, this);
            }
        }//---TUTTORIAL---     
        else if (UI_element.time_world_h >= 23 | UI_element.time_world_h <= 6)
        {
            player.GetComponent<Player_body>().Clothe_caps(1, 5);

            // Below 40 Thiefexp at level 0 the tutorial steal prefab is spawned, and unlike the
            // regular prefab it is neither stored in mission_obj nor sent Start_mission.
            if (PlayerPrefs.GetFloat("Thiefexp") < 40 & lvl == 0)
            {
                temp_mission = Instantiate(Resources.Load("Prefabs/Missions/Tuttorial_steal"), Vector3.zero, Quaternion.identity) as GameObject;
            }
            else
            {
                temp_mission = Instantiate(Resources.Load("Prefabs/Missions/" + name_mission_prefab), Vector3.zero, Quaternion.identity) as GameObject;
                scr_UI_element.mission_obj = temp_mission;
                temp_mission.SendMessage("Start_mission");
            }

            scr_UI_element.isMission = true;
            scr_UI_element.Enable_Warps(false);
            player.SendMessage("Active_Mission", true);

            // Both branches then pass this loader to the mission and place player vehicle 1 at the
            // Vehicle_pos child of Point2.
            temp_mission.SendMessage("Take_Loader", this);
            vehicle_pos = scr_Warp_Room.Point2.transform.Find("Vehicle_pos");
            scr_UI_element.player_vehicles[1].SetActive(true);
            scr_UI_element.player_vehicles[1].transform.position = vehicle_pos.position;
            scr_UI_element.player_vehicles[1].transform.rotation = vehicle_pos.rotation;
        }
        else
        {
            // Text 5 is shown outside mission hours, and any pending hide timer is replaced so
            // only one runs.
            message_manager.cur_id_text = 5;
            message_manager.SendMessage_text(false, this);

            if (coroutine_disable_message != null)
            {
                StopCoroutine(coroutine_disable_message);
            }
            coroutine_disable_message = StartCoroutine(disable_message());
        }
    }

    public void Take_message(string id_name)
    {
        if (id_name == "Start_mission")
        {
            var temp_Objectives_manager = Camera.main.GetComponent<GameUI>().scr_Objectives_manager;
			if (lvl == 0)
			{
				// At level 0 a true result from Check_work_demands(3) blocks the start and shows
				// text -1.
				if (!scr_UI_element.GetComponent<GameUI>().Check_work_demands(3))
				{
					if (temp_Objectives_manager.Remove_energy(0) & temp_Objectives_manager.Remove_hungry(0))
					{
						Start_mission();
					}
				}
				else
				{
					message_manager.cur_id_text = -1;
					message_manager.SendMessage_text(false, this);

					if (coroutine_disable_message != null)
					{
						StopCoroutine(coroutine_disable_message);
					}
					coroutine_disable_message = StartCoroutine(disable_message());
				}
			}
			else if(lvl == 2)
			{
				if (temp_Objectives_manager.Remove_energy(0) & temp_Objectives_manager.Remove_hungry(0))
				{
                    // At level 2, a tut_steal value below 6 enables the signalling tutorial
                    // instead of the mission, and Update then waits for it to be disabled.
                    if (PlayerPrefs.GetInt("tut_steal") < 6)
                    {
                        isMission_tutorial = true;
                        scr_Tuttorial_signalling_code.enabled = true;
                    }
                    else
                    {
                        Start_mission();
                    }				
				}
			}
			else
			{
				// Any other level, including 1, needs only the energy and hunger check.
				if (temp_Objectives_manager.Remove_energy(0) & temp_Objectives_manager.Remove_hungry(0))
				{
					Start_mission();
				}
			}
        }
    }

    void Transform_UI(bool isTransform_To_Canvas)
    {
        if (isTransform_To_Canvas)
        {
            // Parenting to the money text's parent puts the panel on the game canvas, and sibling
            // index 0 draws it behind the other children.
            panel_UI.SetParent(camera_manager.scr_UI_element.text_player_money.transform.parent);
            panel_UI.SetSiblingIndex(0);
            // Scale, position and anchored position are reset after reparenting so the panel sits
            // at the canvas anchor.
            panel_UI.localScale = new Vector3(1, 1, 1);
            panel_UI.position = Vector3.zero;
            panel_UI.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            panel_UI.gameObject.SetActive(true);
        }
        else
        {
            // The reverse path hides the panel and returns it under this object.
            panel_UI.gameObject.SetActive(false);
            panel_UI.SetParent(transform);
        }
    }

}
