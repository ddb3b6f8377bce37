/*
 * Layout controller that keeps this item square, sized to its parent's height. When a layout pass
 * changes the size it only sets a flag. The next Update then marks the parent for a rebuild, so
 * the rebuild is not requested from inside the running layout pass.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[ExecuteInEditMode]
public class MenuItemResizer : UIBehaviour, ILayoutSelfController {

	RectTransform parentRT;
	RectTransform rt;

	public bool setDirty;

	void CheckRT() {
		if (!rt) {
			rt = GetComponent<RectTransform>();
		}
		if (!parentRT) {
			parentRT = rt.parent.GetComponent<RectTransform>();
		}
	}

	public void SetLayoutVertical() {
		ResizeMenuItem();
	}

	public void SetLayoutHorizontal() {
	}
		
	void ResizeMenuItem() {
		CheckRT();

		if (rt.sizeDelta != new Vector2(parentRT.sizeDelta.y, parentRT.sizeDelta.y)) {
			rt.sizeDelta = new Vector2(parentRT.sizeDelta.y, parentRT.sizeDelta.y);
			setDirty = true;
		}

	}

	void Update() {
		if (setDirty) {
			setDirty = false;
			SetDirty();
		}
	}

	protected void SetDirty() {
		if (!IsActive())
			return;
		LayoutRebuilder.MarkLayoutForRebuild(parentRT);
	}

}
