/*
 * Screen for death, mission failure and arrest. Enabling it sets the caption, creates two audio
 * sources under the main camera on first use, for slow motion and a looping heartbeat, loads their
 * clips and hides the gameplay UI. First_Slow and Second_Slow slow time to 0.3 and then 0.1, and
 * the second turns on grayscale. Check either returns to play after a mission fail or freezes
 * time. Arest schedules a full reset eight real-time seconds later: player position, animator,
 * controls, cameras, the vehicle, a fine of 200 and the clock set to 9:59. The reset then disables
 * this screen, and OnDisable clears the clips, restores time scale and clears the fail flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wasted : MonoBehaviour {

	public bool isMissionFail;
	public Text Text_Wasted;
	public GameObject GamePlay;
	UI_element scr_UI_element;
	GrayscaleEffect scr_GrayscaleEffect;
	AudioSource AudioSource_SlowMo;
	AudioSource AudioSource_Heart;
	AudioSource AudioSource_Ambient_City;

	public Transform posPlayer_after_arrest;
	public Transform posCar_arrest;
	public bool isArrest;
	float timer_arrest;

	/// <summary>
	/// isMissionFail must be set before activation to show "Mission fail"; OnDisable clears it
	/// again.
	/// </summary>
	void OnEnable()
	{
		if (isMissionFail)
			Text_Wasted.text = "Mission fail";
		else
			Text_Wasted.text = "Wasted";

		if (!scr_UI_element)
		{
			scr_UI_element = Camera.main.GetComponent<UI_element>();
		}
		if (!scr_GrayscaleEffect)
		{
			scr_GrayscaleEffect = Camera.main.GetComponent<GrayscaleEffect>();
		}

		// Unity's null check also catches a destroyed source, so a new child is created if the old
		// one is gone.
		if (!AudioSource_SlowMo)
		{
			GameObject go_SlowMo = new GameObject("Wasted_SlowMo");
			go_SlowMo.transform.SetParent(Camera.main.transform);
			go_SlowMo.transform.position = Camera.main.transform.position;
			go_SlowMo.AddComponent<AudioSource>();
			AudioSource_SlowMo = go_SlowMo.GetComponent<AudioSource>();
			AudioSource_SlowMo.playOnAwake = false;
		}

		if (!AudioSource_Heart)
		{
			GameObject go_Heart = new GameObject("Wasted_Heart");
			go_Heart.transform.SetParent(Camera.main.transform);
			go_Heart.transform.position = Camera.main.transform.position;
			go_Heart.AddComponent<AudioSource>();
			AudioSource_Heart = go_Heart.GetComponent<AudioSource>();
			AudioSource_Heart.playOnAwake = false;
		}

		// The clips are loaded again on each enable, because OnDisable clears them before
		// UnloadUnusedAssets.
		AudioSource_SlowMo.clip = Resources.Load("Sounds/Wasted/SlowMo") as AudioClip;

		AudioSource_Heart.clip = Resources.Load("Sounds/Humans/heart_bump_slow") as AudioClip;
		AudioSource_Heart.loop = true;
		AudioSource_Heart.volume = 0.58f;

		GamePlay.SetActive(false);
	}

	void OnDisable()
	{
		if (AudioSource_SlowMo)
		{
			AudioSource_SlowMo.clip = null;
		}


		if (AudioSource_Heart)
		{
			AudioSource_Heart.clip = null;
		}
		

		Resources.UnloadUnusedAssets();

		// Restores normal speed in case the screen closes during slow motion.
		Time.timeScale = 1;
		if (scr_GrayscaleEffect)
		{
			scr_GrayscaleEffect.enabled = false;
		}

		isMissionFail = false;
	}

	public void First_Slow()
	{
		Time.timeScale = 0.3f;
		AudioSource_SlowMo.Play();
		AudioSource_Heart.Play();
	}

	public void Second_Slow()
	{
		Time.timeScale = 0.1f;
		scr_GrayscaleEffect.enabled = true;
	}

	/// <summary>
	/// A mission fail resumes play at once; otherwise PlayerCamera is disabled and time stops at 0.
	/// </summary>
	public void Check()
	{
		if (isMissionFail)
		{
			Time.timeScale = 1;
			scr_GrayscaleEffect.enabled = false;
			isMissionFail = false;
			GamePlay.SetActive(true);
			gameObject.SetActive(false);
		}
		else
		{
			Camera.main.GetComponent<PlayerCamera>().enabled = false;
			Time.timeScale = 0;
		}
	}

	public void Arest()
    {
		// realtimeSinceStartup keeps counting while timeScale is 0, so the eight-second delay
		// still runs out after Check freezes time.
		timer_arrest = Time.realtimeSinceStartup + 8;
		isArrest = true;
		// The Animator sits on the parent of the message text.
		scr_UI_element.text_message.transform.parent.GetComponent<Animator>().Play("Message_Null");
	}

	void Update()
    {
		if (isArrest && timer_arrest < Time.realtimeSinceStartup)
		{
			Transform player = scr_UI_element.player.transform;
			player.position = posPlayer_after_arrest.position;
			player.rotation = posPlayer_after_arrest.rotation;
			Animator animator = player.GetComponent<Animator>();
			animator.SetBool("DriveCar", false);
			animator.SetFloat("CarStatus", 0);
			animator.SetBool("DriveBike", false);
			animator.SetFloat("BikeStatus", 0);
			animator.SetFloat("Police_anim", 0);
			animator.SetInteger("Police_state", 0);
			animator.Play("Grounded");

			player.GetComponent<ThirdPersonUserControl>().enabled = true;
			player.GetComponent<ThirdPersonCharacter>().enabled = true;
			Camera.main.GetComponent<PlayerCamera>().enabled = true;
			Camera.main.GetComponent<VehicleCamera>().enabled = false;

			player.GetComponent<Rigidbody>().isKinematic = false;
			player.GetComponent<ThirdPersonUserControl>().isCanInput = true;
			player.GetComponent<ThirdPersonCharacter>().isApplyRootMotion = false;
			Camera.main.GetComponent<GameUI>().isHide_Controls = false;

			// The vehicle at index 1 of player_vehicles is moved to the arrest car spot.
			scr_UI_element.player_vehicles[1].transform.position = posCar_arrest.position;
			scr_UI_element.player_vehicles[1].transform.rotation = posCar_arrest.rotation;

			scr_UI_element.mission_obj.SendMessage("Take_arrest");

			scr_GrayscaleEffect.enabled = false;
			scr_UI_element.anim_image_warp.Play("Location_very_long_disable");
			Time.timeScale = 1;
			isMissionFail = false;
			GamePlay.SetActive(true);
			Camera.main.GetComponent<PlayerCamera>().enabled = true;
			isArrest = false;
			// The fine is clamped at zero: 150 becomes 0 and 500 becomes 300.
			int player_money = PlayerPrefs.GetInt("player_money");
			player_money -= 200;
			if (player_money < 0)
				player_money = 0;
			PlayerPrefs.SetInt("player_money", player_money);
			// The game clock restarts at 9:59.
			UI_element.time_world_h = 9;
			UI_element.time_world_m = 59;
			gameObject.SetActive(false);
		}
	}
}
