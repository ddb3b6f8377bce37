/*
 * Logs where each pointer press lands inside this element. It gives local units measured from the
 * rect's lower-left corner, and also fractions of the rect's width and height. Start caches the
 * canvas and the RectTransform that both helpers use.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointerDownHandlerTest : MonoBehaviour, IPointerDownHandler {

	RectTransform rt;
	Canvas canvas;
	Vector3 moveOffset3;
	Vector2 point;
	
	void Start () {
		canvas = GetComponentInParent<Canvas>();
		rt = GetComponent<RectTransform>();
	}

	public void OnPointerDown(PointerEventData eventData){
		Vector2 norm = GetLocalNormalizedPoint (eventData);
		print ("* " + gameObject.name + " local: " + GetLocalPosition(eventData) + "  norm: (" + norm.x + ", " + norm.y + ")");
	}

	Vector2 GetLocalPosition(PointerEventData eventData){		
		Vector2 point;
		RectTransformUtility.ScreenPointToLocalPointInRectangle( rt, eventData.position, eventData.pressEventCamera, out point);		
		Rect adjustedRect = RectTransformUtility.PixelAdjustRect(rt, canvas);		
		// Measures from the rect's lower-left corner. For example, local point (10, 0) in a rect
		// starting at (-50, -20) gives (60, 20).
		Vector2 norm = new Vector2(point.x - adjustedRect.x, point.y - adjustedRect.y);		
		return norm;
	}
	
	Vector2 GetLocalNormalizedPoint(PointerEventData eventData){		
		Vector2 point;
		RectTransformUtility.ScreenPointToLocalPointInRectangle( rt, eventData.position, eventData.pressEventCamera, out point);		
		Rect adjustedRect = RectTransformUtility.PixelAdjustRect(rt, canvas);		
		// If the width or height is zero, this divides by zero and yields infinity or NaN.
		Vector2 norm = new Vector2((point.x - adjustedRect.x)/adjustedRect.width, (point.y - adjustedRect.y)/adjustedRect.height);		
		return norm;
	}
}
