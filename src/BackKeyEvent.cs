using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Each instance takes the next back-key level when it starts, and only the highest level reacts to
/// Escape, so the newest one handles back.
/// </summary>
public class BackKeyEvent : MonoBehaviour {

	public static int backKeyLevel = 0;
	public UnityEvent backKeyEvent;

	public bool ignoreKeyLevel;

	int myKeyLevel;

	// Use this for initialization
	void Start () {
		myKeyLevel = ++backKeyLevel;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// With ignoreKeyLevel set, this instance reacts whatever level it holds.
			if (myKeyLevel >= backKeyLevel || ignoreKeyLevel) {
				backKeyEvent.Invoke ();
			}
		}
	}

	void OnDestroy() {
		backKeyLevel--;
	}
}
