/*
 * Each method forwards unchanged to Unity's PlayerPrefs, so a missing key reads as 0 or an empty
 * string, and Save writes pending changes to storage.
 */
using UnityEngine;

/// <summary>
/// The game's saved settings, kept in the engine's PlayerPrefs.
/// </summary>
public static class DRPlayerPrefs
{
	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
	public static string GetString(string key) { return PlayerPrefs.GetString(key); }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
	public static void Save() { PlayerPrefs.Save(); }
}
