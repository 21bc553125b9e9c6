using UnityEngine;

/// <summary>
/// Remembers the talks the player has seen.
/// </summary>
public static class DRTalkSystemPlayerPrefs
{
	public static bool HasKey(long id) { return PlayerPrefs.HasKey("TalkSystem_" + id); }

	public static void Save(long id)
	{
		PlayerPrefs.SetInt("TalkSystem_" + id, 1);
		PlayerPrefs.Save();
	}
}
