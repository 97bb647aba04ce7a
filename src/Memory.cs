/*
 * Reads a PlayerPrefs string and splits it at character code 47.
 */
using UnityEngine;
using System;


public class Memory {

	public static string[] Load (string pPrefs_key) {
		string[] tLoad = PlayerPrefs.GetString (pPrefs_key).Split (Convert.ToChar(47));
		return tLoad;
	}
}
