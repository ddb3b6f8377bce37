/*
 * Logs screenName to analytics half a second after Start, adding " FULL" when addPurchaseState is
 * set and the full version is owned.
 */
using UnityEngine;

public class GALogScreen : MonoBehaviour {
	public string screenName;
	public bool addCurrentLevelNum;
	public bool addPurchaseState;

	private void Start () {
	    Invoke ("doLogScreen", 0.5f);
	}

	void doLogScreen() {
		string _screenName = screenName;

		if(addPurchaseState && AppInfo.IsFullVersion) {
			_screenName += " FULL";
		}

		GA.LogScreen(_screenName);
	}
}//class
