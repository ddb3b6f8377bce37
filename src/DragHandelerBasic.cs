/*
 * Lets a UI element be dragged with the pointer inside its nearest parent Canvas. OnBeginDrag
 * finds the canvas, records where on the element the pointer grabbed it and brings it to the
 * front. It also turns off raycast blocking so objects underneath can receive the pointer. OnDrag
 * then keeps placing the element at the pointer minus that grab offset, and OnEndDrag turns
 * raycasts back on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragHandelerBasic : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

	/// <summary>
	/// Static, so a single dragged object is shared by all instances; OnEndDrag clears it.
	/// </summary>
	public static GameObject itemBeingDragged;
	public Vector3 startPosition;

	public void OnBeginDrag (PointerEventData eventData) {
		canvas = FindInParents<Canvas> (this.gameObject);
		if (canvas == null)
						return;

		rt = GetComponent<RectTransform> ();
		Debug.Log ("* OnBeginDrag: " + eventData.position);
		RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out moveOffset3);
		// Subtracting the pivot's world position turns the hit point into a grab offset, so the
		// element does not jump to put its pivot under the pointer.
		moveOffset3 -= rt.TransformPoint(Vector3.zero);

		itemBeingDragged = this.gameObject;
		startPosition = this.transform.position;
		if (rt)
						rt.SetAsLastSibling ();
				CanvasGroup cg = GetComponent<CanvasGroup> ();
				if (!cg)
						cg = this.gameObject.AddComponent<CanvasGroup> ();
		cg.blocksRaycasts = false;
		SetDraggedPosition (eventData);
	}
	RectTransform rt;
	Vector3 moveOffset3;
	Canvas canvas;


	public void OnDrag(PointerEventData eventData) {
		SetDraggedPosition (eventData);
	}

	public void OnEndDrag(PointerEventData eventData) {
		itemBeingDragged = null;
		GetComponent<CanvasGroup> ().blocksRaycasts = true;
	}

	void SetDraggedPosition(PointerEventData eventData) {
		Vector3 res;
		// Moves only when the pointer maps onto the canvas plane, and matches the canvas rotation
		// so the element lies flat in it.
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.transform as RectTransform, eventData.position, eventData.pressEventCamera, out res)) {
			transform.position = res - moveOffset3;
			transform.rotation = canvas.transform.rotation;
		}
	}

	/// <summary>
	/// Returns T from the object itself or from its nearest ancestor that has one, else null.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		var comp = go.GetComponent<T>();
		
		if (comp != null)
			return comp;
		
		var t = go.transform.parent;
		while (t != null && comp == null)
		{
			comp = t.gameObject.GetComponent<T>();
			t = t.parent;
		}
		return comp;
	}
}
