/*
 * When this object is disabled, runs the linked GameUI's hands-pickup animation with 0, if a
 * GameUI is assigned.
 */
using UnityEngine;

public class OnDisabe_hands_up : MonoBehaviour {

	public GameUI scr_GameUI;

	void OnDisable()
	{
		if (scr_GameUI)
		{
			scr_GameUI.Anim_Pickup_hands(0);
		}
	}
}
