/*
 * Runs one pizza-delivery mission as a numbered step machine. Start wires up scene objects reached
 * through the main camera, starts a countdown and enters step 0, which spawns the pizza and a
 * client at a random drop-off. Update polls the player's pick-up state, whether the player is
 * parented to a vehicle, and the scooter_stop flag, and calls Steps to move between steps 1 to 7.
 * Take_Messages receives arrival messages that either set the brake flag or trigger the hand-over
 * in step 8. cur_step, temp_pizza, arrow_one and id_taker are shared by all of these, and either
 * End_delivery (paying the reward) or Fail_delivery (started when the timer runs out) ends the
 * mission by destroying this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pizza : MonoBehaviour
{
    /// <summary>
    /// One drop-off: the parking marker shown once the pizza is on the scooter, the hand-over
    /// marker shown after the pizza is taken off it, and the spot where the client is placed.
    /// </summary>
    [System.Serializable]
    public class Pizza_point
    {
        public GameObject point_scooter;
        public GameObject point_deal;
        public Transform human_pos;
    }

    public Text text_time;
    public Image image_progres;

    [HideInInspector]
    public GameObject player;
    [HideInInspector]
    public Obj_stock scooter_stock;
    /// <summary>
    /// Spawn spot of the pizza; Start overwrites any Inspector value with the Pizzeria's
    /// pizza_point.
    /// </summary>
    public Transform pizza_point;
    [HideInInspector]
    public GameObject warp_pizzeria_out;
    private Rigidbody rb_scooter;
    public Pizza_point[] pizza_points;
    private GameControl scr_GameControl;
    private Pool pool;
    private IK_Manager scr_IK_Manager;
    private UI_element scr_UI_element;
    private GameUI scr_GameUI;
    /// <summary>
    /// Base reward; End_delivery adds a level bonus and half the remaining time to it.
    /// </summary>
    private int add_money = 40;
    /// <summary>
    /// id_taker indexes pizza_points for the current drop-off and is chosen by Change_Taker;
    /// cur_step is the step last passed to Steps and is what Update branches on.
    /// </summary>
    private int id_taker, cur_step;
    private float timer;
    /// <summary>
    /// scooter_stop is raised by Take_Messages or Fail_delivery and makes Update brake the scooter
    /// while in step 4. isExit_when_stop decides whether that stop also ejects the player and
    /// advances, and only Fail_delivery clears it. isSitdowned_vehicle stays true after the first
    /// ride, so later returns to step 3 send the fail message.
    /// </summary>
    private bool scooter_stop, isExit_when_stop=true, isTutorial, isSitdowned_vehicle;
    [HideInInspector]
    public GameObject temp_pizza;
    /// <summary>
    /// Pooled pointer arrow created on the first entry to step 1 and retargeted by later steps;
    /// Height_offset 1 is used for the pizza, 2 for the scooter's stock and 3 for the vehicle.
    /// </summary>
    private Look_at arrow_one;
    private Animator client;
    /// <summary>
    /// Where Fail_delivery puts the scooter if the VehicleCamera is enabled when time runs out.
    /// </summary>
    public Transform fail_point;

    [SerializeField]
    private Timer_manager timer_manager;
    public Mission_Message message_manager;

    /// <summary>
    /// Every lookup goes through Camera.main, so GameControl, Pool, UI_element and GameUI must sit
    /// on the main camera before this runs. The progress panel (the grandparent of image_progres)
    /// is moved into the HUD beside the money text at a fixed anchored position; both ending
    /// coroutines move it back under this object so it is destroyed along with it.
    /// </summary>
    void Start()
    {
        scr_GameControl = Camera.main.GetComponent<GameControl>();
        pool = Camera.main.GetComponent<Pool>();
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        scr_GameUI = Camera.main.GetComponent<GameUI>();
        pizza_point = scr_UI_element.temp_room.GetComponent<Pizzeria>().pizza_point;
        warp_pizzeria_out = scr_UI_element.temp_room.GetComponent<Pizzeria>().pointers[2].gameObject;
        // The stock sits two levels below the first player vehicle, so its parent.parent, used as
        // the arrow target in step 3, is that vehicle's own transform.
        scooter_stock = scr_UI_element.player_vehicles[0].transform.GetChild(0).GetChild(0).GetComponent<Obj_stock>();
        rb_scooter = scr_UI_element.player_vehicles[0].GetComponent<Rigidbody>();
        player = scr_UI_element.player;
        scr_IK_Manager = player.GetComponent<IK_Manager>();
        scr_IK_Manager.Active_Mission(true);
        scr_UI_element.Enable_Warps(false);
        scr_UI_element.warps[0].gameObject.SetActive(true);
        image_progres.transform.parent.parent.SetParent(scr_UI_element.text_player_money.transform.parent);
        image_progres.transform.parent.parent.localScale = new Vector3(1, 1, 1);
        image_progres.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(-145.0861f, -53.97824f);
        image_progres.transform.parent.parent.gameObject.SetActive(true);
        image_progres.transform.parent.parent.GetComponent<Animator>().Play("Message_Enable");


        // A fresh Timer_manager replaces whatever the serialized field held; it must be
        // initialized here before Steps(0) reaches Change_Taker and StartTimer.
        timer_manager = new Timer_manager();
        timer_manager.Initialize(image_progres, text_time);

        Steps(0);
    }

    void Update()
    {
        // The timer is polled while it runs, so Fail_delivery starts once, on the frame it runs
        // out.
        if (timer_manager.isStartTimer && !timer_manager.Update_timer())
        {
            StartCoroutine(Fail_delivery());
        }
        // Steps 1 and 2 toggle as the player picks the pizza up and puts it down; putting it into
        // the scooter's stock makes Count positive, and the re-entered step 1 then jumps to step
        // 3.
        if (cur_step == 1 && scr_IK_Manager.is_Pick_Up & scr_IK_Manager.type_pick_up == Type_pick_Obj.Pizza)
        {
            Steps(2);
        }
        if (cur_step == 2 && !scr_IK_Manager.is_Pick_Up)
        {
            Steps(1);
        }
        // A parent on the player means the player is seated in the vehicle.
        if (cur_step == 3 && player.transform.parent)
        {
            Steps(4);
        }
        if (cur_step == 4)
        {
            if (scooter_stop)
            {
                // Lerping toward zero by deltaTime*5 per frame brakes smoothly, and below 0.5 the
                // velocity is snapped to zero. Example: at 60 fps each frame keeps about 92% of
                // the speed.
                rb_scooter.velocity = Vector3.Lerp(rb_scooter.velocity, Vector3.zero, Time.deltaTime * 5);
                if (rb_scooter.velocity.magnitude <= 0.5f)
                {
                    rb_scooter.velocity = Vector3.zero;
                    if (isExit_when_stop)
                    {
                        scr_GameControl.GetOutVehicle();
                    }
                    scooter_stop = false;
                    // An arrival moves on to step 5 once the scooter has stopped; the fail path
                    // only brakes, leaving its markers removed.
                    if (isExit_when_stop && (cur_step == 4 | cur_step == 3))
                    {
                        Steps(5);
                    }
                }
            }
            // Leaving the vehicle before arriving sends the mission back to step 3.
            if (!player.transform.parent)
            {
                Steps(3);
            }
        }
        // From step 5 on, picking the pizza out of the stock enters step 6, dropping it enters 7,
        // and picking it up again returns to 6.
        if(cur_step == 5 && scr_IK_Manager.is_Pick_Up & scr_IK_Manager.type_pick_up == Type_pick_Obj.Pizza)
        {
            Steps(6);
        }
        if (cur_step == 6 && !scr_IK_Manager.is_Pick_Up)
        {
            Steps(7);
        }
        if (cur_step == 7 && scr_IK_Manager.is_Pick_Up & scr_IK_Manager.type_pick_up == Type_pick_Obj.Pizza)
        {
            Steps(6);
        }
    }
    /// <summary>
    /// Sets cur_step and runs that step's actions; steps 0 and 1 call Steps again, so one call can
    /// pass through several steps. For steps 1 to 7 the message index is cur_step minus 2, for
    /// example step 5 shows text 3 and step 1 shows -1.
    /// </summary>
    public void Steps(int id_step)
    {
        cur_step = id_step;
        if(cur_step == 0)
        {
            Change_Taker();
            // The pizza is kinematic so it stays on the counter spot until it is picked up.
            temp_pizza = pool.Instantiate_obj("Pizza");
            temp_pizza.GetComponent<Rigidbody>().isKinematic = true;
            temp_pizza.transform.position = pizza_point.position;
            temp_pizza.transform.rotation = pizza_point.rotation;
            Steps(1);
        }
        if(cur_step >0 & cur_step < 8)
        {
            message_manager.cur_id_text = cur_step - 2;
            message_manager.SendMessage_text(false, this, 1, false);
        }
        if(cur_step == 1)
        {
            if(warp_pizzeria_out)
            {
                warp_pizzeria_out.SetActive(false);
            }
            if (!arrow_one)
            {
                arrow_one = pool.Instantiate_obj("Arrow").GetComponent<Look_at>();
            }
            // A pizza already in the scooter's stock skips the carrying steps: the drop-off's
            // parking marker is shown and the mission goes straight to step 3.
            if (scooter_stock.Count > 0)
            {
                arrow_one.gameObject.SetActive(false);
                pizza_points[id_taker].point_scooter.SetActive(true);
                Steps(3);
            }
            else
            {
                // A pizza deactivated elsewhere is forgotten, so the arrow is hidden instead of
                // pointing at an inactive object.
                if (temp_pizza && !temp_pizza.activeSelf)
                {
                    temp_pizza = null;
                }
                if (!temp_pizza)
                {
                    arrow_one.gameObject.SetActive(false);
                }
                else
                {
                    message_manager.cur_id_text = cur_step - 2;
                    message_manager.SendMessage_text_fail();
                    arrow_one.Pos_target = temp_pizza;
                    arrow_one.Height_offset = 1;
                    arrow_one.gameObject.SetActive(true);
                }
            }
        }
        if (cur_step == 2)
        {
            // While the pizza is carried, the stock's place is enabled, the pizzeria exit warp is
            // opened, and the held object becomes the tracked pizza.
            scooter_stock.Plant_place_active(true);
            if (warp_pizzeria_out)
            {
                warp_pizzeria_out.SetActive(true);
            }
            temp_pizza = scr_IK_Manager.obj;
            arrow_one.Pos_target = scooter_stock.gameObject;
            arrow_one.Height_offset = 2;
            arrow_one.gameObject.SetActive(true);
        }
        if (cur_step == 3)
        {
            scooter_stock.Plant_place_active(false);
            if (isSitdowned_vehicle)
            {
                message_manager.cur_id_text = cur_step - 2;
                message_manager.SendMessage_text_fail();
            }
            arrow_one.Pos_target = scooter_stock.transform.parent.parent.gameObject;
            arrow_one.Height_offset = 3;
            arrow_one.gameObject.SetActive(true);
            // The stock stays untagged from here until step 5 or Fail_delivery sets the Stock tag
            // back.
            scooter_stock.tag = "Untagged";
            scr_IK_Manager.Enable_Button(false);
        }
        if (cur_step == 4)
        {
            arrow_one.gameObject.SetActive(false);
            isSitdowned_vehicle = true;
        }
        if (cur_step == 5)
        {
            arrow_one.Pos_target = scooter_stock.gameObject;
            arrow_one.Height_offset = 2;
            arrow_one.gameObject.SetActive(true);
            scooter_stock.tag = "Stock";
            // On arrival the radar switches from the parking marker to the hand-over marker.
            pizza_points[id_taker].point_scooter.GetComponent<Radar_target>().Add_Remove_Target(false);
            pizza_points[id_taker].point_deal.GetComponent<Radar_target>().Add_Remove_Target(true);
        }
        if(cur_step == 6)
        {
            temp_pizza = scr_IK_Manager.obj;
            // The stock object stays hidden while the pizza is out of it and is shown again in
            // step 8 or by Fail_delivery.
            scooter_stock.gameObject.SetActive(false);
            arrow_one.gameObject.SetActive(false);
            pizza_points[id_taker].point_deal.SetActive(true);
        }
        if (cur_step == 7)
        {
            // Without a tracked pizza, step 7 does nothing further and leaves the hand-over marker
            // as it was.
            if (!temp_pizza)
            {
                return;
            }
            message_manager.cur_id_text = cur_step - 2;
            message_manager.SendMessage_text_fail();
            pizza_points[id_taker].point_deal.SetActive(false);
            arrow_one.Pos_target = temp_pizza;
            arrow_one.Height_offset = 1;
            arrow_one.gameObject.SetActive(true);
        }
        if (cur_step == 8)
        {
            // The pizza is handed over: the timer stops, so it cannot run out meanwhile.
            timer_manager.isStartTimer = false;
            message_manager.Hide_Message();
            scr_UI_element.SendMessage("Take_message_phone_work", "00015");
            image_progres.transform.parent.parent.GetComponent<Animator>().Play("Message_Disable");
            pizza_points[id_taker].point_deal.GetComponent<Radar_target>().Add_Remove_Target(false);
            scr_IK_Manager.Enable_Button(false);
            // Player controls and GameUI are turned off for the client's Take_money animation;
            // End_delivery enables GameUI again.
            scr_GameUI.enabled = false;
            scr_GameUI.panels.playerControl.SetActive(false);
            client.Play("Take_money");
            scooter_stock.gameObject.SetActive(true);
            scr_UI_element.isMission = false;
            StartCoroutine(End_delivery());
        }
    }
    /// <summary>
    /// Picks a random drop-off (Random.Range with int bounds never returns pizza_points.Length).
    /// The timer starts at 60 minus 8 per delivery level, plus 0.08 seconds per unit of distance
    /// from the scooter's stock to the parking marker. Example: level 2 and a distance of 250 give
    /// 44 + 20 = 64 seconds. The client is then spawned there.
    /// </summary>
    public void Change_Taker()
    {
        id_taker = Random.Range(0, pizza_points.Length);
        float base_time = 60 - (PlayerPrefs.GetInt("Pizza_deliverylvl") * 8);
        timer_manager.StartTimer(true, Vector3.Distance(pizza_points[id_taker].point_scooter.transform.position, scooter_stock.transform.position) * 0.08f + base_time);
        Add_client(true);
    }
    /// <summary>
    /// With true, takes a client from the pool and places it at the drop-off's human_pos; with
    /// false, works on the client already held, so it needs an earlier true call. The Rigidbody is
    /// kinematic exactly while the client is active.
    /// </summary>
    public void Add_client(bool isActive)
    {
        if (isActive)
        {
            client = pool.Instantiate_obj("Male_client_1").GetComponent<Animator>();
            client.transform.position = pizza_points[id_taker].human_pos.position;
            client.transform.rotation = pizza_points[id_taker].human_pos.rotation;
        }

        client.GetComponent<Rigidbody>().isKinematic = isActive;
        client.gameObject.SetActive(isActive);
    }
    /// <summary>
    /// Handles arrival messages by name: Scooter_end only asks Update to brake when the stock holds
    /// something, and Player_end finishes the delivery only while the player holds a pizza. Any
    /// other name is ignored.
    /// </summary>
    public void Take_Messages(string id_name)
    {
        if (id_name == ("Scooter_end"))
        {
            if (scooter_stock.Count > 0)
            {
                scooter_stop = true;
            }
        }
        if(id_name == "Player_end" && scr_IK_Manager.is_Pick_Up && scr_IK_Manager.type_pick_up == Type_pick_Obj.Pizza)
        {
            Steps(8);
        }
    }
    /// <summary>
    /// Plays the completion animation, waits 2 seconds, starts the warp animation and waits 0.5
    /// more. It then hides the client, drops anything still held, restores controls and warps, pays
    /// the reward and destroys the mission object.
    /// </summary>
    IEnumerator End_delivery()
    {
        message_manager.Hide_Message();
        image_progres.transform.parent.parent.GetComponent<Animator>().Play("Message_Complete");
        yield return new WaitForSeconds(2);
        scr_UI_element.anim_image_warp.Play("Location_very_long");
        yield return new WaitForSeconds(0.5f);
        client.gameObject.SetActive(false);

        if (scr_IK_Manager.is_Pick_Up)
        {
            scr_IK_Manager.Up_Down();
        }

        scr_IK_Manager.Enable_Button(false);
        scr_IK_Manager.Active_Mission(false);
        temp_pizza.SetActive(false);
        scr_GameUI.enabled = true;
        scr_UI_element.Enable_Warps(true);
        PlayerPrefs.SetString("id_complete_aim", "0101");
        int delivery_lvl = PlayerPrefs.GetInt("Pizza_deliverylvl");
        int t_reward = 0;

        // Reward by level: 0 and 1 give 40, 2 gives 45, 3 gives 50, and above 3 gives 50 plus 6
        // per level (level 5 gives 80); a negative level leaves 0.
        if (delivery_lvl == 0)
        {
            t_reward = add_money;
        }
        if (delivery_lvl == 1)
        {
            t_reward = add_money;
        }
        if (delivery_lvl == 2)
        {
            t_reward = add_money + 5;
        }
        if (delivery_lvl == 3)
        {
            t_reward = add_money + 10;
        }
        if (delivery_lvl > 3)
        {
            t_reward = add_money + 10 + (delivery_lvl * 6);
        }

        // Half of the time left at the hand-over is added, truncated. Example: 23 seconds left
        // adds 11.
        t_reward += (int)(timer_manager.time_count * 0.5f);
        scr_UI_element.Congratulation(3, t_reward, 0);
        PlayerPrefs.SetInt("player_money", (PlayerPrefs.GetInt("player_money") + t_reward));
        // The progress panel and pizza are reparented under this object so Destroy removes them
        // with it.
        image_progres.transform.parent.parent.SetParent(transform);
        if (temp_pizza)
        {
            temp_pizza.transform.SetParent(transform);
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Ends the mission when time runs out. Markers come off the radar only if they are on it, and
    /// the scooter is braked without ejecting the player or advancing. After the same 2.5 seconds
    /// of animations as End_delivery, it moves a driven scooter to fail_point, ejects the player,
    /// hides the client and any held object, empties the scooter's stock and restores the UI before
    /// destroying this object.
    /// </summary>
    IEnumerator Fail_delivery()
    {
        message_manager.Hide_Message_fail();
        image_progres.transform.parent.parent.GetComponent<Animator>().Play("Message_Disable");
        if (pizza_points[id_taker].point_scooter.GetComponent<Radar_target>().isAdded_to_radar)
        {
            pizza_points[id_taker].point_scooter.GetComponent<Radar_target>().Add_Remove_Target(false);
        }
        if (pizza_points[id_taker].point_deal.GetComponent<Radar_target>().isAdded_to_radar)
        {
            pizza_points[id_taker].point_deal.GetComponent<Radar_target>().Add_Remove_Target(false);
        }

        isExit_when_stop = false;
        scooter_stop = true;
        yield return new WaitForSeconds(2);
        scr_UI_element.anim_image_warp.Play("Location_very_long");
        yield return new WaitForSeconds(0.5f);

        if (warp_pizzeria_out)
        {
            warp_pizzeria_out.SetActive(true);
        }
        if (temp_pizza)
        {
            temp_pizza.SetActive(false);
        }
        // Only when the VehicleCamera on the UI_element's object is enabled is the scooter stopped
        // and moved to fail_point.
        if (scr_UI_element.GetComponent<VehicleCamera>().enabled)
        {
            rb_scooter.velocity = Vector3.zero;
            rb_scooter.transform.position = fail_point.position;
            rb_scooter.transform.rotation = fail_point.rotation;
        }

        scr_GameControl.GetOutVehicle();
        client.gameObject.SetActive(false);
        if (scr_IK_Manager.obj)
        {
            scr_IK_Manager.obj.SetActive(false);
        }
        scr_IK_Manager.Up_Down();
        scr_GameUI.enabled = true;
        if (arrow_one)
        {
            arrow_one.gameObject.SetActive(false);
        }
        scooter_stock.Remove_Obj();
        scooter_stock.tag = "Stock";
        scooter_stock.gameObject.SetActive(true);
        scr_UI_element.isMission = false;
        scr_UI_element.Enable_Warps(true);
        image_progres.transform.parent.parent.SetParent(transform);
        if (temp_pizza)
        {
            temp_pizza.transform.SetParent(transform);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Editor tool: hides all markers and client spots when the first drop-off's human_pos is
    /// active, and otherwise shows them all.
    /// </summary>
    [ContextMenu("enable_disable_pizza_points")]
    public void Enable_Disable_Pizza_points()
    {
        if (pizza_points[0].human_pos.gameObject.activeSelf)
        {
            for (int i = 0; i < pizza_points.Length; i++)
            {
                pizza_points[i].point_scooter.SetActive(false);
                pizza_points[i].point_deal.SetActive(false);
                pizza_points[i].human_pos.gameObject.SetActive(false);
            }
            return;
        }
        for(int i = 0; i<pizza_points.Length; i++)
        {
            pizza_points[i].point_scooter.SetActive(true);
            pizza_points[i].point_deal.SetActive(true);
            pizza_points[i].human_pos.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Editor tool that fills each entry from the matching child of this object: child 0 is the
    /// parking marker, child 1 the hand-over marker and child 2 the client spot. The array must
    /// already be sized, and there must be at least that many children, each with three children of
    /// its own.
    /// </summary>
    [ContextMenu("add_points")]
    public void add_points()
    {
        for(int i =0; i < pizza_points.Length; i++)
        {
            pizza_points[i].point_scooter = transform.GetChild(i).transform.GetChild(0).gameObject;
            pizza_points[i].point_deal = transform.GetChild(i).transform.GetChild(1).gameObject;
            pizza_points[i].human_pos = transform.GetChild(i).transform.GetChild(2);
        }
    }
}
