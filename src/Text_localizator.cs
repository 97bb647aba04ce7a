/*
 * Initializes each assigned localization module once at Start, in array order.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_localizator : MonoBehaviour {

	public Localization_module[] localization_modules;

	// Use this for initialization
	void Start () {
		for (int i = 0; i < localization_modules.Length; i++)
		{
			localization_modules[i].Initialization();
		}
	}
}
