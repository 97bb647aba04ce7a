/*
 * Handles a bed or rented room where the player sleeps to move world time forward. Entering the
 * trigger opens a panel and, on the next Update, prices the choices: sleep until 7am, until 7pm,
 * or for a flat 7 hours. sleep_time charges for rented rooms, speeds up world time, adds energy
 * and starts camera 0 of the Mission_Cameras through Sleep_action. Update then counts the hours
 * down and, at zero, restores the time speed and the player's view and position. Button_menu
 * closes the panel and gives back control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class sleep : MonoBehaviour
{
    public GameObject point_camera;
    public GameObject panel_sleep;
    public bool player_house;

    /// <summary>
    /// Normal time speed, read in Start and put back when sleep ends.
    /// </summary>
    float speed_time;
    float price_7am, price_7pm;
    float timer_sleep;
    float timer_sleep_temp;
    /// <summary>
    /// 0 means no sleep is running; during sleep it holds the chosen option plus one.
    /// </summary>
    float time_sleep; // проверяет есть ли сон, включает функция тоже
    bool calc_price;

    public Text text_price_7am, text_price_7pm, text_price_7clock;
    UI_element UI_element_scr;
    Camera main_cam;

    /// <summary>
    /// Price and length in hours of the flat sleep option.
    /// </summary>
    float price_7clock = 7;

    public Mission_Cameras camera_manager;

    public Localization_module[] localization_module;

    Warp_Room scr_warp_room;

    void Start()
    {

        for (int i = 0; i < localization_module.Length; i++)
        {
            localization_module[i].Initialization();
        }

        camera_manager.Initialization(null, this);

        scr_PlayerCamera = Camera.main.GetComponent<PlayerCamera>();
        UI_element_scr = Camera.main.GetComponent<UI_element>();
        speed_time = UI_element_scr.speed_time;
        main_cam = Camera.main;

        if (panel_sleep)
        {
            panel_sleep.transform.SetParent(UI_element_scr.text_player_money.transform.parent);
            // Sibling index 0 draws the panel behind the other elements under the money text's
            // parent.
            panel_sleep.transform.SetSiblingIndex(0);
            panel_sleep.transform.position = new Vector3(1, 1, 1);
            panel_sleep.transform.localScale = new Vector3(1, 1, 1);
            panel_sleep.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }

        // The Warp_Room must be a child of this object's parent; it is switched back on when sleep
        // ends.
        scr_warp_room = transform.parent.GetComponentInChildren<Warp_Room>();
        // Rented rooms use camera 0 with a fade to black at start and end, aimed at points taken
        // from the warp room's Point2 children.
        if (!player_house)
        {
            camera_manager.cameras[0].isBlack_in_Start = true;
            camera_manager.cameras[0].isBlack_in_Finish = true;
            camera_manager.cameras[0].speed_camera = 0.2f;
            camera_manager.cameras[0].close_dist = 0.0001f;
            camera_manager.cameras[0].transforms[0] = scr_warp_room.Point2.transform.GetChild(1);
            camera_manager.cameras[0].transforms[1] = scr_warp_room.Point2.transform.GetChild(2);

        }
    }
    void Update()
    {
        // Runs every frame so the camera manager can drive its camera moves.
        camera_manager.Comparison();

        // Prices are worked out once after each trigger entry, when calc_price is reset.
        if (!calc_price)
        {
            // Price equals the hours left until 7, wrapping past midnight: at hour 22 the cost is
            // 24 - 22 + 7 = 9.
            if (UI_element.time_world_h < 7)
            {
                price_7am = 7f - UI_element.time_world_h;
            }
            else
            {
                price_7am = 24f - UI_element.time_world_h + 7f;
            }
            text_price_7am.text = price_7am + "$";

            // Same for 19: at hour 10 the cost is 19 - 10 = 9, at hour 21 it is 24 - 21 + 19 = 22.
            if (UI_element.time_world_h < 19)
            {
                price_7pm = 19f - UI_element.time_world_h;
            }
            else
            {
                price_7pm = 24f - UI_element.time_world_h + 19f;
            }

            text_price_7pm.text = price_7pm + "$";
            text_price_7clock.text = price_7clock + "$";

            calc_price = true;
        }

        if (time_sleep != 0)
        {
            // Dividing by the lowered speed_time makes 60 units pass quickly: at 0.01 one unit of
            // timer_sleep goes by every 0.6 seconds, at 0.017 about every 1.02 seconds.
            timer_sleep_temp += Time.deltaTime / UI_element_scr.speed_time;

            if (timer_sleep_temp >= 60)
            {
                timer_sleep_temp = 0;
                timer_sleep -= 1;
            }

            // конец таймера сна

            if (timer_sleep <= 0)
            {
                // Sleep is over: the time speed cached in Start comes back, and the minutes are
                // zeroed so the clock reads a whole hour.
                UI_element_scr.speed_time = speed_time;
                UI_element.time_world_m = 0;


                // Cleared first, so this block runs only once per sleep.
                time_sleep = 0;

                camera_manager.Stop_Lerp_Camera(0);
                camera_manager.cameras[0].cur_camera = 0;
                camera_manager.cameras[0].is_rec_cam_pos = false;

                UI_element_scr.anim_image_warp.Play("Locate_Disable");
                // The player is placed at camera 0's after-sleep point and the camera faces
                // forward.
                camera_manager.player.position = camera_manager.cameras[0].player_pos_after.position;
                camera_manager.player.rotation = camera_manager.cameras[0].player_pos_after.rotation;
                scr_PlayerCamera.Look_camera_forward();


                //Включает время солнца
                UI_element_scr.Enable_change_light(false);


                // The warp room and its entry circle are shown again so the player can leave.
                scr_warp_room.gameObject.SetActive(true);
                scr_warp_room.transform.Find("Enter_Circle").GetComponent<MeshRenderer>().enabled = true;


                // Runs the same close step as the menu button, giving back the camera and the
                // controls.
                Button_menu(0);
            }

        }
    }

    /// <summary>
    /// 0 sleeps until 7am, 1 until 7pm and 2 for 7 hours. Rented rooms charge the price in hours as
    /// money; the player's house is free.
    /// </summary>
    public void sleep_time(int id_time_sleep)
    {
        // The ad coroutine starts before the cost check, so it runs even when the player cannot
        // pay.
        if (PlayerPrefs.GetInt("noAds") == 0)
            StartCoroutine(ChecAds());

        if (!player_house)
        {
            int money = PlayerPrefs.GetInt("player_money");


            if (id_time_sleep == 0)
            {
                // Money is compared with the float price but reduced by its cast to int; prices
                // here are whole hours.
                if (money >= price_7am)
                {

                    timer_sleep = price_7am;
                    money -= (int)price_7am;
                    PlayerPrefs.SetInt("player_money", money);
                    // Lower speed_time makes the countdown in Update run faster.
                    UI_element_scr.speed_time = 0.01f;
                    // Energy grows with the hours slept: 7 hours gives 0.071428575 × 7 ≈ 0.5, the
                    // same as the fixed 0.5 of the house's flat option.
                    UI_element_scr.GetComponent<GameUI>().scr_Objectives_manager.Add_energy(0.071428575f * price_7am);

                    Sleep_action(id_time_sleep);
                }
                else
                {
                    UI_element_scr.Not_enough_player_money();
                }
            }

            if (id_time_sleep == 1)
            {
                if (money >= price_7pm)
                {
                    timer_sleep = price_7pm;
                    money -= (int)price_7pm;
                    PlayerPrefs.SetInt("player_money", money);
                    UI_element_scr.speed_time = 0.01f;
                    UI_element_scr.GetComponent<GameUI>().scr_Objectives_manager.Add_energy(0.071428575f * price_7pm);

                    Sleep_action(id_time_sleep);
                }
                else
                {
                    UI_element_scr.Not_enough_player_money();
                }

            }

            if (id_time_sleep == 2)
            {
                if (money >= price_7clock)
                {
                    timer_sleep = price_7clock;
                    money -= (int)price_7clock;
                    PlayerPrefs.SetInt("player_money", money);
                    // The flat option uses 0.017, so each hour takes longer than in the other two
                    // options.
                    UI_element_scr.speed_time = 0.017f;
                    UI_element_scr.GetComponent<GameUI>().scr_Objectives_manager.Add_energy(0.071428575f * price_7clock);

                    Sleep_action(id_time_sleep);
                }
                else
                {
                    UI_element_scr.Not_enough_player_money();
                }
            }
        }
        else
        {
            // In the house, no money is taken and Sleep_action starts the same camera and light
            // steps afterward.
            if (id_time_sleep == 0)
            {
                timer_sleep = price_7am;
                UI_element_scr.speed_time = 0.01f;

                // Check missions
                UI_element_scr.GetComponent<GameUI>().scr_Objectives_manager.Add_energy(0.071428575f * price_7am);
            }

            if (id_time_sleep == 1)
            {
                timer_sleep = price_7pm;
                UI_element_scr.speed_time = 0.01f;

                // Check missions
                UI_element_scr.GetComponent<GameUI>().scr_Objectives_manager.Add_energy(0.071428575f * price_7pm);
            }

            if (id_time_sleep == 2)
            {
                // The house's flat option uses a fixed 7 hours and 0.5 energy instead of
                // price_7clock.
                timer_sleep = 7;
                UI_element_scr.speed_time = 0.017f;

                // Check missions
                UI_element_scr.GetComponent<GameUI>().scr_Objectives_manager.Add_energy(0.5f);
            }



            time_sleep = id_time_sleep + 1;


            // The main camera jumps to the sleep viewpoint before camera 0 starts its move.
            main_cam.transform.position = point_camera.transform.position;
            main_cam.transform.rotation = point_camera.transform.rotation;

            scr_PlayerCamera.enabled = false;
            panel_sleep.SetActive(false);

            Sleep_action(id_time_sleep);
        }
    }

    /// <summary>
    /// Waits briefly, requests an interstitial, then shows it two seconds later.
    /// </summary>
    IEnumerator ChecAds()
    {
        yield return new WaitForSeconds(0.1f);
        MobileAdsScr.AdsBuild.RequestInterstitial();
        yield return new WaitForSeconds(2f);
        MobileAdsScr.AdsBuild.ShowInterstitial();
    }

    void Sleep_action(int id_time_sleep)
    {
        // Storing the option plus one keeps the value nonzero even for option 0, which starts the
        // countdown in Update.
        time_sleep = id_time_sleep + 1;


        scr_PlayerCamera.enabled = false;
        panel_sleep.SetActive(false);

        // Starts camera 0 that Start set up; Update stops it when the countdown ends.
        camera_manager.Start_Lerp_Camera(0);

        panel_sleep.SetActive(false);
        // Reports the sleep objective as done through PlayerPrefs.
        PlayerPrefs.SetString("id_complete_aim", "0002");

        // Turns on the day-light change while time runs fast; the end of sleep in Update turns it
        // off again.
        UI_element_scr.Enable_change_light(true);


    }

    PlayerCamera scr_PlayerCamera;
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {

            panel_sleep.SetActive(true);
            // Clearing these makes the next Update price the options again and cancels any
            // leftover countdown.
            calc_price = false;
            timer_sleep_temp = 0;
            time_sleep = 0;

            // camera_pos is optional; when set, the view jumps to it and the player camera stops
            // following.
            if (camera_pos)
            {
                // если указана позиция камеры за спиной игрока
                scr_PlayerCamera.enabled = false;
                UI_element_scr.transform.position = camera_pos.position;
                UI_element_scr.transform.rotation = camera_pos.rotation;
            }


            Camera.main.GetComponent<GameUI>().isHide_Controls = true;
            // Resets the player's fatigue on entry, before any option is chosen.
            col.GetComponent<ThirdPersonUserControl>().Restore_fatigue_value(0);
            UI_element_scr.Camera_render_mask(1);


            // In the house every option is free, so the price labels are hidden.
            if (player_house)
            {
                text_price_7am.gameObject.SetActive(false);
                text_price_7pm.gameObject.SetActive(false);
                text_price_7clock.gameObject.SetActive(false);
            }


        }
    }


    [Header("при выборе камера станет на это место")]
    public Transform camera_pos;// при выборе камера станет на это место

    /// <summary>
    /// Only id 0 does anything: it restores render mask 0, the player camera and the controls.
    /// </summary>
    public void Button_menu(int id_button)
    {
        if (id_button == 0)
        {
            UI_element_scr.Camera_render_mask(0);
            scr_PlayerCamera.enabled = true;

            Camera.main.GetComponent<GameUI>().isHide_Controls = false;
        }
    }
}
