/*
 * A static wrapper that forwards screen, event, exception, timing and social hits to the
 * GoogleAnalyticsV4 instance, with helpers for Google Play referrer strings and for opening a URL
 * with logging. Each logging call looks the instance up again and does nothing when it is null.
 * Any exception from the tracker is logged to the Unity console instead of reaching the caller.
 */
using UnityEngine;

public static class GA {
	static GoogleAnalyticsV4 ga;

	static bool CheckInstance() {
		ga = GoogleAnalyticsV4.getInstance();
		return ga != null;
	}

	public static void LogScreen(string title) {
		Debug.Log("GA.LogScreen: " + title);
		try {
			if(CheckInstance()) {
				ga.LogScreen(title);
			}
		} catch( System.Exception ex ){
			Debug.LogException( ex );
		}
	}

	public static void LogEvent( string eventCategory, string eventAction, string eventLabel, long value = 0 ){
		Debug.LogFormat("GA.LogEvent: cat:{0} act:{1} L:{2}", eventCategory, eventAction, eventLabel);
		try{
			if(CheckInstance()) {
				ga.LogEvent( eventCategory, eventAction, eventLabel, value );
			}
		}catch( System.Exception ex ){
			Debug.LogException( ex );
		}
	}


	public static void LogException( string exceptionDescription, bool isFatal ){
		try{
			if(CheckInstance()) {
				ga.LogException(exceptionDescription, isFatal );
			}
		}catch( System.Exception ex ){
			Debug.LogException( ex );
		}
	}

	public static void LogTiming( string timingCategory, long timingInterval, string timingName, string timingLabel ){
		Debug.LogFormat("GA.LogTiming: cat:{0} interval:{1} name:{2} label:{3}", timingCategory, timingInterval, timingName, timingLabel);
		try{
			if(CheckInstance()) {
				ga.LogTiming( timingCategory, timingInterval, timingName, timingLabel );
			}
		}catch( System.Exception ex ){
			Debug.LogException( ex );
		}
	}


	public static void LogSocial( string socialNetwork, string socialAction, string socialTarget ){
		Debug.LogFormat("GA.LogSocial({0}, {1}, {2})", socialNetwork, socialAction, socialTarget);
		try{
			if(CheckInstance()) {
				ga.LogSocial( socialNetwork, socialAction, socialTarget );
			}
		}catch( System.Exception ex ){
			Debug.LogException( ex );
		}
	}

	/// <summary>
	/// Builds a referrer parameter whose inner utm pairs are percent-encoded (%3D for =, %26 for
	/// &amp;), so they travel as one value. utm_content is added only when given. utm_term takes
	/// keyword, or the days-from-install string when keyword is null or empty. Example: "menu" and
	/// "x" append %26utm_content%3Dmenu%26utm_term%3Dx after the utm_medium pair.
	/// </summary>
	public static string GetGooglePlayParamString(string content_LinkName = "", string keyword = "") {
		string ret = "&referrer=utm_source%3Dtorvotor-app";
		ret += "%26utm_medium%3D" + AppInfo.AppNameExt;
		if(!string.IsNullOrEmpty(content_LinkName)) {
			ret += "%26utm_content%3D" + content_LinkName;
		}
		if(!string.IsNullOrEmpty(keyword)) {
			ret += "%26utm_term%3D" + keyword;
		} else {
			ret += "%26utm_term%3D" + DaysFromInstall.GetDaysStr();
		}
		return ret;
	}

	public static void OpenURL(string url, string eventAction) {
		LogEvent("OpenURL", eventAction, url, 0);
		Application.OpenURL(url);
	}
}
