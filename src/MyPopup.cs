using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

/// <summary>
/// A popup on the canvas: Open scales it up from zero, Close scales it away and destroys it.
/// </summary>
public class MyPopup : MonoBehaviour {
	public Canvas canvas;
	public Text messageText;
	public float animationTime = 0.2f;

	UnityAction onClosed;

	/// <summary>
	/// An empty message leaves messageText as it is; onClosed runs when the popup is gone.
	/// </summary>
	public void Open(string message, UnityAction onClosed = null) {
		this.onClosed = onClosed;
		if (messageText && !string.IsNullOrEmpty(message)) {
			messageText.text = message;
		}
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(doScale(Vector3.one, false));
	}

	public void Close() {
		StopAllCoroutines();
		StartCoroutine(doScale(Vector3.zero, true));
	}

	IEnumerator doScale(Vector3 targetScale, bool destroyAtEnd) {
		Vector3 startScale = transform.localScale;
		float t = 0;
		do {
			t += Time.deltaTime;
			transform.localScale = Vector3.Lerp(startScale, targetScale, t / animationTime);
			yield return null;
		} while (t < animationTime);
		if (destroyAtEnd) {
			if (onClosed != null) {
				onClosed();
			}
			Destroy(gameObject);
		}
	}
}
