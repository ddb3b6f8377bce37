using UnityEngine;

/// <summary>
/// Drag filter: whether a press at a screen point may take this object.
/// </summary>
public interface ICanDrag {
	bool CanDrag(Vector2 screenPoint, Camera camera);
}
