using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The burglary, the thief's job after the tutorial: its course is the tutorial's without the
/// teaching. Load_Steal_mission spawns it at night and sends Start_mission (a house of warp_houses
/// is chosen and its door opened) and Take_Loader (the loader's panel: the amount and money of
/// the loot, the noise line and the action button). The player drives the car to the house, takes
/// the things in it into the car's stock, drives back to the dealer (the trigger "Car_finish")
/// and hands the loot over with the action button: paid price_obj a thing, and experience.
/// Each thing loaded makes noise, which dies down with time; a full noise line (the neighbours
/// raise the alarm) or an arrest (Take_arrest) ends the burglary without pay.
/// </summary>
public class Mission_stealing : MonoBehaviour
{
    /// <summary>
    /// The house entered last, by its door's id_warp; the police come to its cop_points.
    /// </summary>
    public static int id_cops;

    public int price_obj = 40;
    public int experience = 30;
    public float noise_step = 0.3f;
    public float noise_down = 0.02f;
    public Warp_Room_stealing[] warp_houses;
    public Transform point_finish;
    public Look_at red_arrow;
    public Mission_Message message_manager;

    Warp_Room_stealing warp_house;
    Transform panel_UI;
    Button button_action;
    Text text_amount, text_money;
    Animator anim_add_money;
    Image noise_line;

    UI_element scr_UI_element;
    VehicleCamera scr_VehicleCamera;
    IK_Manager scr_IK_Manager;
    LookAtTargetController arrow_LookAt;
    Rigidbody car_Rigidbody;
    Obj_stock car_stock;

    int cur_step;
    int count_loaded;
    float noise;

    public void Start_mission()
    {
        warp_house = warp_houses[Random.Range(0, warp_houses.Length)];
        warp_house.gameObject.SetActive(true);
    }

    /// <summary>
    /// The loader's panel stays on the HUD when the dealer's room goes; the mission removes it at
    /// its end.
    /// </summary>
    public void Take_Loader(Load_Steal_mission scr_Load_Steal_mission)
    {
        panel_UI = scr_Load_Steal_mission.panel_UI;
        text_amount = scr_Load_Steal_mission.text_amount;
        text_money = scr_Load_Steal_mission.text_money;
        anim_add_money = scr_Load_Steal_mission.anim_add_money;
        noise_line = scr_Load_Steal_mission._noise_line;
        noise_line.fillAmount = 0;
        button_action = scr_Load_Steal_mission._button_action_stealing;
        button_action.onClick.AddListener(Button_action);
        button_action.gameObject.SetActive(false);
    }

    void Start()
    {
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        scr_VehicleCamera = Camera.main.GetComponent<VehicleCamera>();
        scr_IK_Manager = scr_UI_element.player.GetComponent<IK_Manager>();
        arrow_LookAt = scr_UI_element.scr_arrow;
        car_Rigidbody = scr_UI_element.player_vehicles[1].GetComponent<Rigidbody>();
        car_stock = car_Rigidbody.GetComponentInChildren<Obj_stock>();
        count_loaded = car_stock.Count;
        Text_loot();
        Steps(1);
    }

    void Update()
    {
        // 1 and 2 follow the car until the house is entered, 3 and 4 once something is loaded.
        if (cur_step == 1 && scr_VehicleCamera.enabled)
        {
            Steps(2);
        }
        if (cur_step == 2 && !scr_VehicleCamera.enabled)
        {
            Steps(1);
        }
        if (cur_step < 3 && warp_house.temp)
        {
            Steps(3);
        }
        if (cur_step == 3 && scr_VehicleCamera.enabled && car_stock.Count > 0)
        {
            Steps(4);
        }
        if (cur_step == 4 && !scr_VehicleCamera.enabled)
        {
            Steps(3);
        }

        if (car_stock.Count > count_loaded)
        {
            count_loaded = car_stock.Count;
            Text_loot();
            anim_add_money.Play("Add_money");
            noise += noise_step;
            if (noise >= 1)
            {
                Fail();
                return;
            }
        }
        if (noise > 0)
        {
            noise = Mathf.Max(0, noise - noise_down * Time.deltaTime);
        }
        noise_line.fillAmount = noise;
    }

