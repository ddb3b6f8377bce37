/*
 * Shows the device operating system name in an optional text label at startup.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugPanel : MonoBehaviour {
	public Text panelText;

	// Use this for initialization
	void Start () {
		if (panelText) {
			panelText.text = SystemInfo.operatingSystem;
		}
	}
}
