/*
 * Sends the startup language and music settings to GA once per app run. A static flag shared by
 * all instances guards this, and the sending is delayed 0.4 s through a name-based Invoke.
 */
using UnityEngine;

public class GALogStartValues : MonoBehaviour {

	static bool isReported = false;
	
	// Use this for initialization
	void Start () {
		if (!isReported) {
			isReported = true;
			Invoke ("doLogValues", 0.4f);
		}
	}

	void doLogValues() {
		// The numeric value here is the system language enum cast to int.
		GA.LogEvent ("Start Values", "App Language", MyLang.Language + "", (int)Application.systemLanguage);
		GA.LogEvent ("Start Values", "Sys Language", Application.systemLanguage + "", 0);
		GA.LogEvent ("Start Values", "App/Sys Languages", MyLang.Language + " / " + Application.systemLanguage + "", 0);
		GA.LogEvent ("Start Values", "Music", AppSettings.MusicOn + "", AppSettings.MusicOn ? 1 : 0);
	}
}
