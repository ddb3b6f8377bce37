/*
 * Creates one GoogleAnalyticsV4 instance from a prefab if none exists, configures it from the
 * current app info, and then destroys its own object.
 */
using UnityEngine;

public class StartGoogleAnalytics : MonoBehaviour {
	public GoogleAnalyticsV4 googleAnalyticsPrefab;
	
	public bool dryRunOnEditor = true;
	
	public bool androidSendIDFA = true;
	
	public bool iosSendIDFA = false;
	
	GoogleAnalyticsV4 ga;
	
	// Use this for initialization
	void Start () {
		if (GoogleAnalyticsV4.getInstance() == null) {
			StartGoogleAnalyticsNow();
		}
		Destroy (gameObject);
    }
		
	void StartGoogleAnalyticsNow() {
		ga = Instantiate(googleAnalyticsPrefab);
		// The log expects getInstance to still be null right after Instantiate, meaning the
		// instance registers itself only later, after the fields below are assigned.
		if (GoogleAnalyticsV4.getInstance() != null) {
			Debug.Log("ERROR: Awake() method should be renamed to Start() in GoogleAnalyticsV4.cs!!!");
		}
		// One tracking code from the current app serves all three platforms.
		ga.androidTrackingCode = AppInfo.CurrentAppInfo.googleAnalyticsTrackingCode;
		ga.IOSTrackingCode = AppInfo.CurrentAppInfo.googleAnalyticsTrackingCode;
		ga.otherTrackingCode = AppInfo.CurrentAppInfo.googleAnalyticsTrackingCode;

		ga.productName = AppInfo.CurrentAppInfo.appNameExt;
		ga.bundleIdentifier = AppInfo.CurrentAppInfo.bundleId;
		ga.bundleVersion = AppVersion.Version;
		ga.enableAdId = androidSendIDFA;
	}
}
