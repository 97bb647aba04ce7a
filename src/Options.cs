/*
 * Drives the options panel. Start initializes its localization modules, shows the stored sound
 * state and maps the stored traffic density onto a 0..1 slider. The buttons flip the stored sound
 * and language values. The language button also re-initializes the main menu's modules, found on
 * the main camera, so both panels switch together. Traffic density is stored as an integer from 5
 * to 40.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour {

	public Image image_sound;
	public GameObject panel_image_sound;
	public Text text_id_language;
	public Slider slider_traffic_dencity;

	public Localization_module[] localization_modules;
	
	void Start()
	{
		for (int i = 0; i < localization_modules.Length; i++)
		{
			localization_modules[i].Initialization();
		}

		if (PlayerPrefs.GetInt("option_sound") == 0)
		{
			// A faded icon with the overlay panel shown marks sound as off (0).
			image_sound.color = new Color(0, 0, 0, 0.3f);
			panel_image_sound.SetActive(true);
		}
		else
		{
			image_sound.color = new Color(0, 0, 0, 1);
			panel_image_sound.SetActive(false);
		}

		text_id_language.text = localization_modules[0].name;
		// InverseLerp maps 5..40 onto 0..1; the first-launch default 13 gives (13-5)/35 ≈ 0.229.
		slider_traffic_dencity.value = Mathf.InverseLerp(5, 40, PlayerPrefs.GetInt("option_traf_dencity"));
		
		LongClass.CreateInstance();
	}

	public void Button_language()
	{
		// Only 0 and 1 swap; any other stored value is written back unchanged.
		int id_language = PlayerPrefs.GetInt("language");
		if (id_language == 0)
			id_language = 1;
		else if (id_language == 1)
			id_language = 0;
	
		PlayerPrefs.SetInt("language", id_language);

		// Same order as at menu start-up: load the language first, then initialize the modules.
		localization_modules[0].Load_language();
		for (int i = 0; i < localization_modules.Length; i++)
		{
			localization_modules[i].Initialization();
		}

		// This needs a Main_Menu on the main camera; otherwise main_Menu is null here.
		Main_Menu main_Menu = Camera.main.GetComponent<Main_Menu>();
		for (int i = 0; i < main_Menu.localization_modules.Length; i++)
		{
			main_Menu.localization_modules[i].Initialization();
		}
		text_id_language.text = localization_modules[0].name;
	}

	public void Button_Sounds()
	{
		int option_sound = PlayerPrefs.GetInt("option_sound");
		if (option_sound == 0)
			option_sound = 1;
		else
			option_sound = 0;
		PlayerPrefs.SetInt("option_sound", option_sound);

		if (option_sound == 0)
		{
			image_sound.color = new Color(0, 0 ,0 ,0.3f);
			panel_image_sound.SetActive(true);
		}
		else
		{
			image_sound.color = new Color(0, 0, 0, 1);
			panel_image_sound.SetActive(false);
		}
	}

	public void Button_Trafic_dencity()
	{
		// Lerp maps the slider back to a density and the cast truncates: 0.229 gives 13.015,
		// stored as 13, and a full slider gives 40.
		PlayerPrefs.SetInt("option_traf_dencity", (int)Mathf.Lerp(5, 40, slider_traffic_dencity.value));
	}
}
