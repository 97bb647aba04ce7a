/*
 * Runs a timed eating contest in which the player presses direction buttons that match a row of
 * coloured, rotated target images while two computer opponents score on a fixed bite schedule.
 * Take_Message starts it: the first time a two-part briefing runs before Start_competition, later
 * only at world hour 19 or 20. Start_competition seats everyone and runs the start_timer
 * countdown, which begins play and the AI_timer_bites chains. Update polls the timer and calls
 * Finish, then pre_finish builds the podium and Button_exit restores control, saves the record and
 * moves the clock. The shared isFinish flag gates input, the AI and the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Competition_Eating : MonoBehaviour
{
	public GameObject panel_buttons;
	public GameObject panel_gameplay;
	public GameObject panel_finish;
	public GameObject pointer_competition;

	public Image[] images_target;
	[Tooltip("up/right/down/left")]
	public Color[] target_colors;
	public Color[] color_add_scores;
	[Tooltip("up/right/down/left")]
	public float[] target_rotation;

	public Text[] text_add_scores;
	public Animator[] anim_add_scores;
	public Localization_module[] localization_modules;
	
	
	/// <summary>
	/// Colour index picked for each target image, compared with the button id in Button_action.
	/// </summary>
	int[] id_new_targets;
	/// <summary>
	/// Index of the next target the player has to match.
	/// </summary>
	public int id_target;
	/// <summary>
	/// Floating score text slot used next, cycled round-robin.
	/// </summary>
	public int id_text_add_score;
	public Timer_manager timer_manager;
	int scores_player;
	int record;
	/// <summary>
	/// Stays true outside active play, so Update, Button_action and the AI bites do nothing.
	/// </summary>
	bool isFinish;

	public Text text_start_timer;

	public AudioClip clip_eat;
	AudioSource[] audio_sources_eat;

	public Transform burger_transform;
	public Animator anim_player_ik;

	IK_Manager scr_IK_Manager;
	public Transform[] IK_points;
	public Transform point_player_sit, point_camera;

	public Transform[] oponents_burger_transform;
	public Transform[] oponents_point_sit;
	public Animator[] oponents_anim_ik;
	public Animator[] oponents_anim_human;

	/// <summary>
	/// Opponent state below is indexed by opponent 0 and 1; Start_competition allocates these
	/// arrays with two entries, so the opponent arrays set in the inspector need two as well.
	/// </summary>
	int[] oponents_scores;
	int[] oponents_bites;
	/// <summary>
	/// Bites taken from the current opponent burger, cycling 0 to 4.
	/// </summary>
	int[] oponents_bites_count;
	float[] oponent_pause_bites;
	AudioSource[] oponent_audioSource;

	public Transform panel_competition;
	public Transform[] point_stay_start;

	public Transform[] point_stand;
	public GameObject finish_obj;
	public GameObject finish_canvas;
	public Text[] Text_finish_position;
	Coroutine coroutine_pre_finish;
	public Sprite sprite_record;
	public AudioSource aSource_clapping;

	public Mission_Cameras camera_manager;
	public Mission_Message message_manager;
	Objectives_manager scr_Objectives_manager;

	public GameObject food;

	bool isFirst_play;
	Coroutine coroutine_briefing, coroutine_disable_message;
	int id_briefing;



	// Use this for initialization
	void Start()
	{
		// Input and the timer stay idle until a contest has counted down.
		isFinish = true;
		camera_manager.Initialization(null, this);
		scr_Objectives_manager = camera_manager.scr_GameUI.scr_Objectives_manager;
		if (camera_manager.scr_UI_element.isMission) pointer_competition.gameObject.SetActive(false);
		// A stored record means the contest was played before, so the table is set up only at hour
		// 19 or 20; with no record it is set up at any hour for the first play.
		if (PlayerPrefs.GetInt("eat_comp_record") != 0)
		{
			if (UI_element.time_world_h == 19 | UI_element.time_world_h == 20) Enable_disable_competition(true);
			else Enable_disable_competition(false);
		}
		else
		{
			isFirst_play = true;
			Enable_disable_competition(true);
		}
		finish_canvas.SetActive(false);
	}

	void Start_competition()
	{
		scr_IK_Manager = camera_manager.scr_UI_element.player.GetComponent<IK_Manager>();
		Enable_disable_competition(true);
		// Seeds a record of 735 when none is stored; it has to be known before the opponent bite
		// counts below are derived from it.
		if (PlayerPrefs.GetInt("eat_comp_record") == 0)
		{
			record = 735;
			PlayerPrefs.SetInt("eat_comp_record", record);
		}
		else record = PlayerPrefs.GetInt("eat_comp_record");

		Transform_UI(true);

		for (int i = 0; i < localization_modules.Length; ++i) localization_modules[i].Initialization();
		// Hides the miss notice at once; Button_action flashes it on a wrong press.
		localization_modules[0].text_target[0].CrossFadeAlpha(0f, 0f, true);
		localization_modules[3].text_target[0].text = localization_modules[3].name + ": " + record;
		scores_player = 0;
		id_target = 0;
		id_text_add_score = 0;
		// Stays true through the countdown; start_timer clears it.
		isFinish = true;
		localization_modules[1].text_target[0].text = localization_modules[1].name + ":\n" + scores_player;

		timer_manager.StartTimer(false, 60);
		// Targets stay hidden during the countdown and Generate_targets shows them again.
		for (int i = 0; i < images_target.Length; i++)
		{
			if (images_target[i].enabled) images_target[i].enabled = false;
		}
		// One eating sound source per target lets overlapping bites play without cutting each
		// other off. New child objects are created on every start, and those of the last start go.
		if (audio_sources_eat != null) for (int i = 0; i < audio_sources_eat.Length; i++) Destroy(audio_sources_eat[i].gameObject);
		if (oponent_audioSource != null) for (int i = 0; i < oponent_audioSource.Length; i++) Destroy(oponent_audioSource[i].gameObject);
		audio_sources_eat = new AudioSource[images_target.Length];
		for (int i = 0; i < audio_sources_eat.Length; i++)
		{
			GameObject g = new GameObject();
			g.transform.SetParent(this.transform);
			audio_sources_eat[i] = g.AddComponent<AudioSource>();
			audio_sources_eat[i].clip = clip_eat;
			audio_sources_eat[i].playOnAwake = false;
		}

		panel_gameplay.SetActive(true);
		panel_finish.SetActive(false);

		StartCoroutine(start_timer());

		// Locks the player in place: input off, the follow camera replaced by a fixed view, the
		// body kinematic and its hands driven by IK toward the burger points.
		scr_IK_Manager.GetComponent<ThirdPersonUserControl>().isCanInput = false;
		Camera.main.GetComponent<UI_element>().anim_image_warp.Play("Locate_Disable");
		Camera.main.GetComponent<PlayerCamera>().enabled = false;
		Camera.main.transform.position = point_camera.position;
		Camera.main.transform.rotation = point_camera.rotation;
		scr_IK_Manager.transform.position = point_player_sit.position;
		scr_IK_Manager.transform.rotation = point_player_sit.rotation;
		scr_IK_Manager.IK_Goal_Stealing_LH = IK_points[0];
		scr_IK_Manager.IK_Goal_Stealing_RH = IK_points[1];
		scr_IK_Manager.isEnable_hand = true;
		anim_player_ik.transform.SetParent(scr_IK_Manager.pick_Up_Point.transform.parent);
		anim_player_ik.transform.localPosition = new Vector3(1.099645f, -0.3552807f, -0.6342871f);
		anim_player_ik.transform.localRotation = Quaternion.Euler(10.704f, -51.822f, -3.448f);
		scr_IK_Manager.GetComponent<Animator>().Play("eat_competition");
		scr_IK_Manager.GetComponent<Rigidbody>().isKinematic = true;
		Camera.main.GetComponent<GameUI>().isHide_Controls = true;

		for (int i = 0; i < oponents_anim_human.Length; ++i)
		{
			oponents_anim_ik[i].transform.SetParent(oponents_anim_human[i].GetComponent<IK_Manager_AI>().pick_Up_Point.transform.parent);
			oponents_anim_human[i].GetComponent<IK_Manager_AI>().base_IK.isTest_hand = true;
			oponents_anim_ik[i].gameObject.SetActive(true);
		}

		oponents_bites = new int[2]; oponents_bites_count = new int[2]; oponent_pause_bites = new float[2]; 
		// Integer division sets the bite limit, e.g. record 735 gives 73 and Random.Range(4, 25)
		// takes 4 to 24, so 49 to 69 bites; 49 bites gives a pause of 60 / 49, about 1.22 s.
		oponents_bites[0] = Mathf.RoundToInt(record / 10) - Random.Range(4, 25);
		oponent_pause_bites[0] = 60f / oponents_bites[0];
		oponents_bites[1] = Mathf.RoundToInt(record / 10) - Random.Range(4, 25);
		oponent_pause_bites[1] = 60f / oponents_bites[1];
		oponents_scores = new int[2];
		for (int i = 0; i < oponents_point_sit.Length; i++)
		{
			oponents_anim_ik[i].gameObject.SetActive(true);
			oponents_anim_human[i].GetComponent<IK_Manager_AI>().base_IK.isTest_hand = true;
			oponents_anim_human[i].transform.position = oponents_point_sit[i].position;
			oponents_anim_human[i].transform.rotation = oponents_point_sit[i].rotation;
			oponents_anim_human[i].Play("Empty");
			oponents_anim_human[i].Play("eat_competition");
			localization_modules[2].text_target[i].text = localization_modules[2].name + ":\n" + oponents_scores[i];
		}

		// Random pitch and volume so the two opponents do not sound identical.
		oponent_audioSource = new AudioSource[2];
		for (int i = 0; i < oponent_audioSource.Length; i++)
		{
			GameObject g = new GameObject();
			g.transform.SetParent(this.transform);
			oponent_audioSource[i] = g.AddComponent<AudioSource>();
			oponent_audioSource[i].clip = clip_eat;
			oponent_audioSource[i].playOnAwake = false;
			oponent_audioSource[i].pitch = Random.Range(0.8f, 1.2f);
			oponent_audioSource[i].volume = Random.Range(0.3f, 0.4f);
		}

	}

	/// <summary>
	/// Shows 3, 2, 1, each snapped to full alpha and faded out over one second, then starts play
	/// after three seconds.
	/// </summary>
	IEnumerator start_timer()
	{
		text_start_timer.text = "3";
		text_start_timer.CrossFadeAlpha(1f, 0f, false);
		text_start_timer.CrossFadeAlpha(0f, 1f, false);
		yield return new WaitForSeconds(1f);
		text_start_timer.text = "2";
		text_start_timer.CrossFadeAlpha(1f, 0f, false);
		text_start_timer.CrossFadeAlpha(0f, 1f, false);
		yield return new WaitForSeconds(1f);
		text_start_timer.text = "1";
		text_start_timer.CrossFadeAlpha(1f, 0f, false);
		text_start_timer.CrossFadeAlpha(0f, 1f, false);
		yield return new WaitForSeconds(1f);
		Generate_targets();
		isFinish = false;
		timer_manager.StartTimer(true, 60);
		StartCoroutine(AI_timer_bites(0));
		StartCoroutine(AI_timer_bites(1));
	}

	/// <summary>
	/// Each call waits one pause and takes one bite worth 10 points. Once the wait is over and
	/// isFinish is true, the chain ends.
	/// </summary>
	IEnumerator AI_timer_bites(int id_AI)
	{
		yield return new WaitForSeconds(oponent_pause_bites[id_AI]);
		if (!isFinish)
		{
			oponents_anim_ik[id_AI].Play("start");
			oponents_bites_count[id_AI]++;
			// The burger shrinks by 0.2 on local z per bite, e.g. three bites give scale 0.4, and
			// the fifth bite resets the count so a full burger shows.
			if (oponents_bites_count[id_AI] >= 5) oponents_bites_count[id_AI] = 0;
			oponents_scores[id_AI] += 10;
			localization_modules[2].text_target[id_AI].text = localization_modules[2].name + ":\n" + oponents_scores[id_AI];
			// The next bite is scheduled before the 0.2 s sound delay, so bites stay one pause
			// apart; the chain stops when the score reaches the bite limit times 10.
			if (oponents_scores[id_AI] < oponents_bites[id_AI] * 10) StartCoroutine(AI_timer_bites(id_AI));
			yield return new WaitForSeconds(0.2f);
			oponent_audioSource[id_AI].Stop();
			oponent_audioSource[id_AI].Play();
			oponents_burger_transform[id_AI].localScale = new Vector3(1, 1, 1 - oponents_bites_count[id_AI] * 0.2f);
		}
	}

	void Update()
	{
		if (!isFinish)
		{
			// Update_timer returning false ends the round; Finish sets isFinish, so this branch
			// runs once.
			if (!timer_manager.Update_timer())
			{
				timer_manager.text_timer.transform.parent.gameObject.SetActive(false);
				panel_buttons.gameObject.SetActive(false);
				Finish();
			}
		}
		// Called every frame, in play or not.
		camera_manager.Comparison();
	}

	/// <summary>
	/// Each image gets a random index that picks both its colour and its rotation, so
	/// target_rotation must be at least as long as target_colors, and button ids must use the same
	/// up/right/down/left order.
	/// </summary>
	void Generate_targets()
	{
		id_new_targets = new int[images_target.Length];
		for (int i = 0; i < images_target.Length; ++i)
		{
			if (!images_target[i].enabled) images_target[i].enabled = true;
			id_new_targets[i] = Random.Range(0, target_colors.Length);
			images_target[i].color = target_colors[id_new_targets[i]];
			images_target[i].transform.localRotation = Quaternion.Euler(0, 0, target_rotation[id_new_targets[i]]);
		}
	}

	/// <summary>
	/// A press only counts against the current target. A hit advances along the row and a miss
	/// leaves id_target as it is.
	/// </summary>
	public void Button_action(int id_button)
	{
		if (!isFinish)
		{
			anim_add_scores[id_text_add_score].Play("add");
			text_add_scores[id_text_add_score].transform.localPosition = new Vector3(Random.Range(-240f, 240f), 0, 0);
			if (id_button == id_new_targets[id_target])
			{
				// A matched target stays visible but is dimmed to alpha 0.2.
				Color color = images_target[id_target].color;
				color.a = 0.2f;
				images_target[id_target].color = color;
				audio_sources_eat[id_target].pitch = Random.Range(0.8f, 1.2f);
				audio_sources_eat[id_target].volume = Random.Range(0.8f, 1f);
				audio_sources_eat[id_target].Play();
				id_target++;
				// Clearing the last target of the row draws a new row.
				if (id_target >= id_new_targets.Length)
				{
					id_target = 0;
					Generate_targets();
				}
				text_add_scores[id_text_add_score].color = color_add_scores[0];
				text_add_scores[id_text_add_score].text = "+10";
				scores_player += 10;
				// Uses id_target after the advance, e.g. the second hit gives 2 and scale 0.6, and
				// a wrapped row gives 0 and a full burger.
				burger_transform.localScale = new Vector3(1, 1, 1 - id_target * 0.2f);
				anim_player_ik.Play("start");
				scr_Objectives_manager.Add_hungry(0.023f);
			}
			else
			{
				// Shows the miss notice at full alpha, then fades it over three seconds.
				localization_modules[0].text_target[0].CrossFadeAlpha(1f, 0f, true);
				localization_modules[0].text_target[0].CrossFadeAlpha(0f, 3f, true);
				text_add_scores[id_text_add_score].color = color_add_scores[1];
				text_add_scores[id_text_add_score].text = "-15";
				// The 15 points the floating text shows are taken off. The score is clamped at zero.
				scores_player -= 15;
				if (scores_player < 0) scores_player = 0;
			}
			localization_modules[1].text_target[0].text = localization_modules[1].name +  ":\n" + scores_player;
			// Each press, hit or miss, uses the next floating text slot, wrapping to 0.
			id_text_add_score++;
			if (id_text_add_score >= text_add_scores.Length) id_text_add_score = 0;
		}
	}

	void Finish()
	{
		isFinish = true;
		// Lowers opponent scores to split ties. The second test sees the result of the first, e.g.
		// all at 500 gives opponent 0 499 and opponent 1 498, while opponents at 400 and 400 with
		// the player at 300 only lower opponent 0 to 399.
		if (oponents_scores[0] == scores_player | oponents_scores[0] == oponents_scores[1])
		{
			oponents_scores[0] -= 1;
			localization_modules[2].text_target[0].text = localization_modules[2].name + ":\n" + oponents_scores[0];
		}
		if (oponents_scores[1] == scores_player | oponents_scores[0] == oponents_scores[1])
		{
			oponents_scores[1] -= 2;
			localization_modules[2].text_target[1].text = localization_modules[2].name + ":\n" + oponents_scores[1];
		}
		for (int i = 0; i < oponents_anim_ik.Length; i++)
		{
			oponents_anim_ik[i].Play("hands_eat_finish");
			oponents_anim_human[i].SetBool("isFinish_eat_competition", true);
		}
		anim_player_ik.Play("hands_eat_finish");
		scr_IK_Manager.anim.SetBool("isFinish_eat_competition", true);
		// Kept so Button_exit can stop the podium sequence if it is called first.
		coroutine_pre_finish = StartCoroutine(pre_finish());
	}

	/// <summary>
	/// Waits three seconds for the finish animations, then puts each contestant on point_stand by
	/// rank and writes "rank.\nscore" into that rank's text.
	/// </summary>
	IEnumerator pre_finish()
	{
		yield return new WaitForSeconds(3f);
		finish_canvas.SetActive(true);
		finish_obj.transform.localPosition = Vector3.zero;
		panel_gameplay.SetActive(false);
		panel_finish.SetActive(true);
		camera_manager.Start_Lerp_Camera(0);
		finish_obj.SetActive(true);
		scr_IK_Manager.IK_Goal_Stealing_LH = null;
		scr_IK_Manager.IK_Goal_Stealing_RH = null;
		scr_IK_Manager.isEnable_hand = false;
		// Rank 0 plays Joy with a random Joy_state from 0 to 3, any other rank plays Stomachache.
		int position = Get_finish_position(scores_player, oponents_scores[0], oponents_scores[1]);
		scr_IK_Manager.anim.SetFloat("Forward", 0);
		scr_IK_Manager.anim.SetFloat("Turn", 0);
		scr_IK_Manager.anim.SetFloat("JumpLeg", 0);
		scr_IK_Manager.anim.Play("Grounded");
		Debug.Log("t_pos = " + position);
		if (position != 0) scr_IK_Manager.anim.Play("Stomachache");
		else
		{
			scr_IK_Manager.anim.Play("Joy");
			scr_IK_Manager.anim.SetFloat("Joy_state", Random.Range(0, 4));
		}
		anim_player_ik.transform.SetParent(this.transform);
		anim_player_ik.gameObject.SetActive(false);
		scr_IK_Manager.transform.position = point_stand[position].position;
		scr_IK_Manager.transform.rotation = point_stand[position].rotation;
		Text_finish_position[position].text = (position + 1) + ".\n" + scores_player;

		position = Get_finish_position(oponents_scores[0], scores_player, oponents_scores[1]);
		oponents_anim_human[0].Play("Grounded");
		Debug.Log("t_pos = " + position);
		if (position != 0) oponents_anim_human[0].Play("Stomachache");
		else
		{
			oponents_anim_human[0].Play("Joy");
			oponents_anim_human[0].SetFloat("Joy_state", Random.Range(0, 4));
		}
		oponents_anim_human[0].GetComponent<IK_Manager_AI>().base_IK.isTest_hand = false;
		oponents_anim_ik[0].gameObject.SetActive(false);
		oponents_anim_human[0].transform.position = point_stand[position].position;
		oponents_anim_human[0].transform.rotation = point_stand[position].rotation;
		Text_finish_position[position].text = (position + 1) + ".\n" + oponents_scores[0];

		position = Get_finish_position(oponents_scores[1], scores_player, oponents_scores[0]);
		oponents_anim_human[1].Play("Grounded");
		Debug.Log("t_pos = " + position);
		if (position != 0) oponents_anim_human[1].Play("Stomachache");
		else
		{
			oponents_anim_human[1].Play("Joy");
			oponents_anim_human[1].SetFloat("Joy_state", Random.Range(0, 4));
		}
		oponents_anim_human[1].GetComponent<IK_Manager_AI>().base_IK.isTest_hand = false;
		oponents_anim_ik[1].gameObject.SetActive(false);
		oponents_anim_human[1].transform.position = point_stand[position].position;
		oponents_anim_human[1].transform.rotation = point_stand[position].rotation;
		Text_finish_position[position].text = (position + 1) + ".\n" + oponents_scores[1];

		camera_manager.cameras[0].target.transform.position = scr_IK_Manager.transform.position + Vector3.up;
		// After 0.05 s each opponent's rank is computed again and its stand position set once
		// more; rotation is not set again.
		yield return new WaitForSeconds(0.05f);
		position = Get_finish_position(oponents_scores[0], scores_player, oponents_scores[1]);
		oponents_anim_human[0].transform.position = point_stand[position].position;
		position = Get_finish_position(oponents_scores[1], scores_player, oponents_scores[0]);
		oponents_anim_human[1].transform.position = point_stand[position].position;
		aSource_clapping.Play();

		yield return new WaitForSeconds(6f);
		// Leaves on its own after six seconds if the player has not pressed exit.
		Button_exit();
	}

	/// <summary>
	/// Only "EnterCompetition" is handled: first play runs the briefing, hour 19 or 20 starts the
	/// contest, any other hour shows a message that hides itself later.
	/// </summary>
	public void Take_Message(string id_name)
	{
		if (id_name == "EnterCompetition")
		{
			if (isFirst_play)
			{
				camera_manager.Start_Lerp_Camera(1);
				coroutine_briefing = StartCoroutine(briefing());
			}
			else if (UI_element.time_world_h == 19 | UI_element.time_world_h == 20) Start_competition();
			else
			{
				message_manager.cur_id_text = -1;
				message_manager.SendMessage_text(false, this, 0, false);
				// Only one hide coroutine runs at a time, so a repeated entry restarts the six
				// seconds.
				if (coroutine_disable_message != null) StopCoroutine(coroutine_disable_message);
				coroutine_disable_message = StartCoroutine(disable_message());
			}
		}
	}

	/// <summary>
	/// A pending hide is stopped, and the message is closed now if it still shows this contest's
	/// text.
	/// </summary>
	private void OnDisable()
	{
		if (coroutine_disable_message != null)
		{
			StopCoroutine(coroutine_disable_message);
			if (camera_manager.scr_UI_element && camera_manager.scr_UI_element.text_message && camera_manager.scr_UI_element.text_message.text == message_manager.message_sources[0].test_message_text)
			{
				camera_manager.scr_UI_element.text_message.transform.parent.GetComponent<Animator>().Play("Message_Disable");
				coroutine_disable_message = null;
			}
		}
	}

	/// <summary>
	/// Hides only if the text shown is still this contest's message, so a message shown later by
	/// something else stays.
	/// </summary>
	IEnumerator disable_message()
	{
		yield return new WaitForSeconds(6f);
		if (camera_manager.scr_UI_element.text_message.text == message_manager.message_sources[0].test_message_text)
		{
			camera_manager.scr_UI_element.text_message.transform.parent.GetComponent<Animator>().Play("Message_Disable");
			coroutine_disable_message = null;
		}
	}

	/// <summary>
	/// Starts at last place (2) and moves up once for each other score strictly below score_0, e.g.
	/// 500 against 499 and 600 gives 1; equal scores do not count, so tied contestants share the
	/// lower rank.
	/// </summary>
	int Get_finish_position(int score_0, int score_1, int score_2)
	{
		int position = 2;
		if (score_0 > score_1) position--;
		if (score_0 > score_2) position--;
		return position;
	}

	/// <summary>
	/// true moves the panel into the HUD, first among its siblings, at a fixed scale and centred;
	/// false hides it and parents it back here.
	/// </summary>
	void Transform_UI(bool isTransform_To_Canvas)
	{
		if (isTransform_To_Canvas)
		{
			panel_competition.SetParent(Camera.main.GetComponent<UI_element>().text_player_money.transform.parent);
			panel_competition.SetSiblingIndex(0);
			panel_competition.transform.localScale = new Vector3(0.6250779f, 0.6250779f, 1);
			panel_competition.transform.position = Vector3.zero;
			panel_competition.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			panel_competition.gameObject.SetActive(true);
		}
		else
		{
			panel_competition.gameObject.SetActive(false);
			panel_competition.SetParent(this.transform);
		}
	}

	/// <summary>
	/// Ends the contest from the exit button or from pre_finish, handing control and the camera
	/// back and hiding the opponents.
	/// </summary>
	public void Button_exit()
	{
		finish_canvas.SetActive(false);
		Camera.main.GetComponent<Characteristic>().Add_Characteristic(1, 0.03f);
		aSource_clapping.Stop();
		// When reached from pre_finish this stops that coroutine itself.
		StopCoroutine(coroutine_pre_finish);
		camera_manager.Stop_Lerp_Camera(0);
		camera_manager.scr_UI_element.anim_image_warp.Play("Location_very_long_disable");
		Camera.main.GetComponent<PlayerCamera>().enabled = true;
		scr_IK_Manager.anim.Play("Empty_right_hand");
		scr_IK_Manager.GetComponent<Rigidbody>().isKinematic = false;
		Camera.main.GetComponent<GameUI>().isHide_Controls = false;
		scr_IK_Manager.GetComponent<ThirdPersonUserControl>().isCanInput = true;
		finish_obj.SetActive(false);
		Transform_UI(false);
		oponents_anim_human[0].gameObject.SetActive(false);
		oponents_anim_human[1].gameObject.SetActive(false);
		finish_obj.SetActive(false);
		// Only a score strictly above the stored record counts: it is saved and the player gets a
		// congratulation and 150 money.
		if (scores_player > record)
		{
			UI_element scr_UI_element = Camera.main.GetComponent<UI_element>();
			scr_UI_element.driving_licence_sources.sprite_buy_building = sprite_record;
			scr_UI_element.driving_licence_sources.name_buy_building = "You set a new record: " + scores_player;
			scr_UI_element.Congratulation(6, 0, 0);
			scr_UI_element.Congratulation(3, 150, 0);
			PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") + 150);
			PlayerPrefs.SetInt("eat_comp_record", scores_player);
		}
		PlayerPrefs.SetString("id_complete_aim", "0204");
		// Moving the clock to 21:01 to 21:44 ends the hour 19 to 20 window, so a later play has to
		// wait for that hour again; after the first play the clock moves only if it was already in
		// that window.
		if (!isFirst_play)
		{
			UI_element.time_world_h = 21;
			UI_element.time_world_m = Random.Range(1, 45);
		}
		else if (UI_element.time_world_h == 19 | UI_element.time_world_h == 20)
		{
			UI_element.time_world_h = 21;
			UI_element.time_world_m = Random.Range(1, 45);
		}
		// From now on the contest is held only in the evening, with no briefing.
		isFirst_play = false;
	}

	/// <summary>
	/// The first skip jumps to the second briefing part; the next one ends the briefing and starts
	/// the contest.
	/// </summary>
	public void Skip_talk()
	{
		StopCoroutine(coroutine_briefing);
		id_briefing++;
        if (id_briefing == 1) coroutine_briefing = StartCoroutine(briefing());
		else
		{
			camera_manager.Stop_Lerp_Camera(1);
			message_manager.Hide_Talking();
			Start_competition();
		}
    }

	/// <summary>
	/// Plays two six-second messages, stepping id_briefing, then starts the contest; the skip
	/// button is shown only in the first part.
	/// </summary>
	IEnumerator briefing()
	{
		if (id_briefing == 0)
		{
			message_manager.cur_id_text = 0;
			message_manager.SendMessage_text(false, this, 0, true);
			if (message_manager.button_skip) message_manager.button_skip.gameObject.SetActive(true);
			yield return new WaitForSeconds(6f);
			id_briefing++;
			coroutine_briefing = StartCoroutine(briefing());
		}
		else if (id_briefing == 1)
		{
			message_manager.cur_id_text = 1;
			message_manager.SendMessage_text(false, this, 0, true);
			yield return new WaitForSeconds(6f);
			id_briefing++;
			camera_manager.Stop_Lerp_Camera(1);
			Start_competition();
		}
	}

	/// <summary>
	/// Enabling puts the food back at its origin and brings the opponents, which Button_exit
	/// deactivates, back to their start points; disabling moves the food 10 units back along local
	/// z.
	/// </summary>
	void Enable_disable_competition(bool isEnable)
	{
		if (isEnable)
		{
			food.transform.localPosition = Vector3.zero;
			if (!oponents_anim_human[0].gameObject.activeSelf) oponents_anim_human[0].gameObject.SetActive(true);
			if (!oponents_anim_human[1].gameObject.activeSelf) oponents_anim_human[1].gameObject.SetActive(true);
			oponents_anim_human[0].transform.position = point_stay_start[0].position;
			oponents_anim_human[0].transform.rotation = point_stay_start[0].rotation;
			oponents_anim_human[1].transform.position = point_stay_start[1].position;
			oponents_anim_human[1].transform.rotation = point_stay_start[1].rotation;
		}
		else food.transform.localPosition = new Vector3(0f, 0f, -10f);
    }
}
