/*
 * Lets a puzzle piece refuse a drag that starts on a transparent part of its mask. The screen
 * point is mapped into the piece's rectangle, scaled to 0..1 on each axis and passed to the
 * PuzzlePart's mask test.
 */
using UnityEngine;

public class CanDragPuzzlePart:MonoBehaviour, ICanDrag {
	public bool en = true;
	RectTransform rt;
	Canvas canvas;
	PuzzlePart puzzlePart;

	void Start () {
		rt = GetComponent<RectTransform> ();
		canvas = GetComponentInParent<Canvas> ();
		puzzlePart = GetComponent<PuzzlePart> ();
	}
	#region ICanDrag implementation
	public bool CanDrag (Vector2 screenPoint, Camera camera) {
		bool result = true;
		// The drag is allowed whenever the RectTransform or PuzzlePart is missing.
		if (rt) {
			Vector3 point = GetLocalNormalizedPoint (screenPoint, camera);
			if (puzzlePart) {
				result = !puzzlePart.IsMaskTextelTransparent (point);
			}
		}
		return result;
	}


	Vector2 GetLocalNormalizedPoint (Vector2 screenPoint, Camera camera) {
		Vector2 localCursor;
		RectTransformUtility.ScreenPointToLocalPointInRectangle (rt, screenPoint, camera, out localCursor);
		Rect rect = RectTransformUtility.PixelAdjustRect (rt, canvas);

		// Normalize point
		Vector2 p = new Vector2 ((localCursor.x - rect.x) / rect.width, (localCursor.y - rect.y) / rect.height); // in [0...1)

		return p;
	}
	#endregion
}
