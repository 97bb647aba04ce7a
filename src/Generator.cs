/*
 * Runs a fuel-fed generator that powers the concrete mixer. Refill adds half a tank, capped at 1,
 * and on a cold start plays clips[0] and sends PowerOn true. Update then loops clips[1] once that
 * clip ends, drains fuel, and at zero calls Stop_generator. Stop_generator plays clips[2], hides
 * the fuel bar, shows the empty marker and sends PowerOn false.
 */
using UnityEngine;
using System.Collections;

public class Generator : MonoBehaviour {

	public bool 	isWork;
	public float 	fuel;
	public float 	speed;

	public UnityEngine.UI.Image 	fuel_line;
	public UnityEngine.UI.Image 	fuel_Empty;

	public GameObject plant_place;
	public AudioSource ASource;
	public AudioClip[] clips;
	/// <summary>
	/// 1 while the start clip plays and 0 otherwise; Update uses it to switch to the loop clip.
	/// </summary>
	int state;
	// Use this for initialization
	void Start () {
		fuel_line.transform.parent.gameObject.SetActive (false);
		fuel_Empty.gameObject.SetActive (false);
	}

	public void Refill () {
		fuel += 0.5f;
		if (fuel > 1f) {
			fuel = 1f;
		}
		// Only a stopped generator replays the start clip and powers the mixer, so refuelling
		// while running just tops up the fuel.
		if (!isWork) {
			ASource.clip = clips [0];
			ASource.loop = false;
			ASource.Play ();
			state = 1;
			scr_concrete_mixer.SendMessage ("PowerOn", true);
		}
		isWork = true;
		fuel_line.fillAmount = fuel;
		fuel_line.transform.parent.gameObject.SetActive (true);
		fuel_Empty.gameObject.SetActive (false);
	}

	public void transform_object (string id_tr) {
		
	}

	IEnumerator disable () {
		yield return new WaitForSeconds (0.01f);
		plant_place.SetActive (false);
	}

	public void Plant_generator () {
		tag = "Stock";
		fuel_Empty.gameObject.SetActive (true);
	}




	public Concrete_Mixer scr_concrete_mixer;
	

	void Update () {
		if (isWork) {
			if (state == 1 && !ASource.isPlaying) {
				ASource.clip = clips [1];
				ASource.Play ();
				ASource.loop = true;
			}
			// Fuel drops by speed each second of game time, whatever the frame rate.
			fuel -= speed * Time.deltaTime;
			fuel_line.fillAmount = fuel;
			if (fuel <= 0f) {
				Stop_generator ();
			}
		}
	}

	public void Stop_generator () {
		ASource.Stop ();
		ASource.clip = clips [2];
		ASource.Play ();
		ASource.loop = false;
		state = 0;
		isWork = false;
		fuel_line.transform.parent.gameObject.SetActive (false);
		fuel_Empty.gameObject.SetActive (true);
		scr_concrete_mixer.SendMessage ("PowerOn", false);
	}
	//END CLASS
}
