/*
 * Fires onCanvasResize each time this RectTransform's dimensions change, in edit mode as well as
 * in play mode.
 */
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public class CanvasResizeEvent : MonoBehaviour {

	public UnityEvent onCanvasResize;

	// Use this for initialization
	void Start () {
	
	}

	void OnRectTransformDimensionsChange() {
		onCanvasResize.Invoke ();
	}

}
