/*
 * Fills UI texts from localization keys. The manager runs each module's Initialization, which
 * replaces name with the localized value when the key is non-empty and then writes name into every
 * non-null target.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Localization_manager  {

    public Localization_module[] translates;

    public void Initialization () {
		for (int id = 0; id < translates.Length; id++) {
			translates [id].Initialization ();
		}
    }

    //END CLASS
}

[System.Serializable]
public class Localization_module {

    public string name;
    public string key_localization;
	[Tooltip ("Если указать то будет заменять текст при initialization")]
	public UnityEngine.UI.Text[] text_target;

    string[] langs = new string[] { "en", "ru" };
	public void Initialization () {
		if (key_localization != string.Empty) {
			name = SmartLocalization.LanguageManager.Instance.GetTextValue(key_localization);
		}
		for (int id = 0; id < text_target.Length; id++) {
			if (text_target [id]) {
				text_target [id].text = name;
			}
		}
    }
  
    /// <summary>
    /// The stored language preference is used as an index, so 0 selects en and 1 selects ru.
    /// </summary>
    public void Load_language () {
        SmartLocalization.LanguageManager.Instance.ChangeLanguage(langs[PlayerPrefs.GetInt("language")]);
    }
    //END CLASS
}
