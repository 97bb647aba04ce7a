/*
 * Runs a clothing shop in front of a mirror where the player previews shirts, pants, caps and
 * hats, then buys or selects them, with money and ownership stored in PlayerPrefs.
 * Take_Message("dress") moves the camera and player to fixed points, locks input and puts the
 * panel under the UI canvas, and Take_Message("exit") undoes this. Button_Switch_panel opens a
 * category tab and refreshes its price labels, Button_Switch_clothe dresses the body as a preview
 * and places the buy button, and Button_buy pays for or records the choice. id_change_shop and
 * id_change_order carry the chosen category and item between these calls.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Dress_Shop : MonoBehaviour {

	public GameObject panel_Dress;
	public GameObject pointer_dress;
	public GameObject mirror;
	public Transform pos_camera;
	public Transform pos_player;
	public Transform pos_player_buy;
	/// <summary>
	/// Indexed by tab id: tab 0 is the top level, and tabs 1, 2, 4 and 5 map to shops[id - 1].
	/// </summary>
	public GameObject[] panels_shop_type;
	/// <summary>
	/// Paired by index with names_shop_type_key_localization, which must be at least as long.
	/// </summary>
	public Text[] text_shop_type;
	public string[] names_shop_type_key_localization;
	/// <summary>
	/// Current tab: 0 top level, 1 shirt, 2 pant, 4 cap, 5 hat.
	/// </summary>
	int id_change_shop;
	/// <summary>
	/// Item index last picked in Button_Switch_clothe, read later by Button_buy.
	/// </summary>
	int id_change_order;

	PlayerCamera scr_PlayerCamera;
	Player_body scr_Player_body;
	ThirdPersonUserControl scr_ThirdPersonUserControl;
	public Mission_Cameras camera_manager;
	public Drees_shop_types[] shops;
	public Animator anim_button_buy;
	public Image buy_icon;
	public Text buy_text;

	/// <summary>
	/// Set by a paid purchase so that exit plays the long warp and moves the player to
	/// pos_player_buy, then cleared there.
	/// </summary>
	bool isBuy_some;

	/// <summary>
	/// Paired by index with dress_Curtains_off, which must be at least as long.
	/// </summary>
	public GameObject[] dress_Curtains_on;
	public GameObject[] dress_Curtains_off;

	public Localization_module[] localization_modules;
	public Sprite[] buy_sprites;//0-buy, 1-select

	void Start () {

		camera_manager.Initialization (null, this);
		// The main camera must carry PlayerCamera, whose target supplies the body and input
		// components.
		scr_PlayerCamera = Camera.main.GetComponent <PlayerCamera> ();
		scr_Player_body = scr_PlayerCamera.target.GetComponent <Player_body> ();
		scr_ThirdPersonUserControl = scr_PlayerCamera.target.GetComponent <ThirdPersonUserControl> ();

		for (int a = 0; a < localization_modules.Length; a++) {

			localization_modules [a].Initialization ();

		}

		for (int sh = 0; sh < shops.Length; sh++) {
			for (int sc = 0; sc < shops[sh].shop_sources.Length; sc++) {

				// Item labels show the inspector name as entered, not a localized one.
				shops [sh].shop_sources [sc].text_name.text = shops [sh].shop_sources [sc].name;

			}
		}

		for (int t = 0; t < text_shop_type.Length; t++) {
			
			text_shop_type [t].text = LanguageManager.Instance.GetTextValue (names_shop_type_key_localization [t]);

		}

		for (int c = 0; c < dress_Curtains_on.Length; c++) {

			// With int arguments Random.Range returns 0, 1 or 2, so about one curtain in three
			// moves its on object to the origin and the rest move the off object.
			if (Random.Range (0, 3) == 1) {

				dress_Curtains_on [c].transform.position = Vector3.zero;

			} else {

				dress_Curtains_off [c].transform.position = Vector3.zero;

			}

		}

	}

	void Update(){

		// While the panel is closed, the pointer comes back only once the player is more than one
		// unit away from it.
		if (!pointer_dress.activeSelf && !panel_Dress.activeSelf) {
					if (Vector3.Distance(scr_Player_body.transform.position, pointer_dress.transform.position)>1.0f) {
						pointer_dress.SetActive (true);
					}
        }
	}

	void Transform_UI(bool isTransform_To_Canvas){

		if (isTransform_To_Canvas) {
			
			// Parented beside the money text at sibling index 0, so the panel draws behind those
			// siblings, with scale and anchored position reset.
			panel_Dress.transform.SetParent (camera_manager.scr_UI_element.text_player_money.transform.parent);
			panel_Dress.transform.SetSiblingIndex (0);
			panel_Dress.transform.localScale = new Vector3 (1, 1, 1);
			panel_Dress.transform.position = Vector3.zero;
			panel_Dress.GetComponent <RectTransform> ().anchoredPosition = new Vector2 (0, 0);

		} else {
			
			panel_Dress.transform.SetParent (transform);

		}

	}

	/// <summary>
	/// Only "dress" and "exit" do anything; other strings are ignored.
	/// </summary>
	public void Take_Message(string id_name){

		if (id_name == "dress") {

			mirror.SetActive (true);

			// The follow camera is disabled before the camera and player snap to the pos_camera
			// and pos_player points.
			scr_PlayerCamera.enabled = false;
			scr_PlayerCamera.transform.position = pos_camera.position;
			scr_PlayerCamera.transform.rotation = pos_camera.rotation;
			scr_PlayerCamera.target.position = pos_player.position;
			scr_PlayerCamera.target.rotation = pos_player.rotation;

			Camera.main.GetComponent <GameUI> ().isHide_Controls = true;
			Camera.main.GetComponent <UI_element> ().anim_image_warp.Play ("Locate_Disable");

			scr_ThirdPersonUserControl.isCanInput = false;
			// Zeroing Forward and Turn stops the movement blend while input is locked.
			scr_ThirdPersonUserControl.GetComponent <Animator> ().SetFloat ("Forward", 0);
			scr_ThirdPersonUserControl.GetComponent <Animator> ().SetFloat ("Turn", 0);

            scr_ThirdPersonUserControl.Restore_fatigue_value(0);

			Transform_UI (true);

			panel_Dress.gameObject.SetActive (true);

		}
   
		if (id_name == "exit") {

			mirror.SetActive (false);

			scr_PlayerCamera.enabled = true;

			panel_Dress.gameObject.SetActive (false);

			Camera.main.GetComponent <GameUI> ().isHide_Controls = false;

			// The player is moved to pos_player_buy only after a paid purchase; merely selecting
			// an owned item keeps the position.
			if (isBuy_some) {
				
				Camera.main.GetComponent <UI_element> ().anim_image_warp.Play ("Location_very_long_disable");
				scr_Player_body.transform.position = pos_player_buy.position;
				scr_Player_body.transform.rotation = pos_player_buy.rotation;

				isBuy_some = false;

			} else {

				Camera.main.GetComponent <UI_element> ().anim_image_warp.Play ("Locate_Disable");

			}

			Transform_UI (false);

			scr_ThirdPersonUserControl.isCanInput = true;

		}

	}

    public void Button_Switch_panel(int id_button) {

		// Negative ids act as back: at the top level this exits, and inside a category it hides
		// the buy button, reloads the saved clothes to drop any preview, and returns to tab 0.
		if (id_button < 0) {
			

			if (id_change_shop == 0) {
				Take_Message ("exit"); 
			} else {

				if (anim_button_buy.gameObject.activeSelf) {

					anim_button_buy.gameObject.SetActive (false);

				}

				scr_Player_body.Load_Clothes ();
        
				Button_Switch_panel (0);

			}

		} else {

			for (int a = 0; a < panels_shop_type.Length; a++) {

            	if (panels_shop_type[a].activeSelf) {

					panels_shop_type[a].SetActive (false);
				}

			}

			panels_shop_type[id_button].SetActive(true);
			id_change_shop = id_button;

			// Only tabs 1, 2, 4 and 5 have a save prefix; any other tab skips the price refresh.
			string t_name_save = id_button == 1 ? "shirt" : id_button == 2 ? "pant" : id_button == 4 ? "cap" : id_button == 5 ? "hat" : string.Empty;

			if (t_name_save != string.Empty) {


				// The shirt tab keeps its items under its first child, the others directly under
				// the panel; the count must not exceed shop_sources.Length.
				if (id_button == 1) {

					for (int a = 0; a < panels_shop_type [id_button].transform.GetChild (0).childCount; a++) {

						// A missing key reads as 0, meaning unowned, so the label shows the cost,
						// e.g. "150$"; owned items hide it.
						if (PlayerPrefs.GetInt (t_name_save + a) == 0) {

							if (!shops [id_change_shop - 1].shop_sources [a].text_cost.gameObject.activeSelf) {

								shops [id_change_shop - 1].shop_sources [a].text_cost.gameObject.SetActive (true);

							}

							shops [id_change_shop - 1].shop_sources [a].text_cost.text = shops [id_change_shop - 1].shop_sources [a].cost + "$";

						} else {

							if (shops [id_change_shop - 1].shop_sources [a].text_cost.gameObject.activeSelf) {

								shops [id_change_shop - 1].shop_sources [a].text_cost.gameObject.SetActive (false);

							}

						}

					}

				} else {

					for (int a = 0; a < panels_shop_type [id_button].transform.childCount; a++) {

						if (PlayerPrefs.GetInt (t_name_save + a) == 0) {

							if (!shops [id_change_shop - 1].shop_sources [a].text_cost.gameObject.activeSelf) {

								shops [id_change_shop - 1].shop_sources [a].text_cost.gameObject.SetActive (true);

							}

							shops [id_change_shop - 1].shop_sources [a].text_cost.text = shops [id_change_shop - 1].shop_sources [a].cost + "$";

						} else {

							if (shops [id_change_shop - 1].shop_sources [a].text_cost.gameObject.activeSelf) {

								shops [id_change_shop - 1].shop_sources [a].text_cost.gameObject.SetActive (false);

							}

						}

					}

				}

			}

		}

	}

	public void Button_Switch_clothe(int id_button){

		id_change_order = id_button;

		if (id_change_shop == 1 | id_change_shop == 2) {

						// Shirts and pants pass the tab id to Clothe; caps and hats pass 0 or 1 to
						// Clothe_caps.
						scr_Player_body.Clothe (id_change_shop, id_button);

			// Unowned items get module 3's text with sprite 0, owned ones module 4's text with
			// sprite 1.
			if (PlayerPrefs.GetInt ((id_change_shop == 1 ? "shirt" : "pant") + id_button) == 0) {

				buy_text.text = localization_modules [3].name;
				buy_icon.sprite = buy_sprites [0];

			} else {

				buy_text.text = localization_modules [4].name;
				buy_icon.sprite = buy_sprites [1];
			
			}
		
		}

		if (id_change_shop == 4 | id_change_shop == 5) {

						scr_Player_body.Clothe_caps (id_change_shop == 4 ? 0 : 1, id_button);

			if (PlayerPrefs.GetInt ((id_change_shop == 4 ? "cap" : "hat") + id_button) == 0) {

				buy_text.text = localization_modules [3].name;
				buy_icon.sprite = buy_sprites [0];

			} else {

				buy_text.text = localization_modules [4].name;
				buy_icon.sprite = buy_sprites [1];

			}
		}

		// The button moves into the picked item's row and takes its label's y, keeping its own x
		// and z.
		anim_button_buy.transform.SetParent (shops [id_change_shop - 1].shop_sources [id_button].text_name.transform.parent);
		anim_button_buy.transform.position = new Vector3 (anim_button_buy.transform.position.x, shops [id_change_shop - 1].shop_sources [id_button].text_name.transform.position.y, anim_button_buy.transform.position.z);

		// Showing it the first time plays its enable state; if already visible, the animation is
		// replayed.
		if (!anim_button_buy.gameObject.activeSelf) {

			anim_button_buy.gameObject.SetActive (true);

		} else {

			anim_button_buy.Play ("buy_button_anim");

		}

	}

	public void Button_buy(){

		string t_save_name = id_change_shop == 1 ? "shirt" : id_change_shop == 2 ? "pant" : id_change_shop == 4 ? "cap" : id_change_shop == 5 ? "hat" : string.Empty;

		// The ownership key is prefix plus item index, e.g. "cap2"; tab ids without a prefix give
		// keys like "3".
		if (PlayerPrefs.GetInt (t_save_name + id_change_order) == 0) {

			if (PlayerPrefs.GetInt ("player_money") >= shops [id_change_shop-1].shop_sources[id_change_order].cost) {

				// E.g. 500 money and a cost of 150 leaves 350.
				PlayerPrefs.SetInt ("player_money", PlayerPrefs.GetInt ("player_money") - shops[id_change_shop-1].shop_sources[id_change_order].cost);
				

				if (id_change_shop == 1) {

					PlayerPrefs.SetInt ("shirt" + id_change_order, 1);
					// Worn shirt and pant indexes go to "id_body1" and "id_body2"; caps and hats
					// share "id_header" as "Cap_n" or "Hat_n", so one replaces the other.
					PlayerPrefs.SetInt ("id_body"+1, id_change_order);

				} else if (id_change_shop == 2) {

					PlayerPrefs.SetInt ("pant" + id_change_order, 1);
					PlayerPrefs.SetInt ("id_body"+2, id_change_order);

				} else if (id_change_shop == 4) {

					PlayerPrefs.SetInt ("cap" + id_change_order, 1);
                    PlayerPrefs.SetString("id_header", "Cap_" + id_change_order);

				} else if (id_change_shop == 5) {
					
					PlayerPrefs.SetInt ("hat" + id_change_order, 1);
                    PlayerPrefs.SetString("id_header", "Hat_" + id_change_order);

				}

				PlayerPrefs.SetString("id_complete_aim", "0400");

				anim_button_buy.gameObject.SetActive (false);

				isBuy_some = true;

				// Returning to tab 0 keeps the previewed clothes on, which now match the saved
				// choice.
				Button_Switch_panel (0);

			} else {

				// With too little money nothing is saved and the buy button stays visible.
				Camera.main.SendMessage ("Not_enough_player_money");

			}

		} else {

			// Already owned: only the worn choice is saved, no money changes and isBuy_some stays
			// false.
			if (id_change_shop == 1) {

				PlayerPrefs.SetInt ("id_body"+1, id_change_order);

			} else if (id_change_shop == 2) {

				PlayerPrefs.SetInt ("id_body"+2, id_change_order);

			} else if (id_change_shop == 4) {

                PlayerPrefs.SetString("id_header", "Cap_" + id_change_order);

			} else if (id_change_shop == 5) {

                PlayerPrefs.SetString("id_header", "Hat_" + id_change_order);

			}

			anim_button_buy.gameObject.SetActive (false);

			Button_Switch_panel (0);

		}

	}

	/// <summary>
	/// One category; shop_sources is indexed by the same item index used in the save keys and the
	/// panel's child order.
	/// </summary>
	[System.Serializable]
	public class Drees_shop_types{

		public string name_shop;
		public Drees_shop_source[] shop_sources;

	}

	/// <summary>
	/// One item: its inspector name, price, and the labels that show them.
	/// </summary>
	[System.Serializable]
	public class Drees_shop_source{

		public string name;
		public int cost;
		public Text text_name;
		public Text text_cost;

	}

}
