// Stand-in for the EasyTween (UITween) plug-in, not the plug-in's code: written from how the game
// calls it. Each call of OpenCloseObjectAnimation toggles between an intro (StartScale to EndScale)
// and an exit (back to StartScale), played on rectTransform.localScale by this component's Update.
using System;
using UnityEngine;
using UnityEngine.Events;

public class EasyTween : MonoBehaviour {
	public RectTransform rectTransform;
	public UITween.AnimationParts animationParts = new UITween.AnimationParts();

	bool opened;
	bool playing;
	Vector3 fromScale;
	Vector3 toScale;
	float elapsed;

	/// <summary>Opens (activates the object and plays the intro) when closed, closes (plays the exit) when opened.</summary>
	public void OpenCloseObjectAnimation()
	{
		opened = !opened;
		if (opened) {
			rectTransform.gameObject.SetActive(true);
			// A fresh intro starts from StartScale; one that interrupts an exit starts where the exit is.
			if (!playing) {
				rectTransform.localScale = animationParts.StartScale;
			}
		}
		fromScale = rectTransform.localScale;
		toScale = opened ? animationParts.EndScale : animationParts.StartScale;
		elapsed = 0;
		playing = true;
	}

	public bool IsObjectOpened()
	{
		return opened;
	}

	void Update()
	{
		if (!playing) {
			return;
		}
		elapsed += Time.deltaTime;
		float t = animationParts.Duration > 0 ? Mathf.Clamp01(elapsed / animationParts.Duration) : 1f;
		// Smoothstep: starts and ends gently.
		rectTransform.localScale = Vector3.Lerp(fromScale, toScale, t * t * (3f - 2f * t));
		if (t < 1f) {
			return;
		}
		playing = false;
		// State is final before the callbacks, so a callback may start the next animation.
		UITween.AnimationParts.CallbackCall call = animationParts.CallCallback;
		if (opened && (call == UITween.AnimationParts.CallbackCall.END_OF_INTRO_ANIM || call == UITween.AnimationParts.CallbackCall.END_OF_INTRO_AND_END_OF_EXIT_ANIM)) {
			animationParts.IntroEvents.Invoke();
		} else if (!opened && (call == UITween.AnimationParts.CallbackCall.END_OF_EXIT_ANIM || call == UITween.AnimationParts.CallbackCall.END_OF_INTRO_AND_END_OF_EXIT_ANIM)) {
			animationParts.ExitEvents.Invoke();
		}
	}
}

namespace UITween {
	[Serializable]
	public class AnimationParts {
		public enum CallbackCall {NOTHING, END_OF_INTRO_ANIM, END_OF_EXIT_ANIM, END_OF_INTRO_AND_END_OF_EXIT_ANIM}

		public CallbackCall CallCallback = CallbackCall.NOTHING;
		public UnityEvent IntroEvents = new UnityEvent();
		public UnityEvent ExitEvents = new UnityEvent();

		public Vector3 StartScale = Vector3.zero;
		public Vector3 EndScale = Vector3.one;
		public float Duration = 0.3f;
	}
}
