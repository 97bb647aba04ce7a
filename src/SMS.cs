/*
 * One message row: Start fills sender and body from localization keys, and Save_state stores its
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SMS : MonoBehaviour {

	public string key_loc_sender;
	public string key_loc_sms;
	public Text text_sender;
	public Text text_sms;
	public Image image_new;
	public string pprefs_key;

	void Start () {
		text_sender.text = SmartLocalization.LanguageManager.Instance.GetTextValue (key_loc_sender);
		text_sms.text = SmartLocalization.LanguageManager.Instance.GetTextValue (key_loc_sms);
	}

	public void Save_state(int state){
		PlayerPrefs.SetInt (pprefs_key, state);

		// States 0 and 3 hide the row, and any other state shows it.
		if (state == 3 | state == 0) {
			gameObject.SetActive (false);
		} else {
			gameObject.SetActive (true);
		}
	}
}
