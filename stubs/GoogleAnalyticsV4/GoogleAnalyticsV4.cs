// Stand-in for the Google Analytics V4 plug-in, not the plug-in's code: written from how the game
// calls it. Sends nothing over the network; every hit is one Debug.Log line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
	public string androidTrackingCode;
	public string IOSTrackingCode;
	public string otherTrackingCode;
	public string productName;
	public string bundleIdentifier;
	public string bundleVersion;
	public bool enableAdId;

	static GoogleAnalyticsV4 instance;

	public static GoogleAnalyticsV4 getInstance()
	{
		return instance;
	}

	// Start, not Awake: the creator fills in the fields right after Instantiate, before this runs.
	void Start()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	public void LogScreen(string title)
	{
		Debug.Log("GoogleAnalyticsV4.LogScreen: " + title + " tid:" + otherTrackingCode);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Debug.Log("GoogleAnalyticsV4.LogEvent: cat:" + eventCategory + " act:" + eventAction + " label:" + eventLabel + " value:" + value + " tid:" + otherTrackingCode);
	}

	public void LogException(string exceptionDescription, bool isFatal)
	{
		Debug.Log("GoogleAnalyticsV4.LogException: " + exceptionDescription + " fatal:" + isFatal + " tid:" + otherTrackingCode);
	}

	public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
	{
		Debug.Log("GoogleAnalyticsV4.LogTiming: cat:" + timingCategory + " interval:" + timingInterval + " name:" + timingName + " label:" + timingLabel + " tid:" + otherTrackingCode);
	}

	public void LogSocial(string socialNetwork, string socialAction, string socialTarget)
	{
		Debug.Log("GoogleAnalyticsV4.LogSocial: network:" + socialNetwork + " act:" + socialAction + " target:" + socialTarget + " tid:" + otherTrackingCode);
	}
}
