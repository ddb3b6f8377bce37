/*
 * Deactivates the RectTransform objects of the EasyTween components found below this object, once,
 * at start.
 */
using UnityEngine;

public class DisableAnimObjectsOnStart : MonoBehaviour {

	void Start () {
	
		EasyTween[] ets = this.GetComponentsInChildren<EasyTween>();

		foreach (EasyTween et in ets) {
			et.rectTransform.gameObject.SetActive(false);
		}

	}
}
