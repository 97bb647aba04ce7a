/*
 * Sets up the main menu. On a first launch it seeds stored player preferences with starting
 * values. It then loads the chosen language into the localization modules, asks for an
 * interstitial ad one second later unless the "noAds" flag is set, and routes the menu buttons.
 * Button_enter either loads the game scene or switches between the icon and options panels while
 * the start animation is idle. The stored "First_start" flag is what limits the seeding to one
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MobileAdsScr;

public class Main_Menu : MonoBehaviour {
	
	public Animator anim_start;
	public GameObject panel_icons;
	public GameObject panel_options;
	public Localization_module[] localization_modules;
	static int show_inter_count = 0;

	void Start()
	{
		// GetInt returns 0 for a missing key, so this block runs until First_start is written as 1
		// at its end.
		if (PlayerPrefs.GetInt("First_start") == 0)
		{
			// Only a Russian system language writes a language value; otherwise "language" stays
			// unset and reads as 0.
			if (Application.systemLanguage.ToString() == "Russian")
				PlayerPrefs.SetInt("language", 1);
			PlayerPrefs.SetInt("option_sound", 1);
			PlayerPrefs.SetInt("option_traf_dencity", 13);
			PlayerPrefs.SetFloat("Muscles", 0.2f);
			PlayerPrefs.SetFloat("Fat", 0.7f);
			PlayerPrefs.SetInt("pant0", 1);
			PlayerPrefs.SetInt("shirt0", 1);
			PlayerPrefs.SetFloat("amount_hungry", UnityEngine.Random.Range(0.8f, 0.96f));
			PlayerPrefs.SetFloat("amount_energy", UnityEngine.Random.Range(0.98f, 1f));
			PlayerPrefs.SetFloat("amount_mood", UnityEngine.Random.Range(0.5f, 0.82f));
			PlayerPrefs.SetInt("player_money", 200);
			PlayerPrefs.SetFloat("time_world_h", 7);
			PlayerPrefs.SetInt("map_status_" + 0, 1);
			PlayerPrefs.SetInt("First_start", 1);
			PlayerPrefs.SetInt("buy_car_" + 12, 1);
		}

		// The language has to be loaded before any module initializes its text.
		// It is loaded after the first launch has stored the system's language.
		localization_modules[0].Load_language();
		for (int i = 0; i < localization_modules.Length; i++)
		{
			localization_modules[i].Initialization();
		}

		// The coroutine waits one second after Start before it requests the ad.
		StartCoroutine(ChecAds());

		show_inter();
	}

	IEnumerator ChecAds()
	{
		yield return new WaitForSeconds(1);
		if (PlayerPrefs.GetInt("noAds") == 0)
		{
			AdsBuild.RequestInterstitial();
		}
	}

	public void Button_enter(int id_button)
	{
		// Id -1 starts the game, and the ad is shown only when ads are on and the first-launch
		// setup has been stored.
		if (id_button == -1)
		{
			if (PlayerPrefs.GetInt("noAds") == 0 && PlayerPrefs.GetInt("First_start") == 1)
				AdsBuild.ShowInterstitial();
			SceneManager.LoadScene("SmallCityTouch");
		}

		// While the start animation is running, the panel buttons do nothing.
		if (!anim_start.enabled)
		{
			// The first press of button 0 returns from options to the icons panel; a press with
			// the icons already shown starts the animation.
			if (id_button == 0)
			{
				if (!panel_icons.activeSelf)
				{
					panel_options.gameObject.SetActive(false);
					panel_icons.gameObject.SetActive(true);
				}
				else
					anim_start.enabled = true;
			}

			if (id_button == 1)
			{
				panel_options.gameObject.SetActive(true);
				panel_icons.gameObject.SetActive(false);
			}
		}
	}

	void show_inter()
	{
	}
}
