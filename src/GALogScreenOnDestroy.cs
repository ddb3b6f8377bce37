using UnityEngine;

public class GALogScreenOnDestroy : MonoBehaviour {
	public string screenName;
	public bool addCurrentLevelNum;
	public bool addPurchaseState;

	private void OnDestroy() {
		doLogScreen();
	}

	void doLogScreen() {
		Debug.LogError("* doLogScreen() - not implemented");
	}
}//class
