/*
 * A UI button that sets the Animator's Pressed flag on pointer down and, after pressEventDelay
 * seconds, invokes its onClick event while playing a click sound. pressOnPointerDown chooses
 * whether the press fires on pointer down or on a full click; the other handler returns early, so
 * only one path fires per press. Both paths ignore non-left buttons and non-interactable state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MyAnimatedButton : UIBehaviour, IPointerDownHandler, IPointerClickHandler {
	[System.Serializable]
	public class ButtonClickedEvent : UnityEvent {
	}

	public AudioClip clickSound;
	
	public bool interactable = true;

	public bool pressOnPointerDown= true;

	public float pressEventDelay = 0.1f;

	[SerializeField]
	public ButtonClickedEvent m_OnClick = new ButtonClickedEvent ();

	private Animator m_animator;

	protected override void Start() {
		base.Start ();
		// The Animator is fetched once here, and the pointer handlers and HideButton use it
		// without a null check, so the object needs an Animator.
		m_animator = GetComponent<Animator> ();

	}

	public ButtonClickedEvent onClick
	{
		get { return m_OnClick; }
		set { m_OnClick = value; }
	}

	private void Press()
	{
		if (!IsActive ())
			return;

		// The delayed call goes through name-based Invoke, and the IsActive check above stops
		// presses while the component is disabled.
		Invoke ("InvokeOnClickAction", pressEventDelay);
		Utils.PlayClip (clickSound, false);
	}
	
	private void InvokeOnClickAction()
	{
		m_OnClick.Invoke();
	}


	void IPointerDownHandler.OnPointerDown (PointerEventData eventData) {
		Debug.Log("MyAnimatedButton.OnPointerDown " + eventData.pointerId);
		// Pressed is set before the checks, so the press animation plays even when the button is
		// not interactable.
		m_animator.SetBool ("Pressed", true);

		if (!pressOnPointerDown)
			return;

		if (eventData.button != PointerEventData.InputButton.Left)
			return;

		if (!interactable)
			return;
		
		Press ();
	}

	void IPointerClickHandler.OnPointerClick (PointerEventData eventData) {
		if (pressOnPointerDown)
			return;

		if (eventData.button != PointerEventData.InputButton.Left)
			return;
		
		if (!interactable)
			return;

		Debug.Log("MyAnimatedButton.OnPointerClick: p:" + eventData.position + " pp:" + eventData.pressPosition);
		
		Press ();
	}

	private bool IsPointerMoved(PointerEventData eventData) {
		Debug.Log ("MyAnimatedButton.IsPointerMoved p:" + eventData.position + " pp:" + eventData.pressPosition);

		// The threshold is one percent of the screen per axis, using integer division: on a screen
		// 1080 pixels wide, a horizontal move of more than 10 pixels counts.
		return Mathf.Abs (eventData.position.x - eventData.pressPosition.x) > Screen.width / 100 ||
			Mathf.Abs (eventData.position.y - eventData.pressPosition.y) > Screen.height / 100;
	}

	public void HideButton() {
		m_animator.SetTrigger ("Hide");
	}
}
