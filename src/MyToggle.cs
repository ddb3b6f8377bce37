/*
 * Shows one of two objects according to a Toggle's state. It matches them once in Start and again
 * on every change of value.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyToggle : MonoBehaviour {

	public GameObject isOnGameObject;
	public GameObject isOffGameObject;

	Toggle toggle;

	void Start () {
		toggle = GetComponent<Toggle>();
		OnValueChanged(toggle.isOn);
		toggle.onValueChanged.AddListener (OnValueChanged);
	}

	public void OnValueChanged(bool isOn){
		isOnGameObject.SetActive (isOn);
		isOffGameObject.SetActive (!isOn);
	}
}
