/*
 * Turns EventSystem drag events into piece movement on the canvas and forwards them to PuzzlePart,
 * which decides where the piece ends up. A pointer press brings the piece to the front, and a drag
 * begun on a Home piece is ignored. During a drag, the piece's CanvasGroup stops blocking
 * raycasts.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class PuzzlePartDragHandeler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
	#region Public vars
	/// <summary>
	/// Set while this piece is dragged, so each finger's drag ends on its own. EndDrag acts only while
	/// it is set, so ending early from OnDrag and the later end-drag event finish the drag only once.
	/// </summary>
	public GameObject itemBeingDragged;
	public Vector3 startPosition;
	#endregion
	#region Private vars
	RectTransform rt;
	Canvas canvas;
	PuzzlePart puzzlePart;

	Vector3 moveOffset3;
	#endregion

	#region Private Methods
	void Start()
	{
		canvas = GetComponentInParent<Canvas>();
		rt = GetComponent<RectTransform>();
		puzzlePart = GetComponent<PuzzlePart>();
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if(canvas == null) {
			Debug.LogError("* OnBeginDrag: canvas == null");
			return;
		}

		if(puzzlePart.state == PuzzlePart.State.Home) {
			Debug.Log("* OnBeginDrag: CANCEL, puzzlePart.state == PuzzlePart.State.Home");
			return;
		}

		Debug.Log("* OnBeginDrag: " + eventData.position);
		// Stores the world-space offset between the grab point and the pivot, so
		// SetDraggedPosition keeps that point under the pointer instead of jumping the pivot to
		// it.
		RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out moveOffset3);
		moveOffset3 -= rt.TransformPoint(Vector3.zero);

		itemBeingDragged = gameObject;
		startPosition = transform.position;
		CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
		if(!canvasGroup) {
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		canvasGroup.blocksRaycasts = false;

		SetDraggedPosition(eventData);
		puzzlePart.OnBeginDrag();
	}//OnBeginDrag

	public void OnDrag(PointerEventData eventData)
	{
		if(itemBeingDragged) {
			SetDraggedPosition(eventData);
			puzzlePart.OnDrag();
		}
	}//OnDrag

	public void OnEndDrag(PointerEventData eventData)
	{
		EndDrag();
	}

	public void EndDrag() {
		if(itemBeingDragged) {
			itemBeingDragged = null;
			// The CanvasGroup exists here, because itemBeingDragged is set only after OnBeginDrag
			// adds it.
			GetComponent<CanvasGroup>().blocksRaycasts = true;
			puzzlePart.OnEndDrag();
		}
	}

	void SetDraggedPosition(PointerEventData eventData)
	{
		Vector3 globalMousePos;
		// If the pointer ray misses the canvas plane, the piece stays where it is for this event.
		if(RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.transform as RectTransform, eventData.position, eventData.pressEventCamera, out globalMousePos))
		{
			transform.position = globalMousePos - moveOffset3;
			transform.rotation = canvas.transform.rotation;
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		Debug.Log("* OnPointerDown: " + eventData.position);
		// rt is fetched here if Start has not set it yet.
		if(!rt) {
			rt = GetComponent<RectTransform>();
		}
		if(rt) {
			rt.SetAsLastSibling();
		}
	}

	#endregion

}//class
