/*
 * Shows a mission's lines one at a time in shared UI found on the main camera's UI_element. The
 * first call of SendMessage_text, SendMessage_text_fail or Send_Advise runs Initialize, which
 * localizes the lines and looks up the widgets. cur_id_text advances through message_sources, or
 * through test_message_text when there are no sources. isTalk chooses between the talking panel
 * and the animated message box. Coroutines run on the caller's MonoBehaviour, or on UI_element for
 * advice.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;

[System.Serializable]
public class Mission_Message {

	public bool isLocalize_complete;
	private bool isInitialized = false;
	private bool isAddedListener = false;


	public string[] key_localize_message_text;


	[Header ("--- For TEST ---")]
	[TextArea(0, 5)]
	public string[] test_message_text;


	[System.Serializable]
	public class Message_source
	{
		[TextArea(0, 5)]
		public string test_message_text;
		public Sprite sprite_talker;
		public bool isIgnore_timer = false;
	}

	public Message_source[] message_sources;
	/// <summary>
	/// -1 means no line has been shown yet; each advancing call increments it before showing a
	/// line.
	/// </summary>
	public int cur_id_text = -1;



	[HideInInspector ]
	public UnityEngine.UI.Text text_message;
	[HideInInspector ]
	public UnityEngine.UI.Text text_talking;
	[HideInInspector ]
	public UnityEngine.UI.Text text_skip;
	[HideInInspector ]
	public GameObject fon_text_talking;
	[HideInInspector ]
	public UnityEngine.UI.Image image_talker;
	[HideInInspector ]
	public GameObject button_skip;


	[HideInInspector ]
	public Animator anim_message;
	/// <summary>
	/// Shared by the talking and advice coroutines and cleared when they finish; while it is set,
	/// Send_Advise changes the text but starts no new fade.
	/// </summary>
	Coroutine coroutine_talking;

	[HideInInspector ]
	public UI_element scr_UI_element;


	/// <summary>
	/// Lines are localized only when the key array matches message_sources in length. The skip
	/// Button component is destroyed here and re-added, with the Skip listener, by the talking
	/// coroutine.
	/// </summary>
	private void Initialize () {
		if (key_localize_message_text.Length == message_sources.Length) {
			for (int id = 0; id < message_sources.Length; id++) {
				if (key_localize_message_text [id] != string.Empty) {
					message_sources [id].test_message_text =
                    LanguageManager.Instance.GetTextValue(key_localize_message_text [id]);
				}
			}
			// Reuses the key array for test_message_text, as far as both arrays go.
			for (int id = 0; id < test_message_text.Length && id < key_localize_message_text.Length; id++) {
				if (key_localize_message_text [id] != string.Empty) {
					test_message_text [id] =  LanguageManager.Instance.GetTextValue(key_localize_message_text [id]);
				}
			}
		}

		scr_UI_element = Camera.main.GetComponent <UI_element> ();

		text_talking = scr_UI_element.text_talking;
		fon_text_talking = text_talking.transform.parent.gameObject;
		button_skip = fon_text_talking.transform.Find ("Button_skip").gameObject;
		text_skip = button_skip.transform.GetChild (0).GetComponent <UnityEngine.UI.Text> ();
		text_skip.text = LanguageManager.Instance.GetTextValue ("Skip");
		image_talker = fon_text_talking.transform.Find ("image_talker").GetComponent <UnityEngine.UI.Image> ();

		text_message = scr_UI_element.text_message;
		anim_message = scr_UI_element.text_message.transform.parent.GetComponent <Animator> ();

		if (button_skip.GetComponent <UnityEngine.UI.Button> ()) {
			Object.Destroy (button_skip.GetComponent <UnityEngine.UI.Button> ());
		}

		isInitialized = true;
	}


	[HideInInspector ]
	GameObject skip_taker;
	public void Skip () {
		skip_taker.SendMessage ("Skip_talk");
	}


	/// <summary>
	/// With isFinish true the call only initializes. Otherwise it advances the line, updates the
	/// talker image, and restarts the fade or talking coroutine.
	/// </summary>
	public void SendMessage_text (bool isFinish, MonoBehaviour t_MonoBehaviour, int t_money = 0, bool isTalk = false) {
		if (!isInitialized) {
			Initialize ();
            skip_taker = t_MonoBehaviour.gameObject;
        }

		if (!isFinish) {
			// With cur_id_text at -1, the first call shows index 0. The index stops at the last line
			// of the array in use, and later calls leave the text unchanged.
			if (cur_id_text < (message_sources.Length > 0 ? message_sources.Length : test_message_text.Length) - 1) {
				cur_id_text ++;
				if (!isTalk) {
					if (message_sources.Length > 0) {
						if (cur_id_text < message_sources.Length) {
							text_message.text = "" + message_sources [cur_id_text].test_message_text;
						}
					} else {
						if (cur_id_text < test_message_text.Length) {
							text_message.text = "" + test_message_text [cur_id_text];
						}
					}
				} else {
					if (message_sources.Length > 0) {
						if (cur_id_text < message_sources.Length) {
							text_talking.text = "" + message_sources [cur_id_text].test_message_text;
						}
					} else {
						if (cur_id_text < test_message_text.Length) {
							text_talking.text = "" + test_message_text [cur_id_text];
						}
					}
				}
			}

			// Uses cur_id_text even when it did not advance, so the last line's sprite stays
			// shown.
			if (message_sources.Length > 0 && image_talker != null ) {
				if (message_sources [cur_id_text].sprite_talker != null) {
					image_talker.sprite = message_sources [cur_id_text].sprite_talker;
				}
			}

			// Stopping the previous talking coroutine restarts its hide timer for the new line.
			if (isTalk) {
				if (coroutine_talking != null) {
					t_MonoBehaviour.StopCoroutine (coroutine_talking);
				}
				coroutine_talking = t_MonoBehaviour.StartCoroutine (CrossFadeAlpha_talking_text ());
			} else {
				t_MonoBehaviour.StopCoroutine ("CrossFadeAlpha_text");
				t_MonoBehaviour.StartCoroutine (CrossFadeAlpha_text ());
			}
		}
	}



	/// <summary>
	/// Advances like SendMessage_text, but always writes to the message box and uses the fail
	/// animation when the box is already shown.
	/// </summary>
	public void SendMessage_text_fail () {
		if (!isInitialized) {
			Initialize ();
		}

		if (cur_id_text < (message_sources.Length > 0 ? message_sources.Length : test_message_text.Length) - 1) {
			cur_id_text ++;
			if (message_sources.Length > 0) {
				text_message.text = "" + message_sources [cur_id_text].test_message_text;
			} else {
				text_message.text = "" + test_message_text [cur_id_text];
			}
		}

		if (anim_message.GetCurrentAnimatorStateInfo(0).IsName ("Message_Enable")) {
			anim_message.Play ("Message_Fail_to_next");
		}

		anim_message.Play ("Message_Enable");
	}

	public void Hide_Message () {
		anim_message.Play ("Message_Complete");
	}

	public void Hide_Message_fail () {
		anim_message.Play ("Message_Fail");
	}

	public void Hide_Talking () {
		if (fon_text_talking) {
			fon_text_talking.SetActive (false);
		}
	}

	public void Send_Advise (int id_message) {
		if (!isInitialized) {
			Initialize ();
		}

		if (message_sources.Length > 0) {
			text_message.text = "" + message_sources [id_message].test_message_text;
		} else {
			text_message.text = "" + test_message_text [id_message];
		}

		if (coroutine_talking == null) {
			coroutine_talking = scr_UI_element.StartCoroutine (CrossFade_advise ());
		}
	}

	/// <summary>
	/// Timing uses real seconds, so it runs even when timeScale is 0.
	/// </summary>
	IEnumerator CrossFade_advise () {
		anim_message.Play ("Message_Enable");
		yield return new WaitForSecondsRealtime (5.1f);
		anim_message.Play ("Message_Disable");
		coroutine_talking = null;
	}


	/// <summary>
	/// When the box is already shown, it plays the complete-to-next state before re-enabling.
	/// </summary>
	IEnumerator CrossFadeAlpha_text () {
		if (anim_message.GetCurrentAnimatorStateInfo(0).IsName ("Message_Enable")) {
			anim_message.Play ("Message_Complete_to_next");
		}

		anim_message.Play ("Message_Enable");
		yield return new WaitForSecondsRealtime (5.1f);
	}

	/// <summary>
	/// Hides the message box and shows the talking panel. After 0.1 s it attaches the skip listener
	/// once. After 6 more real seconds it hides the panel, unless the current source has
	/// isIgnore_timer; with no message_sources, the panel is always hidden.
	/// </summary>
	IEnumerator CrossFadeAlpha_talking_text () {
		if (anim_message.GetCurrentAnimatorStateInfo(0).IsName ("Message_Enable")) {
			anim_message.Play ("Message_Complete");
		} else {
			anim_message.Play ("Message_Null");
		}

		fon_text_talking.SetActive (true);
		yield return new WaitForSecondsRealtime (0.1f);

		if (!isAddedListener) {
			button_skip = text_skip.transform.parent.gameObject;
			if (!button_skip.GetComponent <UnityEngine.UI.Button> ()) {
				button_skip.AddComponent <UnityEngine.UI.Button> ();
			}
			button_skip.GetComponent <UnityEngine.UI.Button> ().onClick.AddListener(delegate {Skip();});
			isAddedListener = true;
		}

		if (message_sources.Length == 0 || !message_sources [cur_id_text].isIgnore_timer) {
			yield return new WaitForSecondsRealtime (6);
			fon_text_talking.SetActive (false);
		}
		coroutine_talking = null;
	}
	//END CLASS
}
