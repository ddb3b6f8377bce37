/*
 * Sets the header text's font size and its offset below the anchor from the canvas aspect ratio.
 * It interpolates between two presets and recalculates on every size change.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class MenuHeaderResizer : MonoBehaviour {

	public GridLayoutGroup grid;

	RectTransform rt;
	RectTransform canvasRT;

	[Tooltip("x: Font Size, y: pos Y, z: reserved")]
	public Vector3 sizes_iPad = new Vector3(90, 60, 0);


	[Tooltip("x: Font Size, y: pos Y, z: reserved")]
	public Vector3 sizes_GS8 = new Vector3(80, 80, 0);


	void CheckRT() {
		if (!canvasRT) {
			canvasRT = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
		}
		if (!rt) {
			rt = GetComponent<RectTransform>();
		}
	}

	void Start() {
		CheckRT();
		ResizeHeaderNow();
	}

	void ResizeHeaderNow() {
		CheckRT();

		float t = ((canvasRT.sizeDelta.x / canvasRT.sizeDelta.y) - 1.333f) / (2.1f - 1.333f);
		// The font size is truncated to an int. With the defaults and t = 0.5 it is 85, and the y
		// value of 70 is applied as -70.
		int sw = (int)Mathf.Lerp( sizes_iPad.x, sizes_GS8.x, t);
		float sp = Mathf.Lerp( sizes_iPad.y, sizes_GS8.y, t);

		GetComponent<Text>().fontSize = sw;

		rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -sp);
	}

	void OnRectTransformDimensionsChange() {
		ResizeHeaderNow();
	}
}
