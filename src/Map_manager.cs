/*
 * Keeps map visibility per radar target in sync between the targets, their UI toggles and the
 * stored keys "map_status_<index>". ratar_targets, toggles and icons are addressed by one shared
 * index, so they must have matching order and at least the targets' length. Toggle events call
 * Take_id_toggle to record a row and then Change with the new value. Place_in_border and
 * UnPlace_in_border set a given index directly and store it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Map_manager : MonoBehaviour {

	public Radar_target[] ratar_targets;
	public Toggle[] toggles;
	public Image[] icons;
	int temp_id_toggle = 0;
	bool isInitialize = false;
	public Localization_module[] localization_module;
	public Localization_module localization_module2;

	void Start()
	{
		// Keys that were never written read as 0, meaning hidden.
		for (int i = 0; i < ratar_targets.Length; i++)
		{
			ratar_targets[i].map_status = PlayerPrefs.GetInt("map_status_" + i);
		}
		// Hide(true) fills the icons and toggles from the loaded statuses; Hide(false) then passes
		// false to every target.
		Hide(true);
		Hide(false);
		this.enabled = false;

		for (int i = 0; i < localization_module.Length; i++)
		{
			localization_module[i].Initialization();
		}

		localization_module2.Initialization();
	}

	/// <summary>
	/// This must run before Change, because Change acts on whichever index was stored last.
	/// </summary>
	public void Take_id_toggle(int id_toggle)
	{
		temp_id_toggle = id_toggle;
	}

	public void Change(bool isTrue)
	{
		// A status of 1 means shown and 0 means hidden; it is written back under the same index
		// key.
		if (isTrue)
			ratar_targets[temp_id_toggle].map_status = 1;
		else
			ratar_targets[temp_id_toggle].map_status = 0;

		PlayerPrefs.SetInt("map_status_" + temp_id_toggle, ratar_targets[temp_id_toggle].map_status);

		ratar_targets[temp_id_toggle].Hide(true);

		toggles[temp_id_toggle].isOn = isTrue;
	}

	public void Hide(bool isHide)
	{
		if (isHide)
		{
			if (!isInitialize)
			{
				for (int i = 0; i < ratar_targets.Length; i++)
				{
					// Each icon takes the sprite of the matching target's radar source, and each
					// toggle mirrors that target's status.
					icons[i].sprite = ratar_targets[i].radar_source.sprite;
					if (ratar_targets[i].map_status == 1)
						toggles[i].isOn = true;
					else
						toggles[i].isOn = false;
				}
			}
		}
		
		for (int i = 0; i < ratar_targets.Length; i++)
		{
			ratar_targets[i].Hide(isHide);
		}
	}

	public void Place_in_border(int id_element)
	{
		ratar_targets[id_element].Hide(false);
		ratar_targets[id_element].radar_source.isInBorder = true;
		toggles[id_element].isOn = true;
		ratar_targets[id_element].map_status = 1;
		PlayerPrefs.SetInt("map_status_" + id_element, ratar_targets[id_element].map_status);
	}

	public void UnPlace_in_border(int id_element)
	{
		ratar_targets[id_element].Hide(false);
		ratar_targets[id_element].radar_source.isInBorder = false;
		toggles[id_element].isOn = false;
		ratar_targets[id_element].map_status = 0;
		PlayerPrefs.SetInt("map_status_" + id_element, ratar_targets[id_element].map_status);
	}
}
