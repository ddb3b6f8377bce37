/*
 * Binds a Toggle to the ShowPuzzleGrid setting. Start copies the setting into the toggle, then
 * listens for changes to write the setting back and play a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetPuzzleGridOnOff : MonoBehaviour {
	Toggle toggle;
	
	public AudioClip toggleSound;
	
	// Use this for initialization
	void Start () {
		toggle = GetComponent<Toggle> ();
		// The listener is added after isOn is set, so this first assignment plays no sound.
		toggle.isOn = AppSettings.ShowPuzzleGrid;
		toggle.onValueChanged.AddListener (OnValueChanged);
	}
	

	
	public void OnValueChanged(bool isOn) {
		AppSettings.ShowPuzzleGrid = isOn;
		Utils.PlayClip (toggleSound, false);
	}
}
