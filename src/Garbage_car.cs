/*
 * Runs a timed garbage-collection mission with a garbage truck. The player drives to container
 * points, parks, gets out and carries each container to the truck's loading spot; each load adds a
 * quarter to the truck's fill bar and extra time. When the bar is full, the player drives to the
 * dump, is paid in proportion to the load, and a new round of four points begins. Update polls the
 * camera state, the timer and the Parking helper, and calls Steps to change stage; Steps does each
 * stage's one-time setup and sometimes chains straight into another stage. Take_Loader must be
 * called before any teardown runs, and Take_Message chooses the point used by the next pickup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Garbage_car : MonoBehaviour
{
    [SerializeField]private Parking parking;											//Парковка

    [SerializeField]private Transform car;												//Машина
    [SerializeField]private Radar_target car_radar_target;								//Цель на радаре

    [SerializeField]private Transform[] car_ray_points;									//Лучи регистрации парковки

    /// <summary>
    /// One container site. pos_container and rot_container are filled in the editor by
    /// Take_resources, and step -1 uses them to put the container back where it started.
    /// </summary>
    [System.Serializable]public class Garbage_work_point
    {
        public Transform container;														//Контейнер
        public Radar_target radar_target;												//Цель на радаре
        public GameObject garbage;														//Мусор в контейнере
        public GameObject parking_place;												//Участок

        [HideInInspector]public Vector3 pos_container;									//Позиция контейнера
        [HideInInspector]public Quaternion rot_container;								//Поворот контейнера
    }
    [SerializeField]private Garbage_work_point[] garbage_work_point;					//Точки для работы
    /// <summary>
    /// Set only by Take_Message. Steps 2 to 4, Disable_garbage and GetRay(1) all read it as an
    /// index into garbage_work_point, so it must be set before step 2 runs.
    /// </summary>
    private int cur_id_point;															//Текущая точка для работы

    [SerializeField]private Timer_manager time_manager;									//Таймер
    [SerializeField]private Mission_Message message_manager;							//Миссионный текст

    [SerializeField]private LayerMask layer_mask;										//Маска для мусорного контейнера

    /// <summary>
    /// cur_step holds -3 to 10 while the mission runs and 100 once it has ended; 100 matches no
    /// branch, so Update stops acting. money is paid into PlayerPrefs either in step 9 or in
    /// OnDisable.
    /// </summary>
    private int cur_step, money;														//Текущая стадия и деньги
    [SerializeField]private Text text_cur_money;										//Текст заработанных денег
    	
    /// <summary>
    /// Its fillAmount is the truck's load from 0 to 1; each container adds 0.25, so four loads make
    /// it full.
    /// </summary>
    [SerializeField]private Image 						image_load;						//Нагрузка на машину

    public Animator anim_timer_panel, anim_text_add_timer, anim_text_add_money, anim_Exam_failed;//Анимация таймера, текста времени, текста денег, провала

    public Transform parking_place_container;											//Участок(контейнер), для взаимодействия
    private VehicleCamera scr_VehicleCamera;											//Камера на авто

    private IK_Manager 		scr_IK_Manager;												//Подключение обратной кинематики
    private UI_element 		scr_UI_element;												//Основное меню
    private GameControl 	scr_GameControl;											//Скрипт вход/выход из автомобиля
    private PlayerCamera 	scr_PlayerCamera;											//Камера игрока

    private GameUI          scr_GameUI;                                                 //Основное управление

    public GameObject dump_parking_place;												//Участок(свалка)

    public GameObject[] car_enter_triggers;												//Триггер входа/выхода из авто

    private  Pool 		pool;															//Пул объектов
    private Look_at 	temp_arrow;														//Временная переменная на стрелку-указатель

    private float   test_timer;															//тестовый таймер

    /// <summary>
    /// Base pay for a full load; step -2 raises it once according to the player's level.
    /// </summary>
    [SerializeField]private int addMoney = 200;
    /// <summary>
    /// Set when the timer has run out (steps 7 and 10); from then on the timer check in Update
    /// stops, and steps 0 and 7 take their expiry paths.
    /// </summary>
    private bool isTimeGone;
    /// <summary>
    /// Stays false during the intro so the timer does not tick; StartTimer or Skip_talk sets it.
    /// </summary>
    private bool isStartMission;

    private Rigidbody car_Rigidbody;													//Тверхое тело машины

    public Transform car_finish_point;
    public Transform player_finish_point;
    private int temp_lvl;                                   //For level
    /// <summary>
    /// Set in step 9 after the payout so that OnDisable does not credit the same money again.
    /// </summary>
    private bool isAdded_money;

    //-------------------------Radar_target parking
    public Radar_target radar_target_parking;

    //-------------------------Text translating
    public Localization_module[] localization_module;

    /// <summary>
    /// Kept so that Skip_talk can stop the intro wait before it calls step -2 itself.
    /// </summary>
    private Coroutine coroutine_start_timer;

    /// <summary>
    /// Given by Take_Loader and switched back on in Finish and Button_click; both dereference it.
    /// </summary>
    private GameObject loader;


    /// <summary>
    /// Finds shared components through Camera.main, spawns the truck at car_finish_point, and
    /// points the inspector references at parts of the spawned truck instead of scene objects.
    /// </summary>
    private void Start () 
	{
        for (int i = 0; i < localization_module.Length; i++)
        {
            localization_module[i].Initialization();
        }

        scr_VehicleCamera       = Camera.main.GetComponent<VehicleCamera>();
        scr_UI_element          = Camera.main.GetComponent<UI_element>();
        scr_GameControl         = Camera.main.GetComponent<GameControl>();
        scr_IK_Manager          = Camera.main.GetComponent<PlayerCamera>().target.GetComponent<IK_Manager>();
        scr_PlayerCamera        = Camera.main.GetComponent<PlayerCamera>();

        scr_GameUI              = Camera.main.GetComponent<GameUI>();

        //---------------------------Car spawn
        car                 = (Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/Garbage_car"), car_finish_point.position, car_finish_point.rotation) as GameObject).transform;
        car_radar_target    = car.GetComponent<Radar_target>();   
        car_Rigidbody       = car.GetComponent<Rigidbody>();
        
        parking_place_container     = car.Find("Parking_place");
        car_enter_triggers[0]       = car.GetComponent<CarComponents>().handleTrigger .gameObject;
        car_enter_triggers[1]       = car.GetComponent<CarComponents>().handleTrigger_right.gameObject;

        // The truck's four wheels become the ray points that GetRay(0) passes to Parking, so
        // parking checks test the truck's footprint.
        car_ray_points[0]           = car.Find("Wheels").Find("Whell_lod_FR");
        car_ray_points[1]           = car.Find("Wheels").Find("Whell_lod_FL");
        car_ray_points[2]           = car.Find("Wheels").Find("Whell_lod_BR");
        car_ray_points[3]           = car.Find("Wheels").Find("Whell_lod_BL");

        parking_place_container     = car.Find("Parking_place");
        // The renderer is switched on, but the object stays hidden until step 3 shows it as the
        // container drop target.
        parking_place_container.GetComponent<MeshRenderer>().enabled    = true;
        parking_place_container.gameObject.SetActive                    (false);
//--------------------------------

        scr_IK_Manager.Active_Mission(true);

        scr_UI_element.isMission    = true;

        dump_parking_place.SetActive(false);

        pool        = Camera.main.GetComponent<Pool>();
        // The arrow comes from the pool and stays hidden until a step gives it a target.
        temp_arrow  = pool.Instantiate_obj("Arrow").GetComponent<Look_at>();
        if (temp_arrow.gameObject.activeSelf) temp_arrow.gameObject.SetActive(false);

        // The timer panel and the fail panel are moved under the main UI's money text parent. They
        // then no longer sit under this object, which is why Finish and Button_click destroy them
        // one by one.
        anim_timer_panel.transform.SetParent(scr_UI_element.text_player_money.transform.parent);
        anim_timer_panel.transform.localScale       = new Vector3(1f,1f,1);
        anim_timer_panel.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-145.0861f, -53.97824f);
        anim_timer_panel.gameObject.SetActive(true);

        anim_Exam_failed.transform.SetParent(scr_UI_element.text_player_money.transform.parent);
        anim_Exam_failed.transform.localScale       = new Vector3(1.015f,1.015f,1);
        anim_Exam_failed.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        parking.Start();

        // Starts the intro stage; the actual shift begins from StartTimer or Skip_talk.
        Steps(-3);
	}

    /// <summary>
    /// Credits the money earned at the dump when the mission ends without step 9, for example when
    /// Button_click destroys this object after a timeout.
    /// </summary>
    private void OnDisable()
    {
        if (!isAdded_money)
        {
            if (money > 0)
                PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") + money);
        }
    }

    /// <summary>
    /// Intro wait: after 6 seconds it enables controls and starts the shift through step -2.
    /// </summary>
    private IEnumerator StartTimer()
    {
        yield return new WaitForSeconds(6);
        print("corroutine");
        isStartMission      = true;
        scr_GameUI.isHide_Controls = false;
        Steps(-2);
    }

    /// <summary>
    /// Stages 4, 6 and 9 have no branch here because coroutines or Finish move them on. Each branch
    /// only polls for the condition that leaves its stage.
    /// </summary>
    private void Update ()
    {
        test_timer  = test_timer + Time.deltaTime;

        if (isStartMission)
            if (!isTimeGone)
            {
                // Update_timer returning false means time is up. If the truck holds any load or
                // money was earned, step 7 sends the player to the dump for a last payout;
                // otherwise step 10 ends as a failure.
                if (!time_manager.Update_timer())
                {
                    if (image_load.fillAmount > 0 | money > 0)
                    {
                        Steps(7);
                    }
                    else
                    {
                        Steps(10);
                    }
                }
            }

        // Step 0 waits for the player to enter the truck (vehicle camera enabled). A full load
        // goes to the dump (5), otherwise to the points (1); after expiry, to the final dump (7).
        if (cur_step == 0)
            if (scr_VehicleCamera.enabled)
            {
                car_radar_target.Add_Remove_Target(false);
                if (!isTimeGone)
                {
                    if (image_load.fillAmount >= 1f)
                    {
                        Steps(5);
                    }
                    else
                    {
                        Steps(1);
                    }
                }
                else
                {
                    Steps(7);
                }
            }

        if (cur_step == 1)
        {
            if (!scr_VehicleCamera.enabled)
                Steps(0);

            // Parking.Update returning false means the current ray points are parked inside the
            // target.
            if (!parking.Update())
                Steps(2);
        }

        if (cur_step == 2)
            if (scr_IK_Manager.is_Pick_Up)
                Steps(3);

        // Step 3: the container is carried to the truck. It counts as loaded once parked on the
        // spot. If the player puts it down and not all parking rays hit, the flow returns to step
        // 2.
        if (cur_step == 3)
        {
            if (!parking.Update())
                Steps(4);

            if (!scr_IK_Manager.is_Pick_Up & parking.hit_count != parking.raycastPoint.Length)
                Steps(2);
        }

        if (cur_step == 5)
        {
            if (!parking.Update())
                Steps(6);

            if (!scr_VehicleCamera.enabled)
                Steps(0);
        }

        // Steps 5 and 7 both wait for the truck to park at the dump (then step 6), and drop back
        // to step 0 if the player leaves the truck.
        if (cur_step == 7)
        {
            if (!parking.Update())
                Steps(6);

            if (!scr_VehicleCamera.enabled)
                Steps(0);
        }

        // Steps 8 and 10 wait until the player is back on foot before the finish in step 9.
        if (cur_step == 8)
        {
            if (scr_PlayerCamera.enabled)
            {
                Steps(9);
            }
        }

        if (cur_step == 10)
        {
            if (scr_PlayerCamera.enabled)
            {
                Steps(9);
            }
        }



    }

    /// <summary>
    /// Records the stage and runs its entry setup once. Several stages call Steps again before
    /// returning, so cur_step may already be a later stage afterwards, as in -2 to -1 to 0.
    /// </summary>
    private void Steps(int id_step)
    {
        cur_step    = id_step;
        test_timer  = 0;

        // Intro: hides warps, the vehicle radar and the controls while the opening talk plays.
        if (cur_step == -3)
        {
            scr_UI_element.Enable_Warps(false);
            scr_UI_element.Enable_radar_vehicle(false);
            scr_GameUI.isHide_Controls = true;
            message_manager.SendMessage_text(false, this, 0, true);
            coroutine_start_timer = StartCoroutine(StartTimer());
        }

        if (cur_step == -2)
        {
            // Pay and time scale with the saved level. Level 0 gives 200+30=230 per full load and
            // 190 s. Level 5 takes the last branch: 200+120+30=350 and 190-20=170 s.
            temp_lvl    = PlayerPrefs.GetInt("Garbagerlvl");
            //---------------------------Price
            if (temp_lvl == 0)
                addMoney = addMoney + 30;
            else if (temp_lvl == 1)
                addMoney = addMoney + 60;
            else if (temp_lvl == 2)
                addMoney = addMoney + 90;
            else if (temp_lvl == 3)
                addMoney = addMoney + 120;
            else
                addMoney = addMoney + 120 + (temp_lvl * 6);

			time_manager.StartTimer(true, 190 - (temp_lvl*4));

            anim_timer_panel.Play("Message_Enable");

            // localization_module[0].name is used as the label text before the amount.
            text_cur_money.text = localization_module[0].name + ": " + money + "$";

            image_load.fillAmount   = 0;

            car_enter_triggers[0].SetActive(true);
            car_enter_triggers[1].SetActive(true);

            Steps(-1);
        }

        if (cur_step == -1)
        {
            // Picks random indices until four points with inactive parking places are set up.
            // Activating a point's parking place excludes it from later picks, so the four are
            // distinct. The array must hold at least four such inactive points for the loop to
            // end.
            int rand_count = 4;
            do
            {
                int temp_rand   = Random.Range(0, garbage_work_point.Length);
                if (garbage_work_point[temp_rand].parking_place.activeSelf == false)
                {
                    // Puts the container back at its recorded pose; an earlier pickup may have
                    // moved it.
                    garbage_work_point[temp_rand].container.position = garbage_work_point[temp_rand].pos_container;
                    garbage_work_point[temp_rand].container.rotation = garbage_work_point[temp_rand].rot_container;

                    // Steps 5 and 7 reset this tag to "Untagged" when they withdraw the point.
                    garbage_work_point[temp_rand].container.gameObject.tag      = "Pick_up";

                    if (garbage_work_point[temp_rand].garbage.activeSelf == false)
                        garbage_work_point[temp_rand].garbage.SetActive(true);

                    garbage_work_point[temp_rand].radar_target.Add_Remove_Target(true);
                    garbage_work_point[temp_rand].parking_place.transform.Find("pointer").gameObject.SetActive(true);

                    garbage_work_point[temp_rand].parking_place.gameObject.SetActive(true);
                    rand_count--;
                }


            } while (rand_count > 0);

            // Hides the dump in case this round follows a dump visit.
            if (dump_parking_place.activeSelf)
                dump_parking_place.SetActive(false);

            Steps(0);
        }

        if (cur_step == 0)
        {
            // Step 0: guides the player back to the truck. After expiry, it also removes the dump
            // radar marker and shows the fail text.
            if (!temp_arrow.gameObject.activeSelf) temp_arrow.gameObject.SetActive(true);
            temp_arrow.Pos_target           = car.gameObject;
            temp_arrow.Height_offset        = 5f;

            car_enter_triggers[0].SetActive(true);
            car_enter_triggers[1].SetActive(true);

            message_manager.cur_id_text     = 0;
            car_radar_target.Add_Remove_Target(true);

            if (!isTimeGone)
            {
                message_manager.SendMessage_text(false, this, 0, false);
            }
            else
            {
                if (radar_target_parking.isAdded_to_radar)
                    radar_target_parking.Add_Remove_Target(false);

                message_manager.cur_id_text = 0;
                message_manager.SendMessage_text(false, this, 0, false);
                message_manager.SendMessage_text_fail();
            }

            // Parking checks go back to the truck's wheel points.
            GetRay(0);
        }

        if (cur_step == 1)
        {
            if (temp_arrow.gameObject.activeSelf) temp_arrow.gameObject.SetActive(false);

            // A full truck skips the points and goes to the dump (step 5).
            if (image_load.fillAmount == 1f)
            {
                Steps(5);
            }
            else
                message_manager.SendMessage_text(false, this, 0, false);
        }

        // Step 2: the truck is parked at the point. The player is forced out, and the enter
        // triggers are turned off until the container is loaded. Hiding the point's parking place
        // also makes it eligible for a later round.
        if (cur_step == 2)
        {
            if (!temp_arrow.gameObject.activeSelf) temp_arrow.gameObject.SetActive(true);
            temp_arrow.Pos_target = garbage_work_point[cur_id_point].container.gameObject;
            temp_arrow.Height_offset = 2f;

            car_enter_triggers[0].SetActive(false);
            car_enter_triggers[1].SetActive(false);
            scr_GameControl.GetOutVehicle();

            garbage_work_point[cur_id_point].parking_place.SetActive(false);
            parking_place_container.gameObject.SetActive(false);

            message_manager.cur_id_text     = 2;
            message_manager.SendMessage_text(false, this, 0, false);

            // Parking checks now use the container's four Ray_point children, so step 3 finishes
            // when the container stands on the truck's spot.
            GetRay(1);
        }

        if (cur_step == 3)
        {
            if (!temp_arrow.gameObject.activeSelf) temp_arrow.gameObject.SetActive(true);
            temp_arrow.Pos_target = parking_place_container.gameObject;
            temp_arrow.Height_offset = 3f;

            // The drop spot is snapped to the ground: a ray is cast from 3 units above it,
            // straight down for up to 10 units within layer_mask, and the spot is placed 0.1 above
            // the hit point.
            parking_place_container.gameObject.SetActive(true);
            RaycastHit hit;
            if (Physics.Raycast(parking_place_container.position + Vector3.up * 3, Vector3.down, out hit, 10f, layer_mask))
            {
                parking_place_container.position    = hit.point + new Vector3(0,0.1f,0);
            }

            message_manager.SendMessage_text(false, this, 0, false);
        }

        if (cur_step == 4)
        {
            // Step 4 runs the loading branch of Disable_garbage.
            StartCoroutine(Disable_garbage());
        }

        // Step 5: the truck is full. Points still active in this round are withdrawn and the dump
        // becomes the target.
        if (cur_step == 5)
        {
            GetRay(0);

            message_manager.cur_id_text     = 4;
            message_manager.SendMessage_text(false, this, 0, false);

            dump_parking_place.SetActive(true);
            if (!temp_arrow.gameObject.activeSelf) temp_arrow.gameObject.SetActive(true);
            temp_arrow.Pos_target           = dump_parking_place.gameObject;
            temp_arrow.Height_offset        = 5.5f;
            dump_parking_place.GetComponent<Radar_target>().Add_Remove_Target(true);

            for (int i = 0; i < garbage_work_point.Length; i++)
            {
                if (garbage_work_point[i].parking_place.activeSelf == true)
                {
                    garbage_work_point[i].parking_place.SetActive(false);
                    garbage_work_point[i].radar_target.Add_Remove_Target(false);
                    garbage_work_point[i].container.gameObject.tag          = "Untagged";
                }
            }
        }

        if (cur_step == 6)
        {
            StartCoroutine(Disable_garbage());
        }

        // Step 7: time is up. Every point is withdrawn and untagged whatever its state.
        if (cur_step == 7)
        {
            isTimeGone  = true;

            GetRay(0);

            parking_place_container.gameObject.SetActive(false);
            for (int i = 0; i < garbage_work_point.Length; i++)
            {
                if (garbage_work_point[i].parking_place.activeSelf == true)
                {
                    if (garbage_work_point[i].parking_place.activeSelf == true)
                        garbage_work_point[i].parking_place.SetActive(false);
                }
                if (garbage_work_point[i].radar_target.isAdded_to_radar)
                    garbage_work_point[i].radar_target.Add_Remove_Target(false);
                garbage_work_point[i].container.gameObject.tag = "Untagged";
            }


            // In the truck, the player is sent to the dump. On foot, any carried container is put
            // down and step 0 runs; entering the truck again then leads back here.
            if (scr_VehicleCamera.enabled)
            {
                message_manager.cur_id_text = 5;
                message_manager.SendMessage_text(false, this, 0, false);

                dump_parking_place.SetActive(true);
                if (!temp_arrow.gameObject.activeSelf) 
                    temp_arrow.gameObject.SetActive(true);
                temp_arrow.Pos_target = dump_parking_place.gameObject;
                temp_arrow.Height_offset = 5.5f;
                radar_target_parking.Add_Remove_Target(true);
                radar_target_parking.radar_source.isInBorder = true;
            }
            else
            {
                if (scr_IK_Manager.is_Pick_Up)
                    scr_IK_Manager.Button_Down();
                Steps(0);
            }
        }

        // Step 8: after the final dump, the player is forced out and controls are disabled; Update
        // then waits for the on-foot camera.
        if (cur_step == 8)
        {
            if (scr_VehicleCamera.enabled)
                scr_GameControl.GetOutVehicle();

            scr_GameUI.enabled = false;
            scr_GameUI.panels.playerControl.SetActive(false);
            scr_GameUI.panels.vehicleControl.SetActive(false);
        }

        // Step 9: pays the money, shows the result, sends a phone message and tears the mission
        // down.
        if (cur_step == 9)
        {

            //Finish
            temp_arrow.gameObject.SetActive(false);

            message_manager.Hide_Message();

            anim_timer_panel    .Play("Message_Disable");
            parking.panel_parking.gameObject.SetActive(false);

            isAdded_money = true;
            scr_UI_element.Congratulation(3, money, 0);
            PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") + money);

            // An additional Congratulation call is made while the saved Garbagerexp value is 0.
            if (PlayerPrefs.GetFloat("Garbagerexp") == 0)
            {
                scr_UI_element.Congratulation(2, 0, 1);
            }

            PlayerPrefs.SetString("id_complete_aim", "0102");
            //Phone message in work story line
            scr_UI_element.SendMessage("Take_message_phone_work", "010" + (int)Mathf.Clamp(money * 0.08f, 10, 50));

            // Set before Finish so that Update stops matching any stage.
            cur_step = 100;
            Finish();
        }

        // Step 10: time ran out with nothing loaded or earned. Time_gone_empty sets cur_step to
        // 100 before its first yield, so Update does not see step 10.
        if (cur_step == 10)
        {
            isTimeGone = true;
            scr_GameUI.enabled = false;
            scr_GameUI.panels.playerControl.SetActive(false);
            scr_GameUI.panels.vehicleControl.SetActive(false);

            StartCoroutine(Time_gone_empty());
        }
    }

    /// <summary>
    /// Sets cur_step to 100, plays the warp fade, waits briefly, then calls Finish.
    /// </summary>
    private IEnumerator Finish_corroutine()
    {
        cur_step = 100;

        scr_UI_element.anim_image_warp.Play("Location_very_long");

        yield return new WaitForSeconds(0.05f);

        Finish();
    }

    /// <summary>
    /// Failure sequence behind the warp fade: the truck is pinned with drag 999 and both truck and
    /// player are put back at their finish points. After a 1 or 2 second wait, the failed panel is
    /// shown.
    /// </summary>
    private IEnumerator Time_gone_empty()
    {
        cur_step            = 100;

        scr_UI_element.anim_image_warp.Play("Location_very_long");

        yield return new WaitForSeconds(0.5f);

        temp_arrow.gameObject.SetActive(false);

        message_manager.Hide_Message_fail();


        anim_timer_panel.Play("Message_Disable");
        parking.panel_parking.gameObject.SetActive(false);

        car_Rigidbody.drag = 999;

        if (scr_PlayerCamera.enabled)
        {
            car_Rigidbody.velocity = Vector3.zero;
            car.position    = car_finish_point.position;
            car.rotation    = car_finish_point.rotation;

            // Puts down a container the player is carrying before moving the player.
            if (scr_IK_Manager.is_Pick_Up)
            {
                scr_IK_Manager.Up_Down();
            }

            scr_GameUI.player.position  = player_finish_point.position;
            scr_GameUI.player.rotation  = player_finish_point.rotation;

            yield return new WaitForSeconds(1);
        }
        else
        {
            car_Rigidbody.velocity = Vector3.zero;
            car.position    = car_finish_point.position;
            car.rotation    = car_finish_point.rotation;

            // When the player is in the truck, the triggers are turned off and the player is
            // forced out so they cannot drive away.
            car_enter_triggers[0].SetActive(false);
            car_enter_triggers[1].SetActive(false);
            scr_GameControl.GetOutVehicle();

            yield return new WaitForSeconds(2);
        }

        anim_Exam_failed.gameObject.SetActive(true);
    }

    /// <summary>
    /// Completes step 6 (dump) or step 4 (container loaded) behind a warp fade.
    /// </summary>
    private IEnumerator Disable_garbage()
    {
        if (cur_step == 6)
        {
            scr_UI_element.anim_image_warp.Play("Location_very_long");
            yield return new WaitForSeconds(0.5f);

            if (image_load.fillAmount > 0)
            {
                // Pay is addMoney times the load, truncated. For example, 230 times a full load
                // gives 230, and 230 times 0.5 gives 115.
                money = money + (int)(addMoney * image_load.fillAmount);
                if (!anim_text_add_money.gameObject.activeSelf) anim_text_add_money.gameObject.SetActive(true);
                text_cur_money.text = localization_module[0].name + ": " + money + "$";
                anim_text_add_money.GetComponent<Text>().text = "+" + (int)(addMoney * image_load.fillAmount) + "$";
                anim_text_add_money.Play("Play");
            }

            image_load.fillAmount   = 0;

            dump_parking_place.GetComponent<Radar_target>().Add_Remove_Target(false);

            if (!isTimeGone)
            {
                if (!anim_text_add_timer.gameObject.activeSelf) anim_text_add_timer.gameObject.SetActive(true);
                anim_text_add_timer.Play("Play");
                // Unloading before time runs out adds 90-4*level seconds (70 s at level 5) and
                // starts a new round through step -1; after expiry it goes to step 8 instead.
                float temp_add_time = 90 - (temp_lvl * 4);
                anim_text_add_timer.GetComponent<Text>().text = "+" + temp_add_time + " sec";
                time_manager.StartTimer(true, time_manager.time_count + temp_add_time);
                Steps(-1);
            }
            else
                Steps(8);
        }
        else
        {
            scr_UI_element.anim_image_warp.Play("Location_very_long");
            yield return new WaitForSeconds(0.5f);

            // Loading branch: the carried container is put down, and the drop spot and the point's
            // garbage are hidden.
            if (scr_IK_Manager.is_Pick_Up)
            {
                scr_IK_Manager.Up_Down();
            }

            parking_place_container.gameObject.SetActive(false);
            garbage_work_point[cur_id_point].garbage.SetActive(false);

            yield return new WaitForSeconds(0.5f);

            // Each container adds a quarter load and 50-2*level seconds, then step 0 sends the
            // player back into the truck.
            image_load.fillAmount += 0.25f;
            garbage_work_point[cur_id_point].radar_target.Add_Remove_Target(false);
            if (!anim_text_add_timer.gameObject.activeSelf) anim_text_add_timer.gameObject.SetActive(true);
            float temp_add_time = 50 - (temp_lvl * 2);
            anim_text_add_timer.GetComponent<Text>().text = "+" + temp_add_time + " sec";
            time_manager.StartTimer(true, time_manager.time_count + temp_add_time);
            anim_text_add_timer.Play("Play");
            Steps(0);
        }
    }

    /// <summary>
    /// Hands Parking the four transforms whose rays decide whether something is parked. id 0 is the
    /// truck's wheels and id 1 is the current container's ray points; the parking panel is then
    /// hidden.
    /// </summary>
    public void GetRay(int id_get)
    {

        if (id_get == 0)
        {
            parking.GetRayPoints(car_ray_points);
        }

        if (id_get == 1)
        {
            Transform[] temp_rays   = new Transform[4];
            temp_rays[0] = garbage_work_point[cur_id_point].container.Find("Ray_point_0");
            temp_rays[1] = garbage_work_point[cur_id_point].container.Find("Ray_point_1");
            temp_rays[2] = garbage_work_point[cur_id_point].container.Find("Ray_point_2");
            temp_rays[3] = garbage_work_point[cur_id_point].container.Find("Ray_point_3");
            parking.GetRayPoints(temp_rays);
        }

        parking.panel_parking.SetActive(false);
    }

    /// <summary>
    /// Records which work point the player is at, for the next pickup.
    /// </summary>
    public void Take_Message(int id_point)
    {
        cur_id_point    = id_point;
    }

    /// <summary>
    /// 0 ends the mission. 1 does the same teardown as Finish, but also removes the truck's radar
    /// marker and calls Load_mission(0) on the loader.
    /// </summary>
    public void Button_click(int id_button)
    {
        scr_UI_element.anim_image_warp.Play("Location_very_long_disable");

        if (id_button == 0)
        {
            Finish();
        }
        else
            if (id_button == 1)
        {
            scr_GameUI.enabled = true;

            // Containers without a parent are put under this object so the Destroy below removes
            // them as well.
            for (int k = 0; k < garbage_work_point.Length; k++)
            {
                if (garbage_work_point[k].container.parent == null)
                {
                    garbage_work_point[k].container.SetParent(transform);
                }

                garbage_work_point[k].radar_target.Add_Remove_Target(false);
            }

            car_radar_target.Add_Remove_Target(false);
            loader.SetActive(true);
            car_Rigidbody.drag = 0.01f;

            loader.GetComponent<Load_Garbage_mission>().Load_mission(0);

            scr_UI_element.Enable_Warps(true);
            scr_UI_element.Enable_radar_vehicle(true);
            Destroy(anim_timer_panel.gameObject);
            Destroy(parking.panel_parking);
            Destroy(anim_Exam_failed.gameObject);
            Destroy(car.gameObject);
            Destroy(gameObject);

        }
    }

    public void Skip_talk()
    {
        message_manager.Hide_Talking();
        // Once the shift has started (the intro's timer ran out), there is nothing to skip.
        if (isStartMission) return;
        // Stopping the intro wait keeps StartTimer from running step -2 a second time.
        StopCoroutine(coroutine_start_timer);
        isStartMission = true;
        scr_GameUI.isHide_Controls = false;
        Steps(-2);
    }

    /// <summary>
    /// Restores the normal game state and destroys the mission object, its truck and its moved UI panels.
    /// loader must have been set by Take_Loader before this runs.
    /// </summary>
    private void Finish()
    {
        scr_IK_Manager.Active_Mission(false);

        scr_UI_element.isMission = false;

        car_enter_triggers[0].SetActive(false);
        car_enter_triggers[1].SetActive(false);

        scr_GameUI.enabled = true;

        // Containers without a parent are put under this object so that Destroy(gameObject) also
        // removes them; each point's radar marker is cleared.
        for (int k = 0; k < garbage_work_point.Length; k++)
        {
            if (garbage_work_point[k].container.parent == null)
            {
                garbage_work_point[k].container.SetParent(transform);
            }

            garbage_work_point[k].radar_target.Add_Remove_Target(false);
        }

        loader.SetActive(true);
        // Undoes the drag of 999 that Time_gone_empty uses to pin the truck.
        car_Rigidbody.drag  = 0.01f;

        scr_GameUI.panels.button_get_in_vehicle.SetActive(false);
        scr_UI_element.Enable_Warps(true);

        scr_UI_element.Enable_radar_vehicle(true);
        Destroy(anim_timer_panel.gameObject);
        Destroy(parking.panel_parking);
        Destroy(anim_Exam_failed.gameObject);
        Destroy(car.gameObject);
        Destroy(gameObject);

    }

    public void Take_Loader(GameObject _temp_loader)
    {
        loader  = _temp_loader;
    }

    //--------------------------For build
    public Transform garbage_work_points_take;
    /// <summary>
    /// Editor context menu: for each child of garbage_work_points_take, renames it point_k and
    /// fills entry k from its Garbage_container and Parking children, recording the container's
    /// starting pose. garbage_work_point must be at least as long as the child count.
    /// </summary>
    [ContextMenu("Take_points")]
    public void Take_resources()
    {
        for (int k = 0; k < garbage_work_points_take.childCount; k ++)
        {
            garbage_work_points_take.GetChild(k).name = "point_" + k;
            garbage_work_point[k].container         = garbage_work_points_take.GetChild(k).Find("Garbage_container");
            garbage_work_point[k].container.tag     = "Untagged";
            garbage_work_point[k].pos_container     = garbage_work_point[k].container.position;
            garbage_work_point[k].rot_container     = garbage_work_point[k].container.rotation;
            garbage_work_point[k].radar_target      = garbage_work_point[k].container.gameObject.GetComponent<Radar_target>();
            garbage_work_point[k].garbage           = garbage_work_point[k].container.Find("Garbage").gameObject;
            garbage_work_point[k].parking_place     = garbage_work_points_take.GetChild(k).Find("Parking").gameObject;
        }
    }
}
