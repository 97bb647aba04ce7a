/*
 * Lists buildings with a saved state each and lets the player place one on the map. The arrays are
 * parallel by building index. OnEnable colours each row from its PlayerPrefs state. Chose_build
 * stores the choice and opens a confirm panel, whose answer goes to Enable_in_minimap for that
 * choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class Progr_static_buildings : MonoBehaviour {

	public GameObject[] checks;
	public Image[] icons;
	public Image[] image_bg;
	public Color[] colors;
	public Sprite[] sprites;
	[Space]
	public Image image_icon_question;
	public Text text_icon_question;
	public Text text_your_buildings;
	public int[] get_money;
	public int[] id_in_map;
	public Localization_manager[] localization_manager;
	public Localization_module[] localization_module;
	public string[] pprefs_keys;
	private int prefs_state;
	public Map_manager scr_Map_manager;
	public GameObject panel_choise;
	private int choice;
	private string name_get_money;
	private string name_day;
	private string name_your_buildings;

	void Start () {
		// Localized strings load only while name_get_money is unset.
		if (name_get_money == null) {
			name_get_money = SmartLocalization.LanguageManager.Instance.GetTextValue ("You_get_money");
			name_day = SmartLocalization.LanguageManager.Instance.GetTextValue ("Day");
			name_your_buildings = SmartLocalization.LanguageManager.Instance.GetTextValue ("Your_buildings");

			text_your_buildings.text = name_your_buildings;

			for (int i = 0; i < localization_manager.Length; i++) {
				// Example: with get_money[i] 50, the second line reads as the money text, " 50/"
				// and the day text.
				localization_manager [i].translates [1].name = name_get_money +" "+ get_money[i] +"/"+ name_day;
				localization_manager [i].Initialization ();
			}

			for (int i = 0; i < localization_module.Length; i++) {
				localization_module [i].Initialization ();
			}
		}
	}

	void OnEnable(){
		for (int i = 0; i < localization_manager.Length; i++) {
			prefs_state = PlayerPrefs.GetInt (pprefs_keys [i]);

			// colors holds three pairs: icon at state, text at 2 + state and background at 4 +
			// state. State 1 uses colors[1], colors[3] and colors[5].
			icons [i].color = colors [prefs_state];
			localization_manager [i].translates [0].text_target [0].GetComponent<Text> ().color = colors [2 + prefs_state];
			localization_manager [i].translates [1].text_target [0].GetComponent<Text> ().color = colors [2 + prefs_state];

			checks [i].SetActive ((prefs_state == 0) ? false : true);

			// This row text shows only while the building's state is 0, the opposite of its check
			// mark.
			localization_module [0].text_target [i].gameObject.SetActive((prefs_state == 0)? true : false);

			image_bg [i].color = colors [4+prefs_state];
		}
	}

	void OnDisable(){
		if (panel_choise) {
			panel_choise.SetActive (false);
		}
	}

	public void Chose_build(int id_button){
		choice = id_button;
		panel_choise.SetActive (true);
		image_icon_question.sprite = sprites [id_button];
		text_icon_question.text = localization_manager[id_button].translates[0].name;
	}

	/// <summary>
	/// Uses choice from the last Chose_build, which starts at 0 if none was made.
	/// </summary>
	public void Enable_in_minimap(bool isActive){
		if (isActive) {
			scr_Map_manager.Place_in_border (id_in_map [choice]);
		} else {
			scr_Map_manager.UnPlace_in_border (id_in_map [choice]);
		}

		panel_choise.SetActive (false);
	}
}
