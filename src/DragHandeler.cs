/*
 * Drags a UI element with the pointer. OnBeginDrag records where the element was grabbed and turns
 * off raycast blocking, so objects underneath still get pointer events. OnDrag moves the element
 * across the canvas plane and keeps that offset. OnEndDrag turns raycast blocking back on. The
 * static itemBeingDragged field exposes the current item, and a press brings the element to the
 * front.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragHandeler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler {

	public static GameObject itemBeingDragged;

	public Vector3 startPosition;
	RectTransform rt;
	Canvas canvas;
	Vector3 moveOffset3;

	public void OnBeginDrag(PointerEventData eventData){		

		if (!canvas) canvas = GetComponentInParent<Canvas>();
		if (canvas == null) return;
		if (!rt) rt = GetComponent<RectTransform>();
		
		print ("* OnBeginDrag: " + eventData.position);
		
		RectTransformUtility.ScreenPointToWorldPointInRectangle( rt, eventData.position, eventData.pressEventCamera, out moveOffset3);		
		// Taking away the pivot's world position leaves the grab offset, so the pivot does not
		// jump to the cursor.
		moveOffset3 -=  rt.TransformPoint(Vector3.zero);
		
		itemBeingDragged = gameObject;
		startPosition = transform.position;
		 
		CanvasGroup cg = GetComponent<CanvasGroup>();
		if(!cg) cg = gameObject.AddComponent<CanvasGroup>();
		cg.blocksRaycasts = false;
		
		SetDraggedPosition (eventData);
	}

	public void OnDrag (PointerEventData eventData) {
		SetDraggedPosition (eventData);
	}

	public void OnEndDrag(PointerEventData eventData){
		itemBeingDragged = null;
		// Relies on the CanvasGroup that OnBeginDrag found or added.
		GetComponent<CanvasGroup>().blocksRaycasts = true;
	}

	void SetDraggedPosition(PointerEventData eventData){
		Vector3 worldPoint;
		
		// The element only moves when the pointer projects onto the canvas plane.
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle (canvas.transform as RectTransform, eventData.position, eventData.pressEventCamera, out worldPoint)) {
			
			transform.position = worldPoint - moveOffset3;
			transform.rotation = canvas.transform.rotation;
		}
	}	

	public void OnPointerDown(PointerEventData eventData){
		print ("* OnPointerDown: " + eventData.position);
		if (!rt) rt = GetComponent<RectTransform>();
		if (rt) {
			// The last sibling is drawn last, so the pressed element renders above its siblings.
			rt.SetAsLastSibling();
		}
	}

}
