/*
 * Applies the stored options in a game scene: the sound flag turns the main camera's AudioListener
 * on or off, and the traffic density becomes the Amount of the TSTrafficSpawner on this object.
 */
using UnityEngine;

public class Options_loader : MonoBehaviour {

	void Start()
	{
		if (PlayerPrefs.GetInt("option_sound") == 0)
			Camera.main.GetComponent<AudioListener>().enabled = false;
		else
			Camera.main.GetComponent<AudioListener>().enabled = true;

		GetComponent<TSTrafficSpawner>().Amount = PlayerPrefs.GetInt("option_traf_dencity");
	}
}
