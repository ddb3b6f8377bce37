/*
 * Drives a button's visibility and press animation and invokes its onClick event. SetVisible fades
 * the CanvasGroup alpha and switches the GameObject on or off. Pointer handlers set IsPointerDown,
 * and that setter calls TweenNowIfNeeded to run the EasyTween press animation. The end-of-intro
 * and end-of-exit callbacks then re-check the pointer and either chain the next tween or fire a
 * deferred press. Awake must fetch both components before Start registers the callbacks.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// SetVisible and doSetVisible fade through this CanvasGroup's alpha.
/// </summary>
[RequireComponent (typeof(CanvasGroup))]
public class MyTweenButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler {
	[Serializable] public class ButtonClickedEvent: UnityEvent {}
	
	public enum PressEventKind {eventOnPointerClick, eventOnPointerDown}
	public PressEventKind pressEventKind;
	private enum AnimationState {none, introPlayed, exitPlayed}

	public enum PressEventDelay {invokeImmediately, invokeOnIntroTween, invokeOnExitTween}
	public PressEventDelay pressEventDelay = PressEventDelay.invokeOnIntroTween;
	
	public float showHideTime = 0.2f;
	
	[Tooltip("Следующее нажатие возможно только после этого таймаута")]
	public float nextPressDelay = 0.5f;
	
	public AudioClip clickSound;
	
	private bool isTweeningNow;
	private bool pressDelayed;
	private bool pressed;

	public bool startVisible = true;
	private bool _visible = true;

	private EasyTween pressTween;

	private CanvasGroup canvasGroup;

	private AnimationState animationState;

	public bool Visible
	{
		get { return _visible; }
		set { SetVisible(value); }
	}

	/// <summary>
	/// The call returns early when the state is unchanged. _visible is set before the fade
	/// finishes, so a second call during a fade stops it and reverses it.
	/// </summary>
	public void SetVisible(bool visible, bool immidiately = false)
	{
		if (Visible == visible)
			return;

		StopAllCoroutines();
		if (immidiately || showHideTime < 0.01f)
		{
			canvasGroup.alpha = visible ? 1.0f : 0.0f;
			gameObject.SetActive(visible);
			_visible = visible;
		}
		else
		{
			_visible = visible;
			if (visible)
			{
				canvasGroup.alpha = 0;
				gameObject.SetActive(true);
			}

			StartCoroutine(doSetVisible(visible));
		}
	}

	IEnumerator doSetVisible(bool visible)
	{
		float time = 0;
		// Each fade starts from full 0 or 1, not from the current alpha. With showHideTime 0.2 and
		// a frame time of 0.05, alpha goes 0.25, 0.5, 0.75, then 1.
		float startAlfa = visible ? 0f : 1f;
		float stopAlfa = visible ? 1f : 0f;
		do {
			time += Time.deltaTime;
			canvasGroup.alpha = Mathf.Lerp(startAlfa, stopAlfa, time/showHideTime);
			yield return 0;
		} while (time < showHideTime);

		if (!visible)
		{
			gameObject.SetActive(false);
		}
	}

	bool _isPointerDown = false;
	/// <summary>
	/// The setter starts a tween only when the value changes and no tween is running. Otherwise the
	/// end callbacks pick up the latest value.
	/// </summary>
	private bool IsPointerDown
	{
		get {
			return _isPointerDown;
		}
		set {
			if (_isPointerDown != value) {
				_isPointerDown = value;
				if (!isTweeningNow) {
					TweenNowIfNeeded();
				}
			}
		}
	}

	void Awake()
	{
		pressTween = GetComponent<EasyTween>();
		canvasGroup = GetComponent<CanvasGroup>();
	}

	// Use this for initialization
	void Start ()
	{
		pressTween.animationParts.CallCallback = UITween.AnimationParts.CallbackCall.END_OF_INTRO_AND_END_OF_EXIT_ANIM;
		pressTween.animationParts.IntroEvents.AddListener(EndOfIntroTween);
		pressTween.animationParts.ExitEvents.AddListener(EndOfExitTween);
		
		// _visible starts true, so a startVisible of true returns at once and leaves alpha
		// untouched.
		SetVisible(startVisible, true);
	}

	[SerializeField]
	public ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

	public ButtonClickedEvent onClick
	{
		get { return m_OnClick; }
		set { m_OnClick = value; }
	}

	void Press()
	{
		// pressed blocks repeat presses until ClearPressed runs after an exit tween.
		if (pressed)
			return;

		pressed = true;

		Utils.PlayClip(clickSound, false);

		// If the wanted tween has not finished, the press is deferred. For example, a pointer-down
		// press sets animationState to none through TweenNowIfNeeded, so invokeOnIntroTween waits
		// for EndOfIntroTween.
		if (pressEventDelay == PressEventDelay.invokeImmediately ||
		    (pressEventDelay == PressEventDelay.invokeOnIntroTween && animationState == AnimationState.introPlayed) ||
		    (pressEventDelay == PressEventDelay.invokeOnExitTween && animationState == AnimationState.exitPlayed)) {
			DoPressNow();
		} else {
			pressDelayed = true;
		}
	}

	void DoPressNow()
	{
		pressed = true;
		m_OnClick.Invoke();	
		pressDelayed = false;
	}

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
	{
		// This is set before the kind and button checks, so any pointer button plays the press
		// animation.
		IsPointerDown = true;
		
		if (pressEventKind != PressEventKind.eventOnPointerDown)
			return;

		if (eventData.button != PointerEventData.InputButton.Left)
			return;

		Press();
	}

    public void OnPointerUp(PointerEventData eventData)
	{
		IsPointerDown = false;
	}

    public void OnPointerExit(PointerEventData eventData)
	{
		IsPointerDown = false;
	}

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
	{
		if (pressEventKind != PressEventKind.eventOnPointerClick)
			return;

		if (eventData.button != PointerEventData.InputButton.Left)
			return;

		Press();
	}

	void TweenNowIfNeeded()
	{
		if (pressTween.IsObjectOpened() == IsPointerDown) {
			isTweeningNow = false;
			return;
		}
			
		isTweeningNow = true;
		if (IsPointerDown) {
			// Resetting to none makes a press during this tween wait for the matching end
			// callback.
			animationState = AnimationState.none;
		}
		
		pressTween.OpenCloseObjectAnimation();
	}

	public void EndOfIntroTween()
	{
		animationState = AnimationState.introPlayed;
		// This runs first so that a pointer released during the intro starts the exit tween at
		// once.
		TweenNowIfNeeded();
		if (pressDelayed && pressEventDelay == PressEventDelay.invokeOnIntroTween) {
			DoPressNow();
		}
	}

	public void EndOfExitTween()
	{
		animationState = AnimationState.exitPlayed;
		TweenNowIfNeeded();
		if (pressDelayed && pressEventDelay == PressEventDelay.invokeOnExitTween) {
			DoPressNow();
		}
		
		// ClearPressed is invoked by its name as a string, so renaming the method silently breaks
		// re-enabling presses.
		if (nextPressDelay > 0.01f) {
			Invoke("ClearPressed", nextPressDelay);
		} else {
			ClearPressed();
		}
	}

	void ClearPressed()
	{
		pressed = false;
	}


	public void PressTest()
	{
		Debug.Log("PressTest()".Colored(Colors.red));
	}
}
