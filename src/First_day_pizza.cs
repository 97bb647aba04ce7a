/*
 * Runs a scripted tutorial mission as a numbered state machine. Each frame, Update polls UI
 * panels, SMS status, PlayerPrefs and the player's current room, then calls Steps, which stores
 * the new step and does its one-time actions: pointers, messages, world time and objectives. Timed
 * transitions go through the paused coroutine. While one is pending, cur_step is parked at -100 so
 * no Update branch matches. Finish moves the pointers back under this object, advances the
 * Story_mission counter, asks UI_element to load the next mission and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// Логика миссии
public class First_day_pizza : MonoBehaviour
{
    public Transform point_player; // точка респавна игрока
    /// <summary>
    /// Current step: -1 before the first prompt, 0 to 19 during the mission, -100 while a paused
    /// coroutine decides the next step.
    /// </summary>
    private int cur_step;
    public Mission_Cameras camera_manager;
    public Mission_Message message_manager;
    private Objectives_manager scr_Objectives_manager;

    private VehicleCamera scr_VehicleCamera;
    private GameUI scr_GameUI;

    private bool isCall_to_sleep;
    /// <summary>
    /// Money read from the "player_money" key each time step 9 starts; step 9 compares it with the
    /// UI's player_money_temp.
    /// </summary>
    private int temp_money;

    /// <summary>
    /// Index roles set in Steps: 0 open phone, 1 close phone or map, 2 map, 3 destination, 4 jobs,
    /// 5 promo text.
    /// </summary>
    public Transform[] tut_hands; // указатели миссии
    public Vector3[] pos_tut_radar; // расположения на компасе указателей

    private Coroutine coroutine_briefing;
    private int id_briefing;

    void Start()
    {
        camera_manager.Initialization(null, this);

        // расстанавливаю указатели миссии
        for (int i = 0; i < tut_hands.Length; i++)
        {
            // Each pointer is parented to the radar slot with the same index and placed at the
            // same-index offset, so both arrays need at least tut_hands.Length entries.
            tut_hands[i].SetParent(camera_manager.scr_UI_element.tut_radar_objects[i]);
            tut_hands[i].localPosition = pos_tut_radar[i];
            tut_hands[i].gameObject.SetActive(false);
        }

        scr_Objectives_manager = camera_manager.scr_GameUI.panels.miniMap.transform.GetComponentInChildren<Objectives_manager>();
        scr_VehicleCamera = Camera.main.GetComponent<VehicleCamera>();
        scr_GameUI = Camera.main.GetComponent<GameUI>();

        // Both texts start inactive; step 2 activates text 1 and paused(1) activates text 2, and
        // Update waits for each to reach status 2.
        App_SMS.Deactive_SMS(1);
        App_SMS.Deactive_SMS(2);

        camera_manager.scr_UI_element.warps[0].gameObject.SetActive(true);
        camera_manager.scr_UI_element.warps[0].radar_source.radar_icon.gameObject.SetActive(true);

        UI_element.time_world_h = 20; // задаю время в online миссии
        UI_element.time_world_m = 59;

        // Time.time counts seconds since the game started, so the player is moved to point_player
        // only when the mission starts within the first 10 seconds.
        if (Time.time < 10f)
        {
            camera_manager.scr_UI_element.player.transform.position = point_player.position; // игрок задается в определенном месте на сцене
            camera_manager.scr_UI_element.player.transform.rotation = point_player.rotation;
        }
        // Steps has no actions for -1; it only sets cur_step.
        Steps(-1);
    }
    void Update()
    {
        // повтор экрана телефона
        if (cur_step == -1 && UI_element.time_world_h >= 20f)
        {
            // The hour was set to 20 in Start, so this passes on the first frame.
            Steps(0);
        }
        // The licence congratulation panel is read as the grandparent of its animator's object:
        // its appearing moves to step 1, its disappearing to step 2.
        if (cur_step == 0 && camera_manager.scr_UI_element.driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.activeSelf)
        {
            Steps(1);
        }
        if (cur_step == 1 && !camera_manager.scr_UI_element.driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.activeSelf)
        {
            Steps(2);
        }

        // оформление перехода выполнения миссии пропуская обновление телефона
        if ((cur_step == 0 || cur_step == 1) && !camera_manager.scr_UI_element.isMission && UI_element.time_world_h >= 22f)
        {
            Steps(2);
        }

        if (cur_step == 2 && App_SMS.Check_sms_status(1) == 2)
        {
            // Parking at -100 stops the coroutine from starting again every frame; paused(0) sets
            // step 3 when done.
            cur_step = -100;

            StartCoroutine(paused(0));
        }
        // These checks are sequential ifs on a changing cur_step, so several may fire in one
        // frame; the last Steps call wins, and later step blocks can also run in the same frame.
        if (cur_step == 3)
        {
            if (scr_GameUI.panels.phone_icons.gameObject.activeSelf)
            {
                Steps(4);
            }
            if (!scr_GameUI.panels.bigMap.activeSelf)
            {
                Steps(5);
            }
        }
        if (cur_step == 4)
        {
            if (tut_hands[2].gameObject.activeSelf)
            {
                // Pointer 2 hides once layer 0 of the phone icon animator is in the phone_load_0
                // state.
                if (scr_GameUI.panels.phone_icons.GetCurrentAnimatorStateInfo(0).IsName("phone_load_0"))
                {
                    tut_hands[2].gameObject.SetActive(false);
                }
            }

            if (scr_GameUI.panels.phone_map.activeSelf)
            {
                Steps(6);
            }
            else if (!scr_GameUI.panels.phone_icons.gameObject.activeSelf)
            {
                Steps(3);
            }
            if (!scr_GameUI.panels.bigMap.activeSelf)
            {
                Steps(5);
            }
        }
        if (cur_step == 5 && scr_GameUI.panels.bigMap.activeSelf)
        {
            Steps(4);
        }
        if (cur_step == 6)
        {
            // A value of 1 under map_status_4, the same id 4 passed to UnPlace_in_border in step
            // 2, advances; step 7 returns to 6 if the value changes.
            if (PlayerPrefs.GetInt("map_status_" + 4) == 1)
            {
                Steps(7);
            }
            if (!scr_GameUI.panels.bigMap.activeSelf)
            {
                Steps(5);
            }
            if (scr_GameUI.panels.phone_icons.gameObject.activeSelf)
            {
                Steps(4);
            }
        }
        if (cur_step == 7)
        {
            if (PlayerPrefs.GetInt("map_status_" + 4) != 1)
            {
                Steps(6);
            }
            if (!scr_GameUI.panels.bigMap.activeSelf)
            {
                Steps(8);
            }
        }
        // Any room with a Hotel component counts. Steps 9 and 10 alternate as the player leaves
        // and re-enters such a room.
        if (cur_step == 8 && camera_manager.scr_UI_element.temp_room && camera_manager.scr_UI_element.temp_room.GetComponent<Hotel>())
        {
            Steps(9);
        }
        if (cur_step == 9)
        {
            if (camera_manager.scr_UI_element.temp_room)
            {
                // Example: temp_money 500 and player_money_temp 450 means money was spent in the
                // room, so the mission goes to step 11; equal or higher money keeps waiting.
                if (temp_money > camera_manager.scr_UI_element.player_money_temp)
                {
                    Steps(11);
                }
            }
            else
            {
                Steps(10);
            }
        }
        if (cur_step == 10 && camera_manager.scr_UI_element.temp_room && camera_manager.scr_UI_element.temp_room.GetComponent<Hotel>())
        {
            Steps(9);
        }
        if (cur_step == 11 && !scr_GameUI.isHide_Controls)
        {
            Steps(12);
        }
        // Same parking as for the first SMS; paused(2) continues at step 14.
        if (cur_step == 13 && App_SMS.Check_sms_status(2) == 2)
        {
            cur_step = -100;

            StartCoroutine(paused(2));
        }
        if (cur_step == 14)
        {
            if (scr_GameUI.panels.phone_icons.gameObject.activeSelf)
            {
                Steps(15);
            }
            if (!scr_GameUI.panels.bigMap.activeSelf)
            {
                Steps(18);
            }
        }
        // The else-if chain ranks the jobs panel first, then a closed big map, then closed phone
        // icons, so at most one transition happens here.
        if (cur_step == 15)
        {
            if (scr_GameUI.panels.phone_works.activeSelf)
            {
                Steps(16);
            }
            else if (!scr_GameUI.panels.bigMap.activeSelf)
            {
                Steps(18);
            }
            else if (!scr_GameUI.panels.phone_icons.gameObject.activeSelf)
            {
                Steps(14);
            }
        }
        if (cur_step == 16)
        {
            // activeInHierarchy means the promo text counts only when all its parents are shown
            // too.
            if (scr_GameUI.phone_work_info_source_demands.text_promo_needed.gameObject.activeInHierarchy)
            {
                Steps(17);
            }
            if (!scr_GameUI.panels.bigMap.activeSelf)
            {
                Steps(18);
            }
            if (scr_GameUI.panels.phone_icons.gameObject.activeSelf)
            {
                Steps(15);
            }
        }
        if (cur_step == 17 && !scr_GameUI.panels.bigMap.activeSelf)
        {
            Steps(19);
        }
        if (cur_step == 18 && scr_GameUI.panels.bigMap.activeSelf)
        {
            Steps(15);
        }
    }
    private void Steps(int id_step)
    {
        cur_step = id_step;

        // The objective is taken only while slot 0 of id_aim does not already hold "0101", so
        // re-entering step 0 does not take it again.
        if (cur_step == 0 && scr_Objectives_manager.id_aim[0] != "0101") // загораются цели на компасе
        {
            scr_Objectives_manager.Take_aim(0, 1, 1); // берем цель по id аренды 0 и картинке миссии 1
        }
        if (cur_step == 2)
        {
            UI_element.Set_World_Time(22, 5); // перемещаю время по миссии на 22 часа и 05 минут

            App_SMS.Active_SMS(1); // запуск SMS от друга 1 

            // Controls stay hidden until something clears the flag; step 11 waits for that, and
            // Skip_talk in step 8 clears it.
            camera_manager.scr_GameUI.isHide_Controls = true;

            scr_GameUI.scr_Map_manager.UnPlace_in_border(4); // точки выполнения миссии убираются из миникарты и из карты
        }
        // Steps 3–8 and 14–19 clear every pointer first, so only the one enabled below stays
        // visible; other steps keep what is shown.
        if (cur_step >= 3 && cur_step <= 8 || cur_step >= 14 && cur_step <= 19)
        {
            // скрываю указатели миссии
            for (int i = 0; i < tut_hands.Length; i++)
            {
                tut_hands[i].gameObject.SetActive(false);
            }
        }
        if (cur_step == 3) // включаю указатель для открытия телефона
        {
            tut_hands[0].gameObject.SetActive(true);
        }
        if (cur_step == 4) // включаю указатель для вызова в карту
        {
            tut_hands[2].gameObject.SetActive(true);
        }
        if (cur_step == 5) // включаю указатель для закрытия телефона 
        {
            tut_hands[1].gameObject.SetActive(true);
        }
        if (cur_step == 6) // включаю указатель для выбора места прибытия пиццерии
        {
            tut_hands[3].gameObject.SetActive(true);
            message_manager.cur_id_text = 1;
            message_manager.SendMessage_text(false, this, 0, true); // вывожу сообщение из менеджера сообщений под номером 1
            message_manager.button_skip.gameObject.SetActive(false);
        }
        if (cur_step == 7) // выключаю указатель для закрытия карты и вывожу указатель для закрытия телефона 
        {
            tut_hands[1].gameObject.SetActive(true);
            message_manager.Hide_Talking(); // убираю сообщение
        }
        if (cur_step == 8)
        {
            // This coroutine is not stored or stopped, so its objective changes happen even if the
            // step moves on.
            StartCoroutine(paused(5));
            message_manager.button_skip.gameObject.SetActive(true);
            message_manager.SendMessage_text(false, this, 0, true);
        }
        if (cur_step == 9)
        {
            message_manager.SendMessage_text(false, this, 0, false); // вывожу сообщение
            temp_money = PlayerPrefs.GetInt("player_money"); // запоминаю свои текущие деньги
        }
        // Fires only while cur_id_text is 1. Setting it to -1 first makes a later re-entry of step
        // 10 skip the fail message unless it is set back to 1.
        if (cur_step == 10 && message_manager.cur_id_text == 1) // сообщение выводится, если игрок еще не шел в сторону дома
        {
            message_manager.cur_id_text = -1;
            message_manager.SendMessage_text(false, this, 0, false); // убираю сообщение
            message_manager.SendMessage_text_fail(); // вывожу сообщение c неудачей
        }
        if (cur_step == 12)
        {
            StartCoroutine(paused(1));
        }
        if (cur_step == 14) // включаю указатель для открытия телефона после СМС от Дейва
        {
            tut_hands[0].gameObject.SetActive(true);
            message_manager.cur_id_text = 3;
            message_manager.SendMessage_text(false, this, 0, true);
        }
        if (cur_step == 15) // включаю указатель для открытия работ
        {
            tut_hands[4].gameObject.SetActive(true);
            message_manager.cur_id_text = 3;
            message_manager.SendMessage_text(false, this, 0, true);
        }
        if (cur_step == 16)
        {
            message_manager.cur_id_text = 4;
            message_manager.SendMessage_text(false, this, 0, true);
            // paused(3) shows pointer 5 after 2.2 s only if step 16 is still current.
            StartCoroutine(paused(3));
        }
        if (cur_step == 17)
        {
            message_manager.cur_id_text = 5;
            message_manager.button_skip.gameObject.SetActive(true);
            message_manager.SendMessage_text(false, this, 0, true);

            // Pointer 1 appears 10 real seconds later whatever the step, unless the object has
            // been destroyed by then.
            StartCoroutine(paused(4));
        }
        if (cur_step == 18) // включаю указатель для закрытия карты
        {
            tut_hands[1].gameObject.SetActive(true);
        }
        if (cur_step == 19)
        {
            message_manager.Hide_Talking();
            scr_GameUI.isHide_Controls = false;
            Finish(); // конец миссии
        }
    }
    public void Finish()
    {
        for (int i = 0; i < tut_hands.Length; i++)
        {
            // Reparenting under this object makes the Destroy below remove the pointers along with
            // it, instead of leaving them on the radar slots.
            tut_hands[i].SetParent(transform);
        }
        message_manager.Hide_Message();
        // Advances the persistent story counter; a missing key reads as 0, so it becomes 1.
        PlayerPrefs.SetInt("Story_mission", PlayerPrefs.GetInt("Story_mission") + 1);
        camera_manager.scr_UI_element.SendMessage("Load_Mission"); // говорим UI что загружена следующая миссия
        Destroy(gameObject); // удаляю текущий объект
    }
    public void Skip_talk() //пропуск диалога через кнопку
    {
        // In step 8 this hides the talk, sends with text id -1 and gives controls back; steps 17
        // and 19 only hide the talk.
        if (cur_step == 8)
        {
            message_manager.Hide_Talking();
            message_manager.cur_id_text = -1;
            message_manager.SendMessage_text(false, this, 0, false);
            scr_GameUI.isHide_Controls = false;
        }
        if (cur_step == 17 || cur_step == 19)
        {
            message_manager.Hide_Talking();
        }
    }
    /// <summary>
    /// All waits use unscaled real time, so Time.timeScale does not stretch them.
    /// </summary>
    IEnumerator paused(int id_pause)
    {
        if (id_pause == 0)
        {
            yield return new WaitForSecondsRealtime(2.2f);

            message_manager.cur_id_text = 1;
            message_manager.SendMessage_text(false, this, 0, true);
            message_manager.button_skip.gameObject.SetActive(false);
            Steps(3);
        }
        else if (id_pause == 1)
        {
            yield return new WaitForSecondsRealtime(3);

            scr_GameUI.isHide_Controls = true;
            App_SMS.Active_SMS(2);
            Steps(13);
        }
        else if (id_pause == 2)
        {
            yield return new WaitForSecondsRealtime(2.2f);

            message_manager.cur_id_text = 3;
            message_manager.SendMessage_text(false, this, 0, true);
            message_manager.button_skip.gameObject.SetActive(false);
            Steps(14);
        }
        else if (id_pause == 3)
        {
            yield return new WaitForSecondsRealtime(2.2f);
            // The player may have left step 16 during the wait by closing the map or opening the
            // icons, and then the promo pointer is not shown.
            if (cur_step != 16) yield break;

            tut_hands[5].gameObject.SetActive(true);
            message_manager.cur_id_text = 4;
            message_manager.SendMessage_text(false, this, 0, true);
        }
        else if (id_pause == 4)
        {
            yield return new WaitForSecondsRealtime(10);

            tut_hands[1].gameObject.SetActive(true);
        }
        else if (id_pause == 5)
        {
            yield return new WaitForSecondsRealtime(10);

            // The two objective changes land 10 and 15 real seconds after step 8 starts, with no
            // check of cur_step.
            scr_Objectives_manager.Take_aim(1, 0, 2); // берем цель под номером 0 арендованной миссии и цель под номером 2 обычной миссии           
            yield return new WaitForSecondsRealtime(5); // время танца - 5 секунд

            scr_Objectives_manager.Take_aim(0, 2, 4); // берем цель под номером 0 арендованной миссии и цель под номером 2 обычной миссии 
        }
    }
}