    void Steps(int id_step)
    {
        cur_step = id_step;

        if (cur_step == 1)
        {
            red_arrow.gameObject.SetActive(true);
            red_arrow.Pos_target = car_Rigidbody.gameObject;
            arrow_LookAt.gameObject.SetActive(false);
            message_manager.cur_id_text = -1;
            message_manager.SendMessage_text(false, this);
        }

        if (cur_step == 2)
        {
            red_arrow.gameObject.SetActive(false);
            arrow_LookAt.gameObject.SetActive(true);
            arrow_LookAt.Target = warp_house.transform;
            message_manager.cur_id_text = 0;
            message_manager.SendMessage_text(false, this);
        }

        if (cur_step == 3)
        {
            red_arrow.gameObject.SetActive(true);
            red_arrow.Pos_target = car_stock.gameObject;
            arrow_LookAt.gameObject.SetActive(false);
            message_manager.cur_id_text = 1;
            message_manager.SendMessage_text(false, this);
        }

        if (cur_step == 4)
        {
            red_arrow.gameObject.SetActive(false);
            arrow_LookAt.gameObject.SetActive(true);
            arrow_LookAt.Target = point_finish;
            message_manager.cur_id_text = 2;
            message_manager.SendMessage_text(false, this);
        }

        // At the dealer's the car stops, the player gets out and hands the loot over.
        if (cur_step == 5)
        {
            arrow_LookAt.Target = null;
            arrow_LookAt.gameObject.SetActive(false);
            car_Rigidbody.velocity = Vector3.zero;
            Camera.main.GetComponent<GameControl>().GetOutVehicle();
            button_action.gameObject.SetActive(true);
            message_manager.cur_id_text = 3;
            message_manager.SendMessage_text(false, this);
        }
    }

    public void Take_message(string id_name)
    {
        if (id_name == "Car_finish" && cur_step == 4)
        {
            Steps(5);
        }
    }

    /// <summary>
    /// The police arrested the player (the Wasted screen): the loot is lost.
    /// </summary>
    public void Take_arrest()
    {
        Fail();
    }

    public void Button_action()
    {
        if (cur_step == 5)
        {
            Finish();
        }
    }

    void Finish()
    {
        int money = car_stock.Count * price_obj;
        scr_UI_element.SendMessage("Take_message_phone_work", "03" + experience.ToString("000"));
        scr_UI_element.Congratulation(3, money, 0);
        PlayerPrefs.SetInt("player_money", (PlayerPrefs.GetInt("player_money") + money));
        PlayerPrefs.SetString("id_complete_aim", "0104");
        message_manager.Hide_Message();
        End();
    }

    void Fail()
    {
        message_manager.cur_id_text = 4;
        message_manager.SendMessage_text(false, this);
        message_manager.Hide_Message_fail();
        End();
    }

    /// <summary>
    /// The player's hands, hat, doors and radar come back; the loot, the house, the loader's
    /// panel and the mission go.
    /// </summary>
    void End()
    {
        scr_IK_Manager.Button_Down();
        scr_IK_Manager.Active_Mission(false);
        scr_UI_element.player.GetComponent<Player_body>().Load_Clothes();
        scr_UI_element.isMission = false;
        scr_UI_element.Enable_Warps(true);
        arrow_LookAt.Target = null;
        arrow_LookAt.gameObject.SetActive(false);

        Transform[] loot = car_stock.collection[0].obj;
        for (int i = 0; i < loot.Length; i++)
        {
            if (loot[i])
            {
                loot[i].SetParent(transform);
            }
            car_stock.Remove_Obj();
        }

        Destroy(warp_house.temp);
        Destroy(panel_UI.gameObject);
        Destroy(gameObject);
    }

    void Text_loot()
    {
        text_amount.text = car_stock.Count + "/" + car_stock.Stock_obj.Length;
        text_money.text = "$" + car_stock.Count * price_obj;
    }
}
