using UnityEngine;

/// <summary>
/// The player's settings, kept in PlayerPrefs across runs.
/// </summary>
public static class AppSettings {
	public static bool MusicOn {
		get { return GetBool("MusicOn", true); }
		set { SetBool("MusicOn", value); }
	}

	public static bool ShowPuzzleGrid {
		get { return GetBool("ShowPuzzleGrid", true); }
		set { SetBool("ShowPuzzleGrid", value); }
	}

	/// <summary>
	/// On by default; no screen changes it.
	/// </summary>
	public static bool PuzzleAutoCompletion {
		get { return GetBool("PuzzleAutoCompletion", true); }
	}

	static bool GetBool(string key, bool defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	static void SetBool(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
