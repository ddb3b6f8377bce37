/*
 * Places and sizes a left or right page button from the canvas aspect ratio, using the same aspect
 * interpolation as the other menu resizers.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class MenuNavButtonResizer : MonoBehaviour {

	public GridLayoutGroup grid;
	public bool isButtonLeft;

	RectTransform rt;
	RectTransform canvasRT;

	[Tooltip("x: Button PosX, y: Width, z: reserved")]
	public Vector3 sizes_iPad = new Vector3(40, 60, 0);

	[Tooltip("x: Button PosX, y: Width, z: reserved")]
	public Vector3 sizes_GS8 = new Vector3(60, 80, 0);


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
		ResizeButtonNow();
	}

	void ResizeButtonNow() {
		CheckRT();

		float t = ((canvasRT.sizeDelta.x / canvasRT.sizeDelta.y) - 1.333f) / (2.1f - 1.333f);
		float bx = Mathf.Lerp( sizes_iPad.x, sizes_GS8.x, t);
		// Если для левой кнопки - делаем необходимый знак
		bx = bx * (isButtonLeft ? 1 : -1);
		float w = Mathf.Lerp( sizes_iPad.y, sizes_GS8.y, t);

		// With the defaults and t = 1, the width is 80 and x is 60 for a left button or -60 for a
		// right one. The height is kept.
		rt.sizeDelta = new Vector2(w, rt.sizeDelta.y);
		rt.anchoredPosition = new Vector2(bx, rt.anchoredPosition.y);
	}

	void OnRectTransformDimensionsChange() {
		ResizeButtonNow();
	}
}
