/*
 * Sizes the page-selector grid's cells and spacing from the canvas aspect ratio and picks a
 * constraint count of one or two. It recalculates on every size change, in edit mode too.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[ExecuteInEditMode]
public class PageSelectorGridResizer : MonoBehaviour {

	public GridLayoutGroup grid;

	RectTransform rt;
	RectTransform canvasRT;



	[Tooltip("x: Cell Size, y: Spacing, z: reserved")]
	public Vector3 gridSizes_iPad = new Vector3(40, 18, 0);

	[Tooltip("x: Cell Size, y: Spacing, z: reserved")]
	public Vector3 gridSizes_GS8 = new Vector3(40, 20, 0);


	/// <summary>
	/// ResizeGridNow writes this value and then reads it to choose constraintCount.
	/// </summary>
	public float currentAspect = 1;

	[Tooltip("Если аспект < этого значения - 1 линия, если больше - 2 линии")]
	public float singleLineAspect = 1.4f;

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

			float t = ((canvasRT.sizeDelta.x / canvasRT.sizeDelta.y) - 1.333f) / (2.1f - 1.333f);
			float boxWidth = Mathf.Lerp( gridSizes_iPad.x, gridSizes_GS8.x, t);
			float spacing = Mathf.Lerp( gridSizes_iPad.y, gridSizes_GS8.y, t);

			grid.cellSize = new Vector2(boxWidth, boxWidth );
			grid.spacing = new Vector2( spacing, spacing);

			currentAspect = canvasRT.sizeDelta.x / canvasRT.sizeDelta.y;

			// Canvases wider than singleLineAspect get a count of 1 and others get 2: for example,
			// 1.78 gives 1 and 1.333 gives 2. What the count limits depends on the grid's
			// constraint setting.
			grid.constraintCount = currentAspect > singleLineAspect ? 1 : 2;

		} else {
			Debug.LogError("grid == null");
		}

	}

	void OnRectTransformDimensionsChange() {
		ResizeGridNow();
	}
}
