/*
 * Each time the object is enabled, it can make the target graphic transparent or zero its scale.
 * It then waits delay seconds and calls OpenCloseObjectAnimation on the assigned EasyTween.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TweenOnEnableDelay : MonoBehaviour {


	public EasyTween EasyTweenStart;
	public float delay;
	public bool hideObjOnEnable;
	public bool zeroScaleOnEnable;

	IEnumerator TweenShow() {
		// An inactive target skips the whole sequence, including the hiding.
		if (!EasyTweenStart.rectTransform.gameObject.activeSelf)
			yield break;
		
		Color objectColor = Color.black;
		MaskableGraphic GraphicElement = EasyTweenStart.rectTransform.GetComponent<MaskableGraphic>();
		if (hideObjOnEnable && GraphicElement) {
			objectColor = GraphicElement.color;
			// Multiplying by (1,1,1,0) keeps the RGB values and sets alpha to zero.
			GraphicElement.color = objectColor * new Color(1, 1, 1, 0);
		}

		if (zeroScaleOnEnable) {
			EasyTweenStart.rectTransform.localScale = Vector2.zero;
		}

		yield return new WaitForSeconds(delay);
		EasyTweenStart.OpenCloseObjectAnimation();
	}

	void OnEnable () {
		StartCoroutine(TweenShow());
	}
}
