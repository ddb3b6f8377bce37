/*
 * Lets a panel collapse this item to zero scale or play its EasyTween animation.
 */
using UnityEngine;

public class MenuItemStartTween : MonoBehaviour {

	EasyTween tween;

	void Awake () {
		tween = GetComponent<EasyTween>();
	}
	
	public void HideItem() {
		tween.rectTransform.localScale = Vector2.zero;
	}

	public void StartTween() {
		tween.OpenCloseObjectAnimation();
	}
}
