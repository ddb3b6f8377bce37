/*
 * Logs screenName to analytics when the object is destroyed, adding " FULL" when addPurchaseState
 * is set and the full version is owned.
 */
using UnityEngine;

public class GALogScreenOnDestroy : MonoBehaviour {
	public string screenName;
	public bool addCurrentLevelNum;
	public bool addPurchaseState;

	private void OnDestroy() {
		doLogScreen();
	}

	void doLogScreen() {
		string _screenName = screenName;

		if(addPurchaseState && AppInfo.IsFullVersion) {
			_screenName += " FULL";
		}

		GA.LogScreen(_screenName);
	}
}//class
