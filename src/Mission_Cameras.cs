using UnityEngine;

/// <summary>
/// The camera helper a mission or a place holds in a field. Initialization is called from the
/// holder's Start and finds the main camera's UI_element for it.
/// </summary>
[System.Serializable]
public class Mission_Cameras {

	[HideInInspector]
	public UI_element scr_UI_element;

	public void Initialization (Mission_Message message_manager, MonoBehaviour scr_owner) {

		scr_UI_element = Camera.main.GetComponent <UI_element> ();

	}

}
