/*
 * Runs the phone's call screen. Call checks whether the chosen contact needs the player in a car
 * and otherwise shows a fading advice text. Call_action swaps the list panels for the call panel,
 * plays a looping ring and starts call_bip_end. That coroutine waits, plays a greeting, starts the
 * timer that Update draws, notifies an optional receiver and then shows the contact's service
 * panel. The arrays images_callers, text_callers, call_checks and call_services are indexed by the
 * same call id, which is kept in id_call for the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class App_call : MonoBehaviour {

	public Image[] images_callers;
	public Text[] text_callers;
	[Space]
	public Image image_call;
	[Space]
	public GameObject panel_head;
	public GameObject panel_content_calls;
	public GameObject panel_call;
	[Space]
	public GameObject[] call_services;
	/// <summary>
	/// Per-contact call settings: whether the player must be in a car, and an optional object plus
	/// the method name it is sent when the call connects.
	/// </summary>
	[System.Serializable]
	public class Call_Checks
	{
		public bool isSitInCar;
		public GameObject message_taker;
		public string message_name_taker;
	}
	[Space]
	public Text text_name_talker;
	public Text text_call_time;
	public Text text_advice;
	private float mm;
	private float ss;
	private float start_time;
	[Space]
	public AudioSource aSource;
	private int id_call;
	public Call_Checks[] call_checks;
	private Coroutine t_Coroutine;
	private GameUI scr_GameUI;

	void OnDisable(){
		if(aSource)
		{
			aSource.clip = null;
		}
		// Stopping the coroutine keeps a pending call from enabling a service panel after the
		// phone closes.
		if (t_Coroutine != null){StopCoroutine(t_Coroutine);}
	}

	void OnEnable(){
		
		if (!panel_head.activeSelf) {
			panel_head.SetActive (true);
		}

		if (!panel_content_calls.activeSelf) {
			panel_content_calls.SetActive (true);
		}

		if (panel_call.activeSelf) {
			panel_call.SetActive (false);
		}

		if (t_Coroutine != null){StopCoroutine(t_Coroutine);}
	}

	void Start () {
		scr_GameUI = Camera.main.GetComponent<GameUI> ();
	}
	
	void Update () {
		// The timer text is hidden until the call connects, so the clock only ticks during a
		// connected call.
		if (text_call_time.gameObject.activeInHierarchy) {

			// Real time is used, so pausing through timeScale does not stop the call clock.
			float elapsed = Time.realtimeSinceStartup - start_time;
			mm = Mathf.Floor (elapsed / 60f);
			ss = elapsed - mm * 60f;

			// Example: elapsed 75.4 gives mm 1 and ss 15.4, shown as "01:15".
			text_call_time.text = ((mm < 10f) ? "0" + (int)mm : string.Empty + (int)mm) + ":" + ((ss < 10f) ? "0" + (int)ss : string.Empty + (int)ss);


		}
	}

	public void Call(int _id_call){//вызов получателю

		bool CallMay = true;

		id_call = _id_call;
		if (call_checks [_id_call].isSitInCar) {
			
			VehicleCamera scr_vehCam = Camera.main.GetComponent<VehicleCamera> ();
			// The car requirement counts as met only when the camera targets an object with
			// CarComponents.
			if (scr_vehCam.target != null) {
				if (scr_vehCam.target.GetComponent<CarComponents> ()) {
					CallMay = true;
				} else {
					CallMay = false;
					text_advice.text = scr_GameUI.localization_modules [10].name;
					// Alpha snaps to fully visible, then fades to zero over 6 seconds, ignoring
					// timeScale.
					text_advice.CrossFadeAlpha (1f, 0f, true);

					text_advice.CrossFadeAlpha (0f, 6f, true);
				}
			} else {
				CallMay = false;
				text_advice.text = scr_GameUI.localization_modules [10].name;
				text_advice.CrossFadeAlpha (1f, 0f, true);

				text_advice.CrossFadeAlpha (0f, 6f, true);
			}

		}



		if (CallMay) {
			Call_action ();
		}

	}

	void Call_action(){
		panel_head.SetActive (false);
		panel_content_calls.SetActive (false);
		panel_call.SetActive (true);

		image_call.sprite = images_callers [id_call].sprite;
		text_name_talker.text = text_callers [id_call].text;


		aSource.clip = Resources.Load ("Sounds/UI/Phone_call") as AudioClip;
		aSource.loop = true;
		aSource.Play ();

		for (int i = 0; i < call_services.Length; i++) {
			if (call_services [i].activeSelf) {
				call_services [i].SetActive (false);
			}
		}

		t_Coroutine =  StartCoroutine (call_bip_end ());

		text_call_time.gameObject.SetActive (false);
		text_call_time.text = "00:00";

		mm = 0;
		ss = 0;

	}

	IEnumerator call_bip_end(){
		// A random ring of 0.8 to 2 seconds before the call connects.
		yield return new WaitForSecondsRealtime (Random.Range(0.8f, 2f));

		aSource.clip = Resources.Load ("Sounds/UI/Hello_how_can_i_help_you") as AudioClip;
		aSource.loop = false;
		aSource.Play ();

		start_time = Time.realtimeSinceStartup;

		text_call_time.gameObject.SetActive (true);


		// The named method is sent to message_taker, if one is set.
		if (call_checks [id_call].message_taker) {
			call_checks [id_call].message_taker.SendMessage (call_checks [id_call].message_name_taker);
		}

		yield return new WaitForSecondsRealtime (1f);


		// The service panel shows one second after the greeting starts.
		call_services[id_call].SetActive(true);

	}

	public void Button_end_call(){
		panel_head.SetActive (true);
		panel_content_calls.SetActive (true);
		panel_call.SetActive (false);
		aSource.Stop ();
		if (t_Coroutine != null){StopCoroutine(t_Coroutine);}
	}
}
