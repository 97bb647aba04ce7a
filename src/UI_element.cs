/*
 * Drives the in-game HUD: a world clock that sets lighting, skybox and reflective material
 * colours, an animated money counter, a timed reward button backed by ads, and a queued
 * congratulation panel. Start reads the saved hour, money and licence states, and Update then runs
 * the clock, counter and reward timer every frame. Money changes are written to PlayerPrefs only,
 * for example through add_Money. The counter notices them once it has caught up with its last
 * target and re-reads the store. Congratulations arriving while the panel is open wait in three
 * parallel arrays until Button_ok_cong shows the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_element : MonoBehaviour {

	private GameUI scr_GameUI;

	public GameObject ButtonTakeMoney;

	/// <summary>
	/// Light values computed by time_world while isDayColorEdit is false. Enable_change_light
	/// applies them when lighting edits are turned back on.
	/// </summary>
	private Color temp_day_color;
	private float temp_dir_intens;
	[HideInInspector]
	public bool isDayColorEdit = true;
	[HideInInspector]
	public bool isCanLerp_money = true;
	public float speed_time;
	private float timeAddFreeMoney;
	[HideInInspector]
	public float player_money_temp;
	/// <summary>
	/// The clock is static so Set_World_Time can change it from anywhere. Minutes run from 0 up to
	/// 59, and then the hour advances.
	/// </summary>
	public static float time_world_m, time_world_h;
	/// <summary>
	/// Whole minute last written to text_time_world. The label is rebuilt only when this changes.
	/// </summary>
	private int old_time;
	[HideInInspector]
	public int player_money;

	public Sprite[] sprites_congratulation;
	public Light dir_Light;
	public Sprite[] sprite_works;
	public Text text_player_money, text_player_money_add, text_time_world, text_message, text_talking;
	public Material sky_day, sky_night;
	public Color color_day, color_night, color_add_money, color_remove_money;

	public Image image_drive_vehicle, TimeFreeMoney;


	public RectTransform panel_congratulation, panel_wasted;
	public Button button_congratulation_ok;
	public RectTransform panel_Driving_Licence_back, panel_Driving_Licence_front;
	public Animator anim_Driving_Licence, anim_image_warp, anim_player_money_add;
	private bool isDriving_Licence_back;

	[System.Serializable]
	public class Driving_licence_sources {
		public Text[] my_licences, cong_licences, my_name, my_first_name;
		public Image[] image_icon;
		public Animator anim_driving_licence_cong;
		private int[] licence_state;
		public Text text_congratulation, text_cong_des, text_money, text_cong_ok;
		public Image image_cong_money, image_cong_work, image_plus, image_arrow, image_licence, image_buy_building, image_dream;
		[HideInInspector]
		public Sprite sprite_buy_building;
		[HideInInspector]
		public string name_buy_building;
		// Start_driving_licences in Start
		public void Start_driving_licences () {
			licence_state = new int[cong_licences.Length];
			for (int i = 0; i < cong_licences.Length; i++) {
				licence_state[i] = PlayerPrefs.GetInt("DrLicence" + i);

				if (licence_state[i] == 2) {
					licence_state[i] = 3;
					PlayerPrefs.SetInt("DrLicence" + i, 3);
				}

				if (licence_state[i] == 1 || licence_state[i] == 0) {
					my_licences[i].gameObject.SetActive(false);
					cong_licences[i].gameObject.SetActive(false);
				}
			}
		}

	}
	public Driving_licence_sources driving_licence_sources;


	public AudioSource audioSorce_money;
	public AudioClip[] audio_clip_money;

	[HideInInspector]
	public bool isMission;

	[HideInInspector]
	public GameObject mission_obj;

	public GameObject player;
	[Tooltip("0 - мопед")]
	public GameObject[] player_vehicles;
	public static GameObject player_vehicles_current;
	[HideInInspector]
	public GameObject temp_room;

	public LookAtTargetController scr_arrow;

	public Radar_target[] warps;
	public LayerMask[] layer_masks;
	public RCCSkidmarks skidmarks;

	public Transform[] tut_radar_objects;

	public Localization_module[] localization_modules;
	public Localization_module[] localization_modules_billing;

	public Material[] materials_day_time;
	/// <summary>
	/// Two reflect colours, index 0 for noon and index 1 for midnight, set in Start.
	/// </summary>
	private Color[] color_material_day_time = new Color[2];
	/// <summary>
	/// Seven-slot queue for congratulations that arrive while the panel is already showing. An id
	/// of 0 marks a free slot, so id_cong 0 cannot be queued.
	/// </summary>
	private int[] congr_turn_id = new int[7], congr_turn_money = new int[7], congr_turn_sprite = new int[7];

	void Start () {
		color_material_day_time[0] = new Color(0.36f, 0.36f, 0.36f, 0.5f);
		color_material_day_time[1] = new Color(0.109f, 0.109f, 0.109f, 0.5f);


		for (int i = 0; i < localization_modules.Length; i++) {
			localization_modules[i].Initialization();
		}
		for (int i = 0; i < localization_modules_billing.Length; i++) {
			localization_modules_billing[i].Initialization();
		}
		time_world_h = PlayerPrefs.GetFloat("time_world_h");
		// The minute starts at 59 so the very first Update rolls into the next hour. That rollover
		// applies lighting and skybox for the loaded hour immediately.
		time_world_m = 59;

		player_money = PlayerPrefs.GetInt("player_money");
		player_money_temp = player_money;
		text_player_money.text = "$" + Mathf.Round(player_money_temp);
		scr_GameUI = GetComponent<GameUI>();
		driving_licence_sources.Start_driving_licences();

		// layerCullDistances returns an array, so the edited array is assigned back to the camera
		// for the new distances to take effect.
		float[] distances = Camera.main.layerCullDistances;
		distances[15] = 130;
		distances[16] = 80;
		distances[17] = 45;
		Camera.main.layerCullDistances = distances;

		isCanLerp_money = true;
		isDayColorEdit = true;
		StartCoroutine ( ChecAds() );

		// The first free-money offer comes after 60 seconds. Later waits are 180 seconds, set in
		// ShowAdsTakeMoney.
		timeAddFreeMoney = 60;

	}

	/// <summary>
	/// Waits one second before asking for an interstitial, and only when the noAds flag is 0.
	/// </summary>
	IEnumerator ChecAds() {
		yield return new WaitForSeconds (1);

		if (PlayerPrefs.GetInt("noAds") == 0) {
			MobileAdsScr.AdsBuild.RequestInterstitial();
		}
		

	}

	void Update () {
		time_world ();
		Player_money ();
		AddFreeMoney ();
	}
	public static void Set_World_Time ( int _h, int _m ) {
		time_world_h = _h;
		time_world_m = _m;
	}
	/// <summary>
	/// Only the hour is saved. The minute restarts at 59 on the next Start.
	/// </summary>
	void OnDestroy () {
		PlayerPrefs.SetFloat ("time_world_h", time_world_h);
	}


	/// <summary>
	/// Counts the timer down each frame and fills TimeFreeMoney as it runs. Once the timer is at or
	/// below zero, it requests a rewarded video and shows ButtonTakeMoney, but only if the button
	/// is hidden and ads are allowed. With noAds set, the button never appears.
	/// </summary>
	void AddFreeMoney () {
		if (timeAddFreeMoney > 0) {
			timeAddFreeMoney -= Time.deltaTime;
			TimeFreeMoney.fillAmount = 1-(timeAddFreeMoney / 180);
			
		}
		else if (!ButtonTakeMoney.activeSelf && PlayerPrefs.GetInt("noAds") == 0) {
			MobileAdsScr.AdsBuild.RequestRewardBasedVideo ();
			ButtonTakeMoney.SetActive(true);
		}
	}

	/// <summary>
	/// Starts the rewarded video and restarts the 180-second wait. The reward itself is granted
	/// separately through SuccessfullyAds.
	/// </summary>
	public void ShowAdsTakeMoney() {

		if (PlayerPrefs.GetInt("noAds") == 0) {
			MobileAdsScr.AdsBuild.ShowRewardBasedVideo ();
			timeAddFreeMoney = 180;
			ButtonTakeMoney.SetActive(false);
			
		}
	}

	/// <summary>
	/// Adds 250 to the stored money. The HUD picks this up on a later frame through Player_money's
	/// reload branch.
	/// </summary>
	public void SuccessfullyAds() {
		add_Money(250);

	}

	/// <summary>
	/// Frozen while a congratulation is open (isCanLerp_money false). When the shown and target
	/// amounts are equal, it re-reads the stored money so changes made by add_Money appear. When
	/// they differ, it starts the popup only from the add_money_hide state, which keeps the sound
	/// and label from restarting every frame.
	/// </summary>
	void Player_money () {
		
		if (isCanLerp_money) {
			if (player_money_temp != player_money) {

				AnimatorStateInfo animationState = anim_player_money_add.GetCurrentAnimatorStateInfo(0);
				if (animationState.IsName("add_money_hide")) {
					anim_player_money_add.SetBool ("isExit", false);
					if (player_money_temp < player_money) {
						text_player_money_add.color = color_add_money;
						// The label shows the whole gap at the start. For example, going from 100
						// to 350 shows "+$250" with the gain colour and clip 0.
						text_player_money_add.text = "+$" + Mathf.Round(player_money - player_money_temp);
						audioSorce_money.clip = audio_clip_money [0];
					} else {
						text_player_money_add.color = color_remove_money;
						text_player_money_add.text = "-$" + Mathf.Round(player_money_temp - player_money);
						audioSorce_money.clip = audio_clip_money [1];
					}
					audioSorce_money.Play ();
					anim_player_money_add.Play ("add");
				}
				// Moves the shown value part of the way toward the target each frame, using a rate
				// of twice the frame time. It therefore slows down as it closes in and only snaps
				// to the exact value below.
				player_money_temp = Mathf.Lerp (player_money_temp, player_money, Time.deltaTime * 2);
				// Within 5 of the target, it waits until the "add" animation has played through
				// once. It then hides the popup and snaps to the target, which ends the animation
				// cycle.
				if (Mathf.Abs(player_money_temp - player_money) < 5) {
					if (anim_player_money_add.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) {
						anim_player_money_add.SetBool ("isExit", true);
						anim_player_money_add.Play ("add_money_hide");
						player_money_temp = player_money;
					}
				}
				text_player_money.text = "$" + Mathf.Round(player_money_temp);
			} else {
				player_money = PlayerPrefs.GetInt("player_money");
			}
		}
	}

	/// <summary>
	/// Shows the first localisation string as a warning in the money popup and plays clip 2. It
	/// leaves the money values alone.
	/// </summary>
	public void Not_enough_player_money () {
		text_player_money_add.color = color_remove_money;
		text_player_money_add.text = localization_modules [0].name;
		anim_player_money_add.Play ("add");

		audioSorce_money.clip = audio_clip_money [2];
		audioSorce_money.Play ();
	}
	/// <summary>
	/// Advances minutes by frame time divided by speed_time, so one game minute lasts speed_time
	/// real seconds. Each rollover recomputes the lighting from the hour h. Up to 12 it blends with
	/// t = 1 - h/12, and after 12 with t = 2 - h/12. At h=6, t=0.5 gives intensity 0.45; at h=12,
	/// t=0 gives 0.9 and color_day; at h=18, t=0.5 gives 0.45 again.
	/// </summary>
	void time_world () {
		time_world_m += Time.deltaTime / speed_time;
		if (time_world_m >= 59) {
			time_world_h += 1;
			time_world_m = 0;

			if (isDayColorEdit) {
				if (time_world_h <= 12) {
					dir_Light.intensity = Mathf.Lerp (0.9f, 0, 1 - (time_world_h / 12));
					RenderSettings.ambientSkyColor = Color.Lerp (color_day, color_night, 1 - (time_world_h / 12));
				}	else {
					dir_Light.intensity = Mathf.Lerp (0, 0.9f, 2 - (time_world_h / 12));
					RenderSettings.ambientSkyColor = Color.Lerp (color_night, color_day, 2 - (time_world_h / 12));
				}
			} else {
				// Lighting edits are turned off, so the values are only stored, to be restored
				// later by Enable_change_light.
				if (time_world_h <= 12) {
					temp_dir_intens = Mathf.Lerp (0.9f, 0, 1 - (time_world_h / 12));
					temp_day_color = Color.Lerp (color_day, color_night, 1 - (time_world_h / 12));
				}	else {
					temp_dir_intens = Mathf.Lerp (0, 0.9f, 2 - (time_world_h / 12));
					temp_day_color = Color.Lerp (color_night, color_day, 2 - (time_world_h / 12));
				}
			}

			if (time_world_h <= 12) {
				for (int i = 0; i < materials_day_time.Length; i++) {
					materials_day_time[i].SetColor ("_ReflectColor", Color.Lerp (color_material_day_time[0], color_material_day_time[1], 1 - (time_world_h / 12)));
				}
			}	else {
				for (int i = 0; i < materials_day_time.Length; i++) {
					materials_day_time[i].SetColor ("_ReflectColor", Color.Lerp (color_material_day_time[1], color_material_day_time[0], 2 - (time_world_h / 12)));
				}
			}



			// The day skybox covers hours 7 through 19, and the night skybox covers the rest.
			if (time_world_h >= 7 & time_world_h < 20) {
				RenderSettings.skybox = sky_day;
			} else {
				RenderSettings.skybox = sky_night;
			}
			// The hour reaches 24 before wrapping, so the lighting above is computed for 24 (t =
			// 0, full night) and the clock then shows 0.
			if (time_world_h >= 24) {
				time_world_h = 0;
			}
		}
		if (old_time != (int)time_world_m) {
			// Pads the minute to two digits but not the hour, for example "7:05".
			if (time_world_m < 10) {
				text_time_world.text = time_world_h + ":0" + (int)time_world_m;
			}	else {
				text_time_world.text = time_world_h + ":" + (int)time_world_m;
			}
			old_time = (int)time_world_m;
		}
	}
	/// <summary>
	/// Passes the button index to the current room object by SendMessage. It does nothing when no
	/// room is set.
	/// </summary>
	public void Button_temp_room ( int i ) {
		if (temp_room) {
			temp_room.SendMessage ("Button_message", i);
		}
	}

	public void Enable_Warps (bool isEnable) {
		for (int i = 0; i < warps.Length; i++) {
			warps[i].gameObject.SetActive(isEnable);
			warps[i].radar_source.radar_icon.gameObject.SetActive(isEnable);
		}
	}

	/// <summary>
	/// Skips empty vehicle slots. Every vehicle present needs a Radar_target component.
	/// </summary>
	public void Enable_radar_vehicle (bool isEnable) {
		for (int i = 0; i < player_vehicles.Length; i++) {
			if (player_vehicles[i]) {
				if (isEnable) {
					player_vehicles[i].GetComponent<Radar_target>().Enable();
				} else {
					player_vehicles[i].GetComponent<Radar_target>().Disable_non_deactive();
				}
			}
		}
	}

	/// <summary>
	/// Turning edits off stores the current light and forces full daylight (intensity 0.9,
	/// color_day). Turning them back on applies the stored values, which time_world has kept
	/// updating meanwhile.
	/// </summary>
	public void Enable_change_light ( bool is_enable ) {
		isDayColorEdit = is_enable;

		if (is_enable) {
			RenderSettings.ambientSkyColor = temp_day_color;
			dir_Light.intensity = temp_dir_intens;
		} else {
			temp_day_color = RenderSettings.ambientSkyColor;
			temp_dir_intens = dir_Light.intensity;

			dir_Light.intensity = 0.9f;
			RenderSettings.ambientSkyColor = color_day;

		}
	}

	/// <summary>
	/// id_mask indexes layer_masks and must be within its length.
	/// </summary>
	public void Camera_render_mask ( int id_mask ) {
		Camera.main.cullingMask = layer_masks[id_mask];
	}

	/// <summary>
	/// Freezes the money counter and then shows or queues the panel. The panel is the grandparent
	/// of anim_driving_licence_cong. If it is hidden, it is shown for the given id; if it is open,
	/// the request goes into the first free queue slot. When all seven slots are full, the request
	/// is dropped.
	/// </summary>
	public void Congratulation ( int id_cong, int _money, int id_sprite ) {
		isCanLerp_money = false;

		if (!driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.activeSelf) {
			button_congratulation_ok.gameObject.SetActive (false);

			// For the licence case, the OK button stays hidden until licence_enable finishes,
			// which takes about three seconds.
			if (id_cong == 1) {
				driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.SetActive (true);
				driving_licence_sources.anim_driving_licence_cong.gameObject.SetActive (true);
				driving_licence_sources.image_licence.gameObject.SetActive (true);
				driving_licence_sources.text_cong_des.text = localization_modules [5].name + " !";
				StartCoroutine ( licence_enable () );
				PlayerPrefs.SetString("id_complete_aim", "0003");
			}
			if (id_cong == 2) {
				driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.SetActive (true);
				driving_licence_sources.image_cong_work.gameObject.SetActive (true);
				driving_licence_sources.image_plus.gameObject.SetActive (true);
				driving_licence_sources.image_cong_work.sprite = scr_GameUI.phone_work_info_elements[id_sprite].sprite_icon_work;
				driving_licence_sources.text_cong_des.text = localization_modules [1].name + " !";
				button_congratulation_ok.gameObject.SetActive (true);
				PlayerPrefs.SetString("id_complete_aim", "0000");
			}
			if (id_cong == 3) {
				driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.SetActive (true);
				driving_licence_sources.image_cong_money.sprite = sprites_congratulation [0];
				driving_licence_sources.image_cong_money.gameObject.SetActive (true);
				driving_licence_sources.text_cong_des.text = localization_modules [2].name + " !";
				button_congratulation_ok.gameObject.SetActive (true);
			}
			if (id_cong == 4) {
				driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.SetActive (true);
				driving_licence_sources.image_cong_work.sprite = scr_GameUI.phone_work_info_elements[id_sprite].sprite_icon_work;
				driving_licence_sources.image_cong_work.gameObject.SetActive (true);
				driving_licence_sources.image_arrow.gameObject.SetActive (true);
				driving_licence_sources.text_cong_des.text = localization_modules [3].name + " !";
				button_congratulation_ok.gameObject.SetActive (true);
				PlayerPrefs.SetString("id_complete_aim", "0001");
			}
			if (id_cong == 5) {
				driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.SetActive (true);
				driving_licence_sources.image_buy_building.sprite = driving_licence_sources.sprite_buy_building;
				driving_licence_sources.image_buy_building.gameObject.SetActive (true);
				driving_licence_sources.text_cong_des.text = localization_modules [4].name + driving_licence_sources.name_buy_building + " !";
				button_congratulation_ok.gameObject.SetActive (true);
				PlayerPrefs.SetString("id_complete_aim", "0403");
			}
			if (id_cong == 6) {
				driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.SetActive (true);
				driving_licence_sources.image_dream.sprite = driving_licence_sources.sprite_buy_building;
				driving_licence_sources.image_dream.gameObject.SetActive (true);
				driving_licence_sources.text_cong_des.text = driving_licence_sources.name_buy_building;
				button_congratulation_ok.gameObject.SetActive (true);
			}
			// A money amount of 0 or less hides the amount label.
			if (_money > 0) {
				driving_licence_sources.text_money.gameObject.SetActive (true);
				driving_licence_sources.text_money.text = _money + "$";
			}	else {
				driving_licence_sources.text_money.gameObject.SetActive (false);
			}
		} else {
			for (int i = 0; i < congr_turn_id.Length; i++) {
				if (congr_turn_id[i] == 0) {
					congr_turn_id[i] = id_cong;
					congr_turn_money[i] = _money;
					congr_turn_sprite[i] = id_sprite;
					break;
				}
			}

		}
	}
	/// <summary>
	/// Hides the panel and every congratulation image, then resumes the money counter. It then
	/// shows the lowest-index queued entry and frees its slot. Because the panel is hidden by then,
	/// that Congratulation call displays it rather than queuing it again.
	/// </summary>
	public void Button_ok_cong () {
		scr_GameUI.panels.miniMap.SetActive (true);
		driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.SetActive (false);
		driving_licence_sources.anim_driving_licence_cong.gameObject.SetActive (false);
		driving_licence_sources.image_arrow.gameObject.SetActive(false);
		driving_licence_sources.image_cong_money.gameObject.SetActive (false);
		driving_licence_sources.image_cong_work.gameObject.SetActive (false);
		driving_licence_sources.image_plus.gameObject.SetActive (false);
		driving_licence_sources.image_licence.gameObject.SetActive (false);
		driving_licence_sources.image_buy_building.gameObject.SetActive (false);
		driving_licence_sources.image_dream.gameObject.SetActive (false);

		isCanLerp_money = true;


		for (int i = 0; i < congr_turn_id.Length; i++) {
			if (congr_turn_id[i] > 0) {
				Congratulation (congr_turn_id[i], congr_turn_money[i], congr_turn_sprite[i]);
				congr_turn_id[i] = 0;
				congr_turn_money[i] = 0;
				congr_turn_sprite[i] = 0;
				break;
			}
		}
	}

	public void Button_Rotate_Driving_Licence () {
		if (!isDriving_Licence_back) {
			anim_Driving_Licence.Play ("rotate_Driving_Licence_back");
		}	else {
			anim_Driving_Licence.Play ("rotate_Driving_Licence_front");
		}
		isDriving_Licence_back = !isDriving_Licence_back;
	}

	/// <summary>
	/// First shows all licences already in state 3. After two seconds it flips the card, and one
	/// second later it reveals only the first licence in state 2 and stores it as 3. Only then does
	/// it enable OK.
	/// </summary>
	IEnumerator licence_enable () {
		for (int i = 0; i < driving_licence_sources.cong_licences.Length; i++) {
			if (PlayerPrefs.GetInt("DrLicence" + i) == 3) {
				driving_licence_sources.cong_licences[i].gameObject.SetActive (true);
				driving_licence_sources.my_licences[i].gameObject.SetActive (true);
			}
		}
		yield return new WaitForSeconds (2);
		driving_licence_sources.anim_driving_licence_cong.Play ("rotate_Driving_Licence_back");
		yield return new WaitForSeconds (1);
		for (int i = 0; i < driving_licence_sources.cong_licences.Length; i++) {
			if (PlayerPrefs.GetInt("DrLicence" + i) == 2) {
				driving_licence_sources.cong_licences[i].gameObject.SetActive (true);
				driving_licence_sources.my_licences[i].gameObject.SetActive (true);
				PlayerPrefs.SetInt("DrLicence" + i, 3);
				break;
			}
		}
		button_congratulation_ok.gameObject.SetActive (true);
	}

	/// <summary>
	/// Shows an interstitial when ads are allowed and reloads the scene by name.
	/// </summary>
	public void Reload_lvl () {
		if (PlayerPrefs.GetInt("noAds") == 0) {
			MobileAdsScr.AdsBuild.ShowInterstitial();
		}
		SceneManager.LoadScene("SmallCityTouch");

	}


	/// <summary>
	/// Writes only to PlayerPrefs. The displayed values follow through Player_money once the
	/// counter is idle.
	/// </summary>
	public void add_Money ( int _money ) {
		PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") + _money);
	}
	/// <summary>
	/// Stores a set of body and clothing values and then asks the player object to reload its
	/// clothes, so the new keys must be written first.
	/// </summary>
	public void add_Build_demands () {
		PlayerPrefs.SetFloat ("Muscles", 0.9f);
		PlayerPrefs.SetString ("id_header", "Hat_" + 3);
		PlayerPrefs.SetInt ("hat3", 1);
		PlayerPrefs.SetInt ("hat5", 1);
		PlayerPrefs.SetInt ("id_body" + 1, 6);
		PlayerPrefs.SetInt ("shirt" + 6, 1);
		player.SendMessage ("Load_Clothes");
	}

	public void Save_steal_tuttorial () {
		PlayerPrefs.SetInt ("Thieflvl", 1);
		PlayerPrefs.SetInt ("tut_steal", 0);
	}

	/// <summary>
	/// Unlike Remove_licencies, this updates the visible licence texts right away as well as the
	/// stored states.
	/// </summary>
	public void add_all_licencies () {
		PlayerPrefs.SetInt("buy_car", 1);
		PlayerPrefs.SetInt("buy_car_" + 0, 1);
		for (int i = 0; i < driving_licence_sources.cong_licences.Length; i++) {
			driving_licence_sources.cong_licences[i].gameObject.SetActive (true);
			driving_licence_sources.my_licences[i].gameObject.SetActive (true);
			PlayerPrefs.SetInt("DrLicence" + i, 3);
		}
	}

	/// <summary>
	/// Only resets the stored states to 0. The licence texts are hidden by Start_driving_licences
	/// on the next load.
	/// </summary>
	public void Remove_licencies () {
		for (int i = 0; i < driving_licence_sources.cong_licences.Length; i++) {
			PlayerPrefs.SetInt("DrLicence" + i, 0);
		}
	}

	/// <summary>
	/// Clears every PlayerPrefs key and has the player reload its clothes from the cleared store.
	/// It then writes starting Fat and Muscles values.
	/// </summary>
	public void Remove_all () {
		PlayerPrefs.DeleteAll ();
		player.SendMessage ("Load_Clothes");
		PlayerPrefs.SetFloat ("Fat", 0.75f);
		PlayerPrefs.SetFloat ("Muscles", 0.3f);
	}

	/// <summary>
	/// Sets shirts 0–6, pants 0–2, caps 0–3 and hats 0–3 to 0. It does not ask the player to reload
	/// clothes.
	/// </summary>
	public void Remove_all_clothes () {
		PlayerPrefs.SetInt ("shirt" + 0, 0);
		PlayerPrefs.SetInt ("shirt" + 1, 0);
		PlayerPrefs.SetInt ("shirt" + 2, 0);
		PlayerPrefs.SetInt ("shirt" + 3, 0);
		PlayerPrefs.SetInt ("shirt" + 4, 0);
		PlayerPrefs.SetInt ("shirt" + 5, 0);
		PlayerPrefs.SetInt ("shirt" + 6, 0);
		PlayerPrefs.SetInt ("pant" + 0, 0);
		PlayerPrefs.SetInt ("pant" + 1, 0);
		PlayerPrefs.SetInt ("pant" + 2, 0);
		PlayerPrefs.SetInt ("cap" + 0, 0);
		PlayerPrefs.SetInt ("cap" + 1, 0);
		PlayerPrefs.SetInt ("cap" + 2, 0);
		PlayerPrefs.SetInt ("cap" + 3, 0);
		PlayerPrefs.SetInt ("hat" + 0, 0);
		PlayerPrefs.SetInt ("hat" + 1, 0);
		PlayerPrefs.SetInt ("hat" + 2, 0);
		PlayerPrefs.SetInt ("hat" + 3, 0);
	}
}
