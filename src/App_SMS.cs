/*
 * Shows or hides each message from its saved PlayerPrefs state and drives the unread indicators.
 * Awake copies the inspector arrays into static fields, so the static Active_SMS, Deactive_SMS and
 * Check_sms_status work only after some instance has run Initialization.
 */
using UnityEngine;

public class App_SMS : MonoBehaviour {

	public SMS[] sms;
	public GameObject[] go_new_sms_ident;

	/// <summary>
	/// Static copies are shared by every instance, and the last one to initialize wins.
	/// </summary>
	private static SMS[] s_sms;
	private static GameObject[] s_go_new_sms_ident;

	private bool isInitialize;

	void OnEnable(){
		int prefs = 0;

		for (int i = 0; i < sms.Length; i++) {
			// GetInt returns 0 for a missing key, so a message that was never saved stays hidden.
			prefs = PlayerPrefs.GetInt (sms [i].pprefs_key);
			if (prefs == 0) {
				if (sms [i].gameObject.activeSelf) {
					sms [i].gameObject.SetActive (false);
				}
			} else if (prefs == 1) {
				if (!sms [i].gameObject.activeSelf) {
					sms [i].gameObject.SetActive (true);
				}

				if (!sms [i].image_new.gameObject.activeSelf) {
					sms [i].image_new.gameObject.SetActive (true);
				}
				PlayerPrefs.SetInt (sms [i].pprefs_key, 2);
			}else if (prefs == 2) {
				if (!sms [i].gameObject.activeSelf) {
					sms [i].gameObject.SetActive (true);
				}

				if (sms [i].image_new.gameObject.activeSelf) {
					sms [i].image_new.gameObject.SetActive (false);
				}
			}else if (prefs == 3) {
				if (sms [i].gameObject.activeSelf) {
					sms [i].gameObject.SetActive (false);
				}
			}
		}

		// Opening the app clears every indicator whatever the message states are.
		for (int i = 0; i < go_new_sms_ident.Length; i++) {
			go_new_sms_ident [i].SetActive (false);
		}
	}

	void Awake(){
		if (!isInitialize) {
			Initialization ();
		}
	}

	public void Initialization(){
		s_sms = sms;
		s_go_new_sms_ident = go_new_sms_ident;

		isInitialize = true;
	}

	/// <summary>
	/// id_sms indexes s_sms directly. State 1 is later shown as unread by OnEnable.
	/// </summary>
	public static void Active_SMS(int id_sms){
		s_sms [id_sms].gameObject.SetActive (true);
		PlayerPrefs.SetInt (s_sms [id_sms].pprefs_key, 1);

		for (int i = 0; i < s_go_new_sms_ident.Length; i++) {
			s_go_new_sms_ident [i].SetActive (true);
		}
	}

	public static void Deactive_SMS(int id_sms){
		s_sms [id_sms].gameObject.SetActive (false);
		PlayerPrefs.SetInt (s_sms [id_sms].pprefs_key, 0);

		// The unread indicators stay lit while another message is still new.
		bool isNew = false;
		for (int i = 0; i < s_sms.Length; i++) {
			if (Check_sms_status (i) == 1) isNew = true;
		}
		for (int i = 0; i < s_go_new_sms_ident.Length; i++) {
			s_go_new_sms_ident [i].SetActive (isNew);
		}
	}

	public static int Check_sms_status(int id_sms){
		return PlayerPrefs.GetInt (s_sms [id_sms].pprefs_key);
	}

}
