/*
 * Runs a lock-picking minigame in which the player moves one pin at a time into a hidden target
 * band, and each success advances to the next pin. Start picks how many pins are used from the
 * saved difficulty and lays out each pin at a random target. Input is ignored until Event_anim(1)
 * sets isStart. After that, Update sends drags or scrolls to Update_lock, which moves the pin and
 * colours it by distance from the target, and sends releases or clicks to Unlock. Unlock either
 * advances to the next pin or, from any pin after the first, steps back one pin. The object
 * destroys itself after the last pin, or at once when Event_anim(2) is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Breaking_lock : MonoBehaviour
{
	public Animator anim_unlock_key;
	public Transform panel_UI_breking_lock;
	public Text text_message;
	public string[] name_message;
	public AudioSource[] aSources;
	public Locks[] locks;

	/// <summary>
	/// cur_lock is the index of the pin under the key; count_locks is how many pins from the start
	/// of locks take part.
	/// </summary>
	private int cur_lock, count_locks;

	private Touch currentTouch;
	private Vector2 touch_start_pos;
	private bool isTouch;
	private bool isStart;
	[HideInInspector]
	public bool isFinish;

	public GameObject tuttorial_canvas;

	public Localization_module localization_module;
	public Localization_module[] localization_modules;

	[Header("--- ONLY FOR TEST -----")]
	public bool isTest;

	void Start () 
	{
		localization_module.Initialization();
		for (int i = 0; i < localization_modules.Length; i++) {localization_modules [i].Initialization ();}

		// Moves the panel under the grandparent of the money text so it shows in the main UI
		// canvas, then resets scale and position so it sits centred there.
		panel_UI_breking_lock.SetParent (Camera.main.GetComponent<UI_element>().text_player_money.transform.parent.parent);
		panel_UI_breking_lock.SetSiblingIndex( 2);
		panel_UI_breking_lock.localScale = new Vector3 (1f, 1f, 1f);
		panel_UI_breking_lock.position = Vector3.zero;
		panel_UI_breking_lock.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 0);
		panel_UI_breking_lock.gameObject.SetActive (true);

		int difficulty = PlayerPrefs.GetInt ("Thieflvl");
		// A missing "Thieflvl" key reads as 0 and gives 3 pins; any value above 2 uses every entry
		// in locks.
		if (difficulty == 0 ) {count_locks = 3;} else if (difficulty == 1) {count_locks = 4;} else if (difficulty == 2) {count_locks = 5;} else {count_locks = locks.Length;}

		isStart = false;
		isFinish = false;
		GetComponent<Animator> ().enabled = true;

		cur_lock = 0;
		for (int i = 0; i < locks.Length; i++) 
		{
			if (i < count_locks) 
			{
				if (isTest) {locks[i].complete_range_value = 15;}

				// Random.Range with ints gives a whole value from 20 to 69.
				locks[i].percent_line_y = Random.Range(20,70);
				locks [i].skin_lock.SetBlendShapeWeight (0, locks [i].percent_line_y);
				locks [i].skin_lock.SetBlendShapeWeight (1, 100f);
				// Maps the random line to a target height. For example, 30 gives (50-30)/4 = 5,
				// and 60 gives -(60-50)/4 = -2.5, so targets lie between 7.5 and -4.75.
				locks [i].pos_complete = locks[i].percent_line_y >= 50f ? -(locks [i].percent_line_y - 50f) / 4f : (50f - locks[i].percent_line_y) / 4f;
				// The pin can travel 11 units either side of its parent's height. It starts at the
				// bottom, pos_min.
				locks [i].pos_min = locks [i].skin_lock.transform.parent.localPosition.y - 11f;
				locks [i].pos_max = locks [i].skin_lock.transform.parent.localPosition.y + 11;
				locks [i].pos_lock_y = locks [i].pos_min;
				locks [i].skin_lock.transform.localPosition = new Vector3 (locks [i].skin_lock.transform.localPosition.x, locks[i].pos_lock_y, locks [i].skin_lock.transform.localPosition.z);
				locks [i].spring.localScale = new Vector3 (locks [i].spring.localScale.x, locks [i].spring.localScale.y, 2500f - 68.18f * (11f + locks [i].pos_lock_y));
				// Keeps the pin's first material so later colour changes affect only this pin.
				locks[i].material = locks [i].skin_lock.materials [0];
                locks[i].material.color = Color.white;
            }
			else 
			{
				// Pins beyond count_locks are hidden rather than removed, so the array keeps its
				// layout.
				locks [i].skin_lock.gameObject.SetActive (false);
				locks [i].spring.gameObject.SetActive (false);
			}
		}

		text_message.text = string.Empty;

		Camera.main.GetComponent<GameUI>().isHide_Controls = true;
	}

	public void Active_tuttorial()
	{
		tuttorial_canvas.SetActive (true);
	}

	void Update ()
	{
		if (!isFinish & isStart) 
		{
			// Touch devices and the Windows editor each use their own input; other platforms get
			// no input here.
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) 
			{
				if (Input.touchCount > 0) 
				{
					currentTouch = Input.GetTouch (0);
					if (currentTouch.phase == TouchPhase.Moved) {Update_lock();}
					if (currentTouch.phase == TouchPhase.Ended) {Unlock ();}
				}
			}
				
			if (Application.platform == RuntimePlatform.WindowsEditor)
			{
				if (Input.mouseScrollDelta.y != 0) {Update_lock ();}
				if (Input.GetMouseButtonDown (0)) {Unlock ();}
			}
		}

	}
	void Update_lock()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor) 
		{
			// In the editor, the scroll wheel moves the pin up or down by its delta, kept within
			// pos_min and pos_max.
			locks[cur_lock].pos_lock_y = Mathf.Clamp (locks[cur_lock].pos_lock_y + Input.mouseScrollDelta.y, locks[cur_lock].pos_min, locks[cur_lock].pos_max);
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) 
		{
			// The touch delta is subtracted, so dragging up moves the pin down.
			locks[cur_lock].pos_lock_y = Mathf.Clamp (locks[cur_lock].pos_lock_y - currentTouch.deltaPosition.y, locks [cur_lock].pos_min, locks [cur_lock].pos_max);
		}

		locks [cur_lock].skin_lock.transform.localPosition = new Vector3 (locks [cur_lock].skin_lock.transform.localPosition.x, locks[cur_lock].pos_lock_y, locks [cur_lock].skin_lock.transform.localPosition.z);
		locks [cur_lock].spring.localScale = new Vector3 (locks [cur_lock].spring.localScale.x, locks [cur_lock].spring.localScale.y, 2500f - 68.18f * (11f + locks [cur_lock].pos_lock_y));
		// The green band is 0.3 of complete_range_value either side of the target. With the
		// default of 10 that is ±3, and with the test value of 15 it is ±4.5.
		if (locks [cur_lock].pos_lock_y <= locks [cur_lock].pos_complete + locks[cur_lock].complete_range_value * 0.3f & locks [cur_lock].pos_lock_y >= locks [cur_lock].pos_complete - locks[cur_lock].complete_range_value * 0.3f)
		{
            // Checking the colour first means the cue sound and message fire once on entering the
            // band, not on every frame.
            if(locks[cur_lock].material.color != Color.green)
            {
                locks[cur_lock].material.color = Color.green;
                aSources[2].Stop();
                aSources[2].Play();
                text_message.text = localization_modules[0].name + " :)";
                text_message.color = Color.green;
            }
        }
		else if (locks [cur_lock].pos_lock_y <= locks [cur_lock].pos_complete + locks[cur_lock].complete_range_value & locks [cur_lock].pos_lock_y >= locks [cur_lock].pos_complete - locks[cur_lock].complete_range_value)
		{
			if(locks[cur_lock].material.color != Color.yellow)
            {
                locks[cur_lock].material.color = Color.yellow;
                text_message.text = localization_modules[1].name + " :|";
                text_message.color = Color.yellow;
            }
           
        }
		else 
		{
			// The white branch has no colour check, so it rewrites the message on every move
			// outside both bands.
			locks [cur_lock].material.color = Color.white;
			text_message.text = localization_modules[2].name + " :(";
			text_message.color = Color.red;
		}

		// Sends the pin's normalised height, 0 at pos_min and 1 at pos_max, to the key animator.
		anim_unlock_key.SetFloat ("Pos_value", Mathf.InverseLerp (locks [cur_lock].pos_min, locks [cur_lock].pos_max, locks [cur_lock].pos_lock_y));
	}
	void Unlock()
	{
		// Uses the same green band as Update_lock, so only a green pin unlocks.
		if (locks [cur_lock].pos_lock_y <= locks [cur_lock].pos_complete + locks [cur_lock].complete_range_value * 0.3f & locks [cur_lock].pos_lock_y >= locks [cur_lock].pos_complete - locks [cur_lock].complete_range_value * 0.3f) 
		{
			aSources [0].Play ();

			// Snaps the pin exactly to its target and sets blend shape 1 to 0 to mark it as set.
			locks [cur_lock].skin_lock.transform.localPosition = new Vector3 (locks [cur_lock].skin_lock.transform.localPosition.x, locks[cur_lock].pos_complete, locks [cur_lock].skin_lock.transform.localPosition.z);
			locks [cur_lock].spring.localScale = new Vector3 (locks [cur_lock].spring.localScale.x, locks [cur_lock].spring.localScale.y, 2500f - 68.18f * (11f + locks [cur_lock].pos_complete));
			locks [cur_lock].skin_lock.SetBlendShapeWeight (1, 0);
			locks [cur_lock].material.color = Color.green;

			cur_lock++;
			// count_locks caps cur_lock, so pins beyond it stay hidden and are never indexed.
			if (cur_lock < count_locks)
			{
				// Resets the next pin to the bottom and moves the key under it horizontally,
				// keeping the key's own height.
				locks [cur_lock].pos_lock_y = locks [cur_lock].pos_min;
				locks [cur_lock].skin_lock.transform.localPosition = new Vector3(locks [cur_lock].skin_lock.transform.localPosition.x, locks [cur_lock].pos_lock_y, locks [cur_lock].skin_lock.transform.localPosition.z);
				anim_unlock_key.transform.position = new Vector3(locks [cur_lock].skin_lock.transform.position.x,anim_unlock_key.transform.position.y, locks [cur_lock].skin_lock.transform.position.z);
				anim_unlock_key.SetFloat("Pos_value",0);
			}
			else 
			{
				aSources [3].Play ();
				aSources [4].Stop ();
				isFinish = true;

				panel_UI_breking_lock.gameObject.SetActive (false);
				// Reparents the panel back under this object so that Destroy, two seconds later,
				// removes it as well.
				panel_UI_breking_lock.SetParent (transform);

				Camera.main.GetComponent<GameUI>().isHide_Controls = false;
				Destroy (gameObject,2f);
			}
		}
		else 
		{
			// A miss on the first pin does nothing. On later pins, the current pin is reset and
			// the previous pin is unset, and play returns to it.
			if (cur_lock > 0) 
			{
				aSources [1].Play ();
				locks [cur_lock].material.color = Color.white;
				text_message.text = localization_modules[2].name + " :(";
				text_message.color = Color.red;
				locks [cur_lock].pos_lock_y = locks [cur_lock].pos_min;
				locks [cur_lock].skin_lock.transform.localPosition = new Vector3 (locks [cur_lock].skin_lock.transform.localPosition.x, locks[cur_lock].pos_lock_y, locks [cur_lock].skin_lock.transform.localPosition.z);
				locks [cur_lock].spring.localScale = new Vector3 (locks [cur_lock].spring.localScale.x, locks [cur_lock].spring.localScale.y, 2500f - 68.18f * (11f + locks [cur_lock].pos_lock_y));

				cur_lock--;
				// Restores blend shape 1 to 100, as set in Start, so the previous pin looks unset
				// again.
				locks [cur_lock].skin_lock.SetBlendShapeWeight (1, 100);
				locks [cur_lock].pos_lock_y = locks [cur_lock].pos_min;
				locks [cur_lock].skin_lock.transform.localPosition = new Vector3 (locks [cur_lock].skin_lock.transform.localPosition.x, locks [cur_lock].pos_lock_y, locks [cur_lock].skin_lock.transform.localPosition.z);
				locks [cur_lock].spring.localScale = new Vector3 (locks [cur_lock].spring.localScale.x, locks [cur_lock].spring.localScale.y, 2500f -  68.18f * (11f + locks [cur_lock].pos_lock_y));
				locks [cur_lock].material.color = Color.white;
				anim_unlock_key.transform.position = new Vector3 (locks [cur_lock].skin_lock.transform.position.x, anim_unlock_key.transform.position.y, locks [cur_lock].skin_lock.transform.position.z);
				anim_unlock_key.SetFloat ("Pos_value", 0);
			}
		}
	}

	public void Event_anim(int id_anim)
	{
		// Id 1 lets Update read input and turns off this object's Animator, which Start turned on.
		if (id_anim == 1) 
		{
			isStart = true;
			GetComponent<Animator> ().enabled = false;
		}
		// Id 2 closes the game at once, with the same panel cleanup as finishing but with no
		// delay.
		if (id_anim == 2) 
		{
			aSources [4].Stop ();
			panel_UI_breking_lock.gameObject.SetActive (false);
			panel_UI_breking_lock.SetParent (transform);

			Camera.main.GetComponent<GameUI>().isHide_Controls = false;

			Destroy (gameObject);
		}
	}
}
/// <summary>
/// Holds the data for one pin. The hidden fields are filled in at run time by Start and
/// Update_lock. complete_range_value sets the width of the yellow band, and 0.3 of it sets the
/// green band.
/// </summary>
[System.Serializable]
public class Locks
{
	[HideInInspector]
	public float percent_line_y, pos_lock_y;
	public SkinnedMeshRenderer skin_lock;
	public Transform spring;
	[HideInInspector]
	public Material material;

	[HideInInspector]
	public float pos_min, pos_max, pos_complete;

	public float complete_range_value = 10;
}
