using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This is the intro mission: a briefing by the friend NPC, a taxi ride, and entering a room. Step
/// 4 is never used, because step 3 moves to step 5 when the player camera is enabled.
/// </summary>
public class Mission_0 : MonoBehaviour
{
    private int cur_step; // текущий шаг

    private VehicleCamera scr_VehicleCamera; // ссылка на скрипт c камерой транспорта игрока

    public Animator anim_friend;
    public Transform[] positions; // позиции в начале и для игрока в такси
    private RCCCarControllerV2 scr_taxi; // ссылка на скрипт такси
    public Transform taxi_point; // место спавна такси

    public Mission_Cameras camera_manager; // ссылка на скрипт для слежки за камерами
    public Mission_Message message_manager; // ссылка на скрипт для вывода сообщений в течение выполнения миссий

    private GameObject pointer_exam_on;

    private Coroutine coroutine_briefing; // корутина брифинга  
    private int id_briefing; // этап миссии

    void Start() // начало миссии 0
    {
        camera_manager.Initialization(null, this); // камерами смотрит мой скрипт

        scr_VehicleCamera = Camera.main.GetComponent<VehicleCamera>();

        camera_manager.scr_UI_element.Enable_Warps(false); // все телепорты становятся неактивными

        camera_manager.scr_UI_element.player_vehicles[0].GetComponent<Radar_target>().Disable(); // скрываю иконку игрока с радара

        UI_element.time_world_h = 10; // задаю время в online миссии
        UI_element.time_world_m = 59;

        // создаю такси
        scr_taxi = (Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/car_5"), taxi_point.position, taxi_point.rotation) as GameObject).GetComponent<RCCCarControllerV2>();
        scr_taxi.isAI_control = true;

        scr_taxi.GetComponent<CarComponents>().isTaxi = true;

        scr_taxi.GetComponent<CarComponents>().fuel_data.isInfinityFuel = true; // бензин в такси бесконечный

        Radar_target taxi_radar_target = scr_taxi.GetComponent<Radar_target>();
        taxi_radar_target.Add_Remove_Target(false);
        taxi_radar_target.enabled = false;

        Steps(0);
    }
    void Update() // отслеживание действий игрока, особо камеры
    {
        // The B key does the same as the skip button.
        if (Input.GetKeyDown(KeyCode.B))
        {
            Skip_talk();
        }

        camera_manager.Comparison(); // сравнение положения камер                        

        if (cur_step == 1 && scr_VehicleCamera.enabled)
        {
            Steps(2);
        }
        if (cur_step == 3 && camera_manager.scr_PlayerCamera.enabled)
        {
            Steps(5); 
        }
        if (cur_step == 5 && camera_manager.scr_UI_element.temp_room)
        {
            Steps(6);            
        }
        // pointer_exam_on is set in step 6 to the room's child of that name. In step 7 the check
        // relies on Unity's destroyed-object comparison, which treats a destroyed object as false.
        if (cur_step == 6 && pointer_exam_on.activeSelf)
        {
            Steps(7);
        }
        if (cur_step == 7 && !pointer_exam_on)
        {
            Steps(8);
        }
        if (cur_step == 8 && scr_VehicleCamera.enabled)
        {
            Steps(9);
        }
    }
    private void Steps(int id_step)
    {
        // cur_step is set before the step body runs. This matters because paused_cor and briefing
        // check cur_step when they start.
        cur_step = id_step;

        if (id_step == 0)
        {
            camera_manager.player.position = positions[0].position;
            camera_manager.player.rotation = positions[0].rotation;
            camera_manager.Start_Lerp_Camera(0);
            coroutine_briefing = StartCoroutine(briefing()); // брифинг для миссии
        }
        if (id_step == 1)
        {
            camera_manager.scr_UI_element.player_vehicles[0].GetComponent<BikeComponents>().handleTrigger.gameObject.SetActive(false); // так случилось, что она в мотоцикле
            message_manager.cur_id_text = 4;
            message_manager.SendMessage_text(false, this, 0, false);
            anim_friend.SetBool("IsTalking", false); // нпс больше не разговаривает
            camera_manager.scr_UI_element.anim_image_warp.Play("Locate_Disable"); // анимация пропадания иконки телепорта
            camera_manager.Stop_Lerp_Camera(1);
            camera_manager.scr_PlayerCamera.Look_camera(30, 20, 10); // смотрю на нпс третий своей камерой первый раз                 
        }
        if (id_step == 2)
        {
            scr_taxi.KillOrStartEngine(); // запускаем автомобиль

            StartCoroutine(paused_cor()); // пауза, которая останавливает игрока в движении к точке спавна автомобиля

            message_manager.Hide_Message();

            // The movement joystick is turned back on here. Take_Message hides it when the
            // "sit_taxi" message arrives.
            camera_manager.scr_GameUI.panels.playerControl.transform.Find("Joystick (Movement)").gameObject.SetActive(true);
        }
        if (id_step == 3)
        {
            scr_taxi.GetComponent<Rigidbody>().velocity = Vector3.zero; // обнуление векторов механики автомобиля
            // The taxi is made kinematic and its velocity cleared so it stays at positions[1]
            // until the player gets in.
            scr_taxi.GetComponent<Rigidbody>().isKinematic = true; // физика на автомобиль не действует до посадки игрока

            scr_taxi.transform.position = positions[1].position; // ставлю автомобиль в свою позицию
            scr_taxi.transform.rotation = positions[1].rotation;

            Camera.main.GetComponent<GameControl>().GetOutVehicle(); // возвращаем разрешение пересаживаться в автомобиль
            scr_taxi.GetComponent<CarComponents>().getIn_trigger.gameObject.SetActive(false); // триггер посадки в мой автомобиль убирается
        }
        if (id_step == 5)
        {
            camera_manager.scr_UI_element.warps[3].gameObject.SetActive(true);
            scr_taxi.KillOrStartEngine();
            message_manager.SendMessage_text(false, this, 0, false);
            camera_manager.scr_PlayerCamera.Look_camera(0, 20, 10);
        }
        if (id_step == 6)
        {
            camera_manager.scr_UI_element.warps[3].GetComponent<Radar_target>().Disable();
            message_manager.SendMessage_text(false, this, 0, false);
            pointer_exam_on = camera_manager.scr_UI_element.temp_room.transform.Find("pointer_exam_on").gameObject;
            camera_manager.scr_UI_element.temp_room.transform.Find("WarpPoint").gameObject.SetActive(false);
        }
        if (id_step == 7)
        {
            message_manager.SendMessage_text(false, this, 0, false);
        }
        if (id_step == 8) // игрок поднялся
        {
            message_manager.SendMessage_text(false, this, 0, false);
        }
        if (id_step == 9) // закончилось сообщение про то, что игрок поднялся
        {
            message_manager.SendMessage_text(false, this, 0, false);
            Finish(true);
        }
    }
    public void Take_Message(string id_name) // получаем название сообщения
    {
        if (id_name == "sit_taxi")
        {
            camera_manager.scr_GameUI.panels.playerControl.transform.Find("Joystick (Movement)").gameObject.SetActive(false); // скрываю джойстик во время выхода на сцену
        }
    }
    /// <summary>
    /// Progress is advanced before Load_Mission. The taxi is reparented under this object so that
    /// the delayed Destroy removes it too.
    /// </summary>
    private void Finish(bool isWin)
    {
        camera_manager.scr_UI_element.player_vehicles[0].GetComponent<BikeComponents>().handleTrigger.gameObject.SetActive(true);
        PlayerPrefs.SetInt("Story_mission", PlayerPrefs.GetInt("Story_mission") + 1);
        camera_manager.scr_UI_element.SendMessage("Load_Mission"); // говорим UI что загружена следующая миссия

        camera_manager.scr_UI_element.Enable_Warps(true);
        scr_taxi.transform.SetParent(transform);

        Destroy(gameObject, 1f); // удаляю текущий объект      
    }
    public void Skip_talk() //пропуск диалога через кнопку
    {
        // Skipping stops the running briefing coroutine and jumps to the next briefing index. At
        // index 5 the started briefing ends the talk and moves to step 1. After that, id_briefing
        // goes above 5 and no new briefing starts.
        if (cur_step == 0)
        {
            StopCoroutine(coroutine_briefing);
            id_briefing++;
            if (id_briefing <= 5)
            {
                coroutine_briefing = StartCoroutine(briefing());
            }
        }
    }
    IEnumerator paused_cor() // пауза для появления автомобиля после скролла процедурного такси
    {
        if (cur_step == 2)
        {
            yield return new WaitForSeconds(0.4f);

            // The taxi drives forward for 3.6 seconds in total, with the teleport animation
            // starting at 3.0 seconds. It then stops and step 3 places it.
            scr_taxi.isAI_forward = true;
            yield return new WaitForSeconds(2.6f);

            camera_manager.scr_UI_element.anim_image_warp.Play("Location_very_long");

            yield return new WaitForSeconds(1);

            scr_taxi.isAI_forward = false;

            Steps(3);
        }
    }
    /// <summary>
    /// Indexes 0 to 4 each show a message for 6 seconds and then chain to the next index. Index 3
    /// also switches the camera lerp from 0 to 1. Index 5 ends the briefing.
    /// </summary>
    IEnumerator briefing()
    {
        if (cur_step == 0)
        {
            if (id_briefing == 0)
            {
                message_manager.SendMessage_text(false, this, 0, true);

                yield return new WaitForSeconds(0.1f);
                anim_friend.SetBool("IsTalking", true);

                yield return new WaitForSeconds(6);
                id_briefing++;
                coroutine_briefing = StartCoroutine(briefing());
                Debug.Log("0");
            }
            else if (id_briefing == 3)
            {
                camera_manager.Stop_Lerp_Camera(0);
                camera_manager.Start_Lerp_Camera(1);
                message_manager.SendMessage_text(false, this, 0, true);
                yield return new WaitForSeconds(6);
                id_briefing++;
                coroutine_briefing = StartCoroutine(briefing());
                Debug.Log("3");
            }
            else if (id_briefing == 5)
            {
                message_manager.Hide_Talking();
                Steps(1);
            }
            else
            {
                message_manager.SendMessage_text(false, this, 0, true);
                yield return new WaitForSeconds(6);
                id_briefing++;
                coroutine_briefing = StartCoroutine(briefing());
                Debug.Log("x");
            }           
        }        
    }
}
