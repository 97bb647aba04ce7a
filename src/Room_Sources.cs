/*
 * Shows one room entry's name and icon, and when its button is pressed with id 1 hands itself to
 * Room_customizer.Add_Room_Sources.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class Room_Sources : MonoBehaviour {

	public string name_room;
	public string key_localization;
	public Text text_name_room;
	public Type_apartment_room type_room = Type_apartment_room.bedroom;
	public GameObject flor;
	public GameObject panel_object;
	public Image icon_room;
	public Sprite sprite_room;
	public Transform instance_place;
	public Transform camera_rot_place;

	void Start () {

		// A localized name replaces name_room only when a key is set; otherwise the inspector name
		// is shown.
		if (key_localization != string.Empty) {
			
			name_room = LanguageManager.Instance.GetTextValue (key_localization);

		}

		text_name_room.text = name_room;
		icon_room.sprite = sprite_room;

	}
	

	public void Button_event(int id_button){

		if (id_button == 1) {

			Room_customizer.Add_Room_Sources (this);

		}

	}

}
