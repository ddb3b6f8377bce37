/*
 * Logs screenName to analytics only when LogScreenNow is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class GALogScreenByRequest : MonoBehaviour {
	public string screenName;
	public bool addCurrentLevelNum;

	public void LogScreenNow() {
		GA.LogScreen(screenName);
	}
}//class
