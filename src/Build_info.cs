/*
 * Runs construction missions at the house. Start reads the mission index from PlayerPrefs, loads
 * the matching prefab from Resources and passes this object to it with
 * SendMessage("SetBuild_Info"). Take_Messages("Start_mission") checks whether the house is
 * finished, the hour and the player's needs before calling Start_mission, which advances stage-3
 * elements, enters mission mode and slows time. Finish pays the reward, advances the mission index
 * and restores time and the UI. Any status message is hidden by a coroutine after eight seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Build_info : MonoBehaviour
{
    public int cur_mission;
    public string[] Mission_names;      // отсчёт элементов как у задания, начиная с 0
    [Header("Resourses")]
    public GameObject player;
    public Build_Home scr_Build_Home;
    public Concrete_Mixer[] concrete_Mixers;
    public Generator[] generators;
    public Stocks stocks;
    public Transform mission_pointer;

    /// <summary>
    /// Set only in Start_mission and restored in Finish, so Finish relies on that order.
    /// </summary>
    float speed_time_normal;

    GameObject mission_obj;
    UI_element scr_UI_element;
    public Mission_Message message_manager;
    public Warp_Room scr_Warp_Room;

    public bool isTest;
    public int miss_numb;

    Coroutine coroutine_disable_message;

    void Start()
    {
        if (isTest)
        {
            PlayerPrefs.SetInt("Build_mission", miss_numb);
            UI_element.Set_World_Time(7, 0);
        }

        player = scr_Warp_Room.player;
        cur_mission = PlayerPrefs.GetInt("Build_mission");
        scr_UI_element = Camera.main.GetComponent<UI_element>();

        // For every mission after the first, generator 0 is planted immediately.
        if (cur_mission > 0)
        {
            generators[0].plant_place.GetComponent<Plant_place>().Plant(generators[0].gameObject);
            generators[0].Plant_generator();
        }

        // Finish stops cur_mission at 2, so three names cover normal play; a test miss_numb can
        // point past them.
        mission_obj = Instantiate(Resources.Load("Prefabs/Building/Missions/" + Mission_names[cur_mission])
                                                                , transform) as GameObject;
        mission_obj.SendMessage("SetBuild_Info", this);
    }

    void Update()
    {
        // Shows the pointer again when no mission runs and the player is more than 3 units away.
        if (!scr_UI_element.isMission && !mission_pointer.gameObject.activeSelf
                                            && Vector3.Distance(player.transform.position, mission_pointer.position) > 3f)
            mission_pointer.gameObject.SetActive(true);
    }


    void Start_mission()        // скрипт включается в Мессенджере, где 6 заказ и кнопка для начала миссии
    {
        // Finish clears mission_obj, so each later mission makes a new, unparented instance.
        if (!mission_obj)
        {
            mission_obj = Instantiate(Resources.Load("Prefabs/Building/Missions/" + Mission_names[cur_mission])) as GameObject;
            mission_obj.SendMessage("SetBuild_Info", this);
        }

        scr_Build_Home.Complete_element();

        player.GetComponent<IK_Manager>().mission = true;
        scr_UI_element.isMission = true;
        mission_obj.SendMessage("Take_Message", "Start_mission");

        scr_Warp_Room.gameObject.SetActive(false);

        speed_time_normal = scr_UI_element.speed_time;
        // Mission time runs at a fixed 0.5 speed until Finish restores the saved value.
        scr_UI_element.speed_time = 0.5f;

        player.SendMessage("Active_Mission", true);
    }

    public void Finish(int money)
    {
        int lvl = PlayerPrefs.GetInt("Builderlvl");
        // Bonus by level: 0 gives +20, 1 gives +50, 2 gives +100, 3 gives +120, and higher levels
        // give 120 + 6×level, e.g. level 5 gives +150.
        if (lvl == 0) money += 20;
        else if (lvl == 1) money += 50;
        else if (lvl == 2) money += 100;
        else if (lvl == 3) money += 120;
        else money += 120 + (lvl * 6);

        scr_UI_element.SendMessage("Take_message_phone_work", "02025");
        scr_UI_element.Congratulation(3, money, 0);

        PlayerPrefs.SetString("id_complete_aim", "0103");
        PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") + money);
        // The mission index stops at 2, so the last mission repeats.
        if (cur_mission < 2)
        {
            cur_mission++;
            PlayerPrefs.SetInt("Build_mission", cur_mission);
        }
        Enable_Components(false);
        mission_obj = null;
        scr_UI_element.isMission = false;
        scr_Warp_Room.gameObject.SetActive(true);

        scr_UI_element.speed_time = speed_time_normal;
        player.SendMessage("Active_Mission", false);

        // Moving the clock to 11:59 puts it past the 7-10 start window, so no second mission
        // starts that morning.
        if(UI_element.time_world_h <= 10)
        {
            UI_element.time_world_h = 11;
            UI_element.time_world_m = 59;
        }
    }

    /// <summary>
    /// Turns the stock labels and pickability on or off together; water toggles whole objects, and
    /// garbage_container is untouched.
    /// </summary>
    public void Enable_Components(bool isEnable)
    {
        for (int i = 0; i < concrete_Mixers.Length; i++)
            concrete_Mixers[i].text_need_energy.transform.parent.parent.gameObject.SetActive(isEnable);

        for (int i = 0; i < generators.Length; i++)
            generators[i].fuel_Empty.transform.parent.gameObject.SetActive(isEnable);


        for (int i = 0; i < stocks.cement.Length; i++)
        {
            stocks.cement[i].text_count.transform.parent.parent.gameObject.SetActive(isEnable);
            stocks.cement[i].isPickable = isEnable;
        }
        for (int i = 0; i < stocks.sand.Length; i++)
        {
            stocks.sand[i].text_count.transform.parent.parent.gameObject.SetActive(isEnable);
            stocks.sand[i].isPickable = isEnable;
        }
        for (int i = 0; i < stocks.stone.Length; i++)
        {
            stocks.stone[i].text_count.transform.parent.parent.gameObject.SetActive(isEnable);
            stocks.stone[i].isPickable = isEnable;
        }
        for (int i = 0; i < stocks.wood.Length; i++)
        {
            stocks.wood[i].text_count.transform.parent.parent.gameObject.SetActive(isEnable);
            stocks.wood[i].isPickable = isEnable;
        }
        for (int i = 0; i < stocks.canisters.Length; i++)
        {
            stocks.canisters[i].text_count.transform.parent.parent.gameObject.SetActive(isEnable);
            stocks.canisters[i].isPickable = isEnable;
        }
        for (int i = 0; i < stocks.water.Length; i++)
            stocks.water[i].gameObject.SetActive(isEnable);
    }



    public void Take_Messages(string id_name)
    {
        if (id_name == "Start_mission")
        {
            // If the last element is already in stage 4 or 5, the house is treated as finished
            // and message 0 is shown instead of starting a mission.
            if (scr_Build_Home.state_element[scr_Build_Home.state_element.Length - 1] >= 4)
            {
                // Message 0 is shown when the house is treated as finished.
                message_manager.cur_id_text = 0;
                message_manager.SendMessage_text(false, this);
                if (coroutine_disable_message != null) StopCoroutine(coroutine_disable_message);
                coroutine_disable_message = StartCoroutine(disable_message()); // (сообщение есть, но сработает ещё проверку рук) выключит текст через n секунд
                return;
            }
            else if (UI_element.time_world_h >= 7 & UI_element.time_world_h <= 10)
            {
                // Hours 7 through 10 inclusive allow a start.
                Objectives_manager scr_Objectives_manager = Camera.main.GetComponent<GameUI>().scr_Objectives_manager;
                // At level 0 the mission starts only if Check_work_demands(2) returns false; true
                // shows message 1.
                if (PlayerPrefs.GetInt("Builderlvl") == 0)
                    if (!scr_UI_element.GetComponent<GameUI>().Check_work_demands(2))
                    {
                        // The non-short-circuit & calls both Remove_energy and Remove_hungry even
                        // when the first returns false.
                        if (scr_Objectives_manager.Remove_energy(0) & scr_Objectives_manager.Remove_hungry(0))
                            Start_mission();
                    }
                    else
                    {
                        message_manager.cur_id_text = 1;
                        message_manager.SendMessage_text(false, this);
                        if (coroutine_disable_message != null) StopCoroutine(coroutine_disable_message);
                        coroutine_disable_message = StartCoroutine(disable_message()); // выключит текст через n секунд (could_hands)
                    }
                else
                {
                    if (scr_Objectives_manager.Remove_energy(0) & scr_Objectives_manager.Remove_hungry(0))
                        Start_mission();
                }
                return;
            }


            // Outside the start hours, message -1 is shown.
            message_manager.cur_id_text = -1;
            message_manager.SendMessage_text(false, this);
            if (coroutine_disable_message != null) StopCoroutine(coroutine_disable_message);
            coroutine_disable_message = StartCoroutine(disable_message()); // выключит текст через n секунд
        }
    }


    void OnDisable()
    {
        // A pending hide is cut short and the message is hidden at once.
        if (coroutine_disable_message != null)
        {
            StopCoroutine(coroutine_disable_message);
            scr_UI_element.text_message.transform.parent.GetComponent<Animator>().Play("Message_Disable");
        }
    }
    IEnumerator disable_message()
    {
        // Clearing the handle after the animation tells OnDisable that nothing is pending.
        yield return new WaitForSeconds(8);
        scr_UI_element.text_message.transform.parent.GetComponent<Animator>().Play("Message_Disable");
        coroutine_disable_message = null;
    }


    /// <summary>
    /// Groups the stock arrays for the inspector; Enable_Components walks each array except
    /// garbage_container.
    /// </summary>
    [System.Serializable]
    public class Stocks
    {
        public Obj_stock[] cement;
        public Obj_stock[] sand;
        public Obj_stock[] stone;
        public Obj_stock[] water;
        public Obj_stock[] wood;
        public Obj_stock[] canisters;
        public Obj_stock[] garbage_container;
    }
}
