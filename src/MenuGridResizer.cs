/*
 * Scales a nested grid menu to the canvas aspect ratio whenever this rect's size changes, in edit
 * mode too. Rows of the outer grid take this rect's width and an interpolated height. Each child
 * grid gets square cells and item spacing from the same interpolation.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[ExecuteInEditMode]
public class MenuGridResizer : MonoBehaviour {

	public GridLayoutGroup grid;

	RectTransform rt;
	RectTransform canvasRT;



	[Tooltip("x: Cell Size, y: Panel Space, z: Item Space")]
	public Vector3 gridSizes_iPad = new Vector3(320, 200, 10);


	[Tooltip("x: Cell Size, y: Panel Space, z: Item Space")]
	public Vector3 gridSizes_GS8 = new Vector3(400, 400, 20);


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

		if (!grid) {
			grid = GetComponentInChildren<GridLayoutGroup>();
		}

		ResizeGridNow();
	}

	void ResizeGridNow() {
		if (grid) {
			CheckRT();

			// t is 0 at an aspect of 1.333 and 1 at 2.1. For example, a 1.7 ratio gives t of about
			// 0.48 and a default cell size of about 358. Mathf.Lerp clamps t outside 0..1.
			float t = ((canvasRT.sizeDelta.x / canvasRT.sizeDelta.y) - 1.333f) / (2.1f - 1.333f);
			float sw = Mathf.Lerp( gridSizes_iPad.x, gridSizes_GS8.x, t);
			float sp = Mathf.Lerp( gridSizes_iPad.y, gridSizes_GS8.y, t);
			float si = Mathf.Lerp( gridSizes_iPad.z, gridSizes_GS8.z, t);

			grid.cellSize = new Vector2(rt.rect.width, sw );
			grid.spacing = new Vector2( sp, 0);

			rt.sizeDelta = new Vector2(rt.sizeDelta.x, sw);

			// Each direct child of the grid must carry its own GridLayoutGroup.
			foreach (RectTransform item in grid.gameObject.transform) {
				GridLayoutGroup gg = item.GetComponent<GridLayoutGroup>();
				gg.cellSize = new Vector2(sw,sw);
				gg.spacing = new Vector2(si,0);
			}
		} else {
			Debug.LogError("grid == null");
		}

	}

	void OnRectTransformDimensionsChange() {
		ResizeGridNow();
	}
}
