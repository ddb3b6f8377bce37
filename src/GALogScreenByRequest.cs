using UnityEngine;
using UnityEngine.UI;

public class GALogScreenByRequest : MonoBehaviour {
	public string screenName;
	public bool addCurrentLevelNum;

	public void LogScreenNow() {
		Debug.LogError("* LogScreenNow() - not implemented");
	}
}//class
