using UnityEngine;

/// <summary>
/// The player's stats (on Camera.main): each is a PlayerPrefs float from 0 to 1 under its key,
/// the values the phone's stats tab shows. Add_Characteristic raises stat id_characteristic.
/// </summary>
public class Characteristic : MonoBehaviour
{
    [Tooltip("PlayerPrefs keys of the stats, by id")]
    public string[] pprefs_keys;

    public void Add_Characteristic(int id_characteristic, float add_value)
    {
        PlayerPrefs.SetFloat(pprefs_keys[id_characteristic], Mathf.Clamp01(PlayerPrefs.GetFloat(pprefs_keys[id_characteristic]) + add_value));
    }
}
