using UnityEngine;

/// <summary>
/// The player's statistics, kept in PlayerPrefs by the gameplay.
/// </summary>
public class Stat
{
	public static string GetBestScore () {
		return PlayerPrefs.GetInt ("key_hs").ToString ();
	}
}
