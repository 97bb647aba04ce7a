/*
 * Runs a bed where the player sleeps until 7, until 19, or for a fixed 7 units.
 * Take_message_sleep(0) opens the choice panel and makes Update recompute both wait times once.
 * sleep_time then slows UI_element_scr.speed_time, adds energy and starts camera lerp 0. While
 * time_sleep is non-zero, Update counts timer_sleep down; when it reaches zero, it restores the
 * saved speed, zeroes the world minutes, stops the camera and closes the menu through
 * Button_menu(0).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class Sleep_home : MonoBehaviour {

	public GameObject panel_sleep, button_edit;

	public bool player_house;

	/// <summary>
	/// speed_time holds the normal game speed, read in Start, so it can be restored after sleeping.
	/// </summary>
	private float speed_time, price_7am, price_7pm = 0, price_7clock = 7;
	private float timer_sleep, timer_sleep_temp, time_sleep;
	private bool calc_price;

	private UI_element UI_element_scr;

	private Camera main_cam;

	public Mission_Cameras camera_manager;

	public Localization_module[] localization_module;

	private Warp_Room scr_warp_room;
	private PlayerCamera scr_PlayerCamera;


	// Use this for initialization
	void Start()
	{
		for (int i = 0; i < localization_module.Length; i++) {localization_module [i].Initialization ();}

		camera_manager.Initialization (null,this);

		UI_element_scr = Camera.main.GetComponent<UI_element>();
		scr_PlayerCamera = Camera.main.GetComponent<PlayerCamera>();

		speed_time = UI_element_scr.speed_time;

		main_cam = Camera.main;

		scr_warp_room = transform.GetComponentInChildren<Warp_Room>();

		// Sets camera 0 to fade at both ends and to move between children 1 and 2 of the warp
		// room's Point2.
		camera_manager.cameras [0].isBlack_in_Start = true;
		camera_manager.cameras [0].isBlack_in_Finish = true;
		camera_manager.cameras [0].speed_camera = 0.2f;
		camera_manager.cameras [0].close_dist = 0.0001f;
		camera_manager.cameras [0].transforms [0] = scr_warp_room.Point2.transform.GetChild (1);
		camera_manager.cameras [0].transforms [1] = scr_warp_room.Point2.transform.GetChild (2);
	}

	// Update is called once per frame
	void Update()
	{
		camera_manager.Comparison ();

		if (!calc_price)
		{
			// Gives the hours left until 7 and until 19, wrapping past midnight. At 22 they are
			// 24-22+7 = 9 and 24-22+19 = 21; at 5 they are 2 and 14.
			price_7am = UI_element.time_world_h < price_7clock ? (price_7clock - UI_element.time_world_h) : (24 - UI_element.time_world_h + price_7clock);
			price_7pm = UI_element.time_world_h < 19 ? (19 - UI_element.time_world_h) : (24 - UI_element.time_world_h + 19);
			calc_price = true;
		}
		if (time_sleep != 0)
		{
			// Dividing by the slowed speed makes the count run fast. At 0.01, 0.6 real seconds add
			// 60 and take one unit off timer_sleep.
			timer_sleep_temp += Time.deltaTime / UI_element_scr.speed_time;
			if (timer_sleep_temp >= 60){timer_sleep_temp = 0; timer_sleep--;}

			if (timer_sleep <= 0)
			{
				UI_element_scr.speed_time = speed_time;
				UI_element.time_world_m = 0;
				time_sleep = 0;

				camera_manager.Stop_Lerp_Camera (0);
				camera_manager.cameras [0].cur_camera = 0;
				camera_manager.cameras [0].is_rec_cam_pos = false;

				UI_element_scr.anim_image_warp.Play("Locate_Disable");
				scr_PlayerCamera.Look_camera_forward ();
				Button_menu (0);
			}
		}

	}
	public void sleep_time(int id_time_sleep)
	{
        if (PlayerPrefs.GetInt("noAds") == 0)
        {
            // The interstitial runs unless the "noAds" pref is non-zero.
            StartCoroutine(ChecAds());
        }

		if (id_time_sleep == 0)
		{
			timer_sleep = price_7am;
			UI_element_scr.speed_time = 0.01f;
			// Energy grows with the wait, at 1/14 per unit; for example, 9 units add about 0.64.
			UI_element_scr.GetComponent<GameUI> ().scr_Objectives_manager.Add_energy (1f/14f*price_7am);
		}
		if (id_time_sleep == 1)
		{
			timer_sleep = price_7pm;
			UI_element_scr.speed_time = 0.01f;
			UI_element_scr.GetComponent<GameUI>().scr_Objectives_manager.Add_energy (1f/14f * price_7pm);
		}
		if (id_time_sleep == 2)
		{
			timer_sleep = 7;
			UI_element_scr.speed_time = 0.017f;
			UI_element_scr.GetComponent<GameUI>().scr_Objectives_manager.Add_energy (0.5f);
		}

		// Stores id+1 so that even choice 0 gives a non-zero time_sleep, which Update reads as
		// sleeping.
		time_sleep = id_time_sleep + 1;
		scr_PlayerCamera.enabled = false;
		panel_sleep.SetActive(false);

		Sleep_action (id_time_sleep);
	}

    IEnumerator ChecAds()
    {
        yield return new WaitForSeconds(0.1f);

        MobileAdsScr.AdsBuild.RequestInterstitial();
        yield return new WaitForSeconds(2);
        MobileAdsScr.AdsBuild.ShowInterstitial();
    }

	void Sleep_action(int id_time_sleep)
	{
		time_sleep = id_time_sleep + 1;
		scr_PlayerCamera.enabled = false;
		panel_sleep.SetActive(false);
		camera_manager.Start_Lerp_Camera (0);
		panel_sleep.SetActive(false); 

		// Saves the id "0002" under "id_complete_aim" each time the player sleeps.
		PlayerPrefs.SetString ("id_complete_aim", "0002");
	}
	public void Take_message_sleep(int id_message)
	{
		if (id_message == 0)
		{
			button_edit.SetActive(false);
			panel_sleep.SetActive(true);
			// Clearing calc_price makes Update recompute the wait times from the clock at the
			// moment the panel opens.
			calc_price = false;
			timer_sleep_temp = 0;
			time_sleep = 0;

			UnityEngine.Camera.main.GetComponent<GameUI>().isHide_Controls = true;

			scr_PlayerCamera.target.GetComponent<ThirdPersonUserControl>().Restore_fatigue_value(0);
		}

	}
	public void Button_menu(int id_button)
	{
		if (id_button == 0)
		{
			button_edit.SetActive(true);
			panel_sleep.SetActive(false);
			scr_PlayerCamera.enabled = true;
			UnityEngine.Camera.main.GetComponent<GameUI>().isHide_Controls = false;
		}
	}
}
