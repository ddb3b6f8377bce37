/*
 * Decides whether a screen point may start a drag by sampling this image's sprite texture at that
 * point and requiring visible alpha. Start caches the components; CanDrag maps the point to 0–1
 * fractions of the rect, samples the texture bilinearly there and leaves the sampled color in the
 * public field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CanDragImageAlfa : MonoBehaviour, ICanDrag {

	public Color color;
	public bool en = true;
	RectTransform rt;
	Canvas canvas;
	Image image;

	void Start () {
		rt = GetComponent<RectTransform>();
		canvas = GetComponentInParent<Canvas>();
		image = GetComponent<Image>();
	}

	public bool CanDrag (Vector2 screenPoint, Camera camera) {
		// Starts as true, so with no RectTransform, or no image or sprite, any point may drag.
		bool result = true;
		if (rt) {
			Vector3 point = GetLocalNormalizedPoint (screenPoint, camera);
		
			if (image && image.sprite) {
				color = image.sprite.texture.GetPixelBilinear(point.x, point.y);
				// Alpha above 0.05 counts as solid, so a pixel with alpha 0.02 refuses the drag.
				result = color.a > 0.05f;
			} else {
				color = Color.black;
			}
		}

		return result;
	}	
	bool IsAlfaPoint(Vector2 uv){
		color = image.sprite.texture.GetPixelBilinear(uv.x, uv.y);
		return false;
	}

	Vector2 GetLocalNormalizedPoint(Vector2 screenPoint, Camera camera){		
		Vector2 point;
		RectTransformUtility.ScreenPointToLocalPointInRectangle( rt, screenPoint, camera, out point);		
		Rect adjustedRect = RectTransformUtility.PixelAdjustRect(rt, canvas);		
		// For example, a rect 200 wide centred on its pivot has x = -100, so a local x of 50 gives
		// (50 + 100) / 200 = 0.75.
		Vector2 normalized = new Vector2((point.x - adjustedRect.x)/adjustedRect.width, (point.y - adjustedRect.y)/adjustedRect.height);
		return normalized;
	}
}
