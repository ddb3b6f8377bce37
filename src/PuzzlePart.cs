/*
 * A jigsaw piece on a UI canvas. It shows the puzzle image through its own material copy, which is
 * given the mask texture and the piece's mask color. The piece rests either at its home slot or at
 * an away position picked from the canvas aspect. PuzzlePartDragHandeler calls the drag methods,
 * and these pick PuzzlePartAnimator's home or away move; a finished home move reports to the
 * parent PuzzleControl. The applyPuzzleInfo, goHome and goAway flags are one-shot triggers polled
 * in Update, also in edit mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
 using UnityEngine.UI;
 using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(CanvasResizeEvent))]
[ExecuteInEditMode]
public class PuzzlePart : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	#region Public vars
	[Tooltip("Расстояние до дома, при котором часть пазла собирается (GoHome)")]
	public float homeDistance = 30;
	[Tooltip("Расстояние до дома при AppSettings.PuzzleAutoCompletion == true")]
	public float homeDistanceAuto = 20;
	public Texture2D puzzleImage;
	public Texture2D puzzleMask;
	public Material puzzlePartMaterial;
	public PuzzlePartInfo puzzlePartInfo;
	public AudioClip goHomeSound;
	public AudioClip goAwaySound;

	[Tooltip("Update shader properties")]
	public bool applyPuzzleInfo;
	public bool goHome;
	public bool goAway;
	#endregion

	#region Private vars
	public enum State { Home, Away, MovingAway, Dragging, Editing };
	/// <summary>
	/// When false, sizing and mask scaling are skipped, mask lookups use the piece's own UV, and
	/// the home position is the local origin.
	/// </summary>
	bool resized = true;
	
	RectTransform rt;
	Canvas canvas;
	PuzzleControl puzzleControl;
	Image raycastImage;
	Shadow shadow;
	bool isPointerDown = false;
	
	[SerializeField] private State _state = State.Away;
	/// <summary>
	/// The setter needs raycastImage from Awake. A Home piece stops being a raycast target, so
	/// placed pieces no longer take pointer or drag events.
	/// </summary>
	public State state {
		get {
			return _state;
		} set {
			_state = value;
			raycastImage.raycastTarget = _state != State.Home;
			UpdateShadow();
		}
	}
	#endregion
	#region Private Methods
	void Awake()
	{
		rt = GetComponent<RectTransform>();
		raycastImage = GetComponent<Image>();
		shadow = GetComponent<Shadow>();
	}

	void Start()
	{
		// The parent Canvas must carry a CanvasResizeEvent; through it, aspect changes re-place
		// Away pieces.
		canvas = GetComponentInParent<Canvas>();
		canvas.GetComponent<CanvasResizeEvent>().onCanvasResize.AddListener(OnScreenAspectChanged);
		puzzleControl = GetComponentInParent<PuzzleControl>();
		ApplyPuzzleInfo();
		applyPuzzleInfo = false;
	}
	void OnDestroy()
	{
		if(canvas) {
			canvas.GetComponent<CanvasResizeEvent>().onCanvasResize.RemoveListener(OnScreenAspectChanged);
		}
	}

	void Update() {
		if(applyPuzzleInfo) {
			ApplyPuzzleInfo();
			applyPuzzleInfo = false;
		}
		if(goHome) {
			SetHomeState();
			goHome = false;
		}
		if(goAway) {
			GoAway(true, true);
			goAway = false;
		}
	}

	/// <summary>
	/// Sizes the piece as a fraction of its parent and points a new material copy at this piece's
	/// mask region. Example: mask corners (0.25, 0.5) and (0.5, 0.75) on an 800×600 parent give
	/// width and height 0.25, a 200×150 piece, mask scale 0.25 and mask offset (0.25, 0.5).
	/// </summary>
	public void ApplyPuzzleInfo() {
		RectTransform parentRt = transform.parent.GetComponent<RectTransform>();

		float width = puzzlePartInfo.maskPosRightUp.x - puzzlePartInfo.maskPosLeftBottom.x;
		float height = puzzlePartInfo.maskPosRightUp.y - puzzlePartInfo.maskPosLeftBottom.y;

		if(resized) {
			rt.sizeDelta = new Vector2(parentRt.sizeDelta.x * width, parentRt.sizeDelta.y * height);
		}

		Image img = GetComponent<Image>();
		img.sprite = Sprite.Create(puzzleImage, new Rect(0, 0, puzzleImage.width, puzzleImage.height), new Vector2(0.5f, 0.5f));
		img.material = Instantiate(puzzlePartMaterial);
		img.material.name = string.Empty + puzzlePartInfo.maskColor;
		img.material.SetColor("MaskColor", puzzlePartInfo.maskColor);
		img.material.SetTexture("MaskTexture", puzzleMask);
		if(resized) {
			img.material.SetTextureScale("MaskTexture", new Vector2(width, height));
			img.material.SetTextureOffset("MaskTexture", new Vector2(puzzlePartInfo.maskPosLeftBottom.x, puzzlePartInfo.maskPosLeftBottom.y));
		}
	}
	
	/// <summary>
	/// Maps the piece's UV into the mask rect the same way the material's scale and offset do, then
	/// reports whether the sampled color differs from this piece's mask color. With the corners
	/// above, uv (0.5, 0.5) samples the mask at (0.375, 0.625). Bilinear sampling blends colors
	/// where regions meet.
	/// </summary>
	public bool IsMaskTextelTransparent(Vector2 uv) {
		if(resized) {
			float maskX = uv.x * (puzzlePartInfo.maskPosRightUp.x - puzzlePartInfo.maskPosLeftBottom.x) + puzzlePartInfo.maskPosLeftBottom.x;
			float maskY = uv.y * (puzzlePartInfo.maskPosRightUp.y - puzzlePartInfo.maskPosLeftBottom.y) + puzzlePartInfo.maskPosLeftBottom.y;
			uv = new Vector2(maskX, maskY);
		}

		Color32 pixel = puzzleMask.GetPixelBilinear(uv.x, uv.y);

		return pixel != puzzlePartInfo.maskColor;
	}//IsMaskTextelTransparent
	#endregion

	#region HomePosition
	/// <summary>
	/// Finds the center of the mask rect scaled to the parent's size, then shifts it by half that
	/// size. Example: center (0.375, 0.625) on 800×600 gives (300, 375) − (400, 300) = (−100, 75).
	/// </summary>
	public Vector2 GetHomePos() {
		Vector2 homePos;
		if(resized) {
			Vector2 homePosK = puzzlePartInfo.maskPosLeftBottom + (puzzlePartInfo.maskPosRightUp - puzzlePartInfo.maskPosLeftBottom) / 2;
			RectTransform parentRt = transform.parent.GetComponent<RectTransform>();
			homePos = new Vector2(
				parentRt.sizeDelta.x * homePosK.x, 
				parentRt.sizeDelta.y * homePosK.y) - parentRt.sizeDelta / 2; 
		} else {
			homePos = Vector2.zero;
		}
		return homePos;
	}

	public void SetHomeState() {
		GetComponent<RectTransform>().localPosition = GetHomePos();
		state = State.Home;
	}
	#endregion

	#region GoAway
	/// <summary>
	/// A zero vector counts as an undefined away position. With only one defined, it is used only
	/// if the aspect falls on its side of 1.6; otherwise the piece stays where it is, though it is
	/// still marked Away. With both defined, the piece either snaps to GetAwayPos or, when
	/// animated, PuzzlePartAnimator moves it and sets the state.
	/// </summary>
	public void GoAway(bool animated = false, bool playSound = true) {
		if(!IsAwayPosDefined()) {
			if(IsAwayPosDefined(true)) {
				float aspect = GetAspect();
				if(aspect < 1.6f && puzzlePartInfo.posAway_iPad != Vector2.zero) {
					GetComponent<RectTransform>().localPosition = puzzlePartInfo.posAway_iPad;
				} else if(aspect >= 1.6f && puzzlePartInfo.posAway_GS8 != Vector2.zero) {
					GetComponent<RectTransform>().localPosition = puzzlePartInfo.posAway_GS8;
				}
			}
			state = State.Away;
			return;
		}

		if(!animated) {
			GetComponent<RectTransform>().localPosition = GetAwayPos();
			state = State.Away;
		} else {
			PuzzlePartAnimator anim = GetComponent<PuzzlePartAnimator>();
			anim.GoAwayAnimated(playSound ? goAwaySound : null, delegate {
			});
		}
	}

	public float GetAspect() {
		Vector2 canvasSize = (canvas.transform as RectTransform).sizeDelta;
		return canvasSize.x / canvasSize.y;
	}

	/// <param name="any">any == false -> defined only if both positions are defined</param>
	bool IsAwayPosDefined(bool any = false) {
		if(any) {
			return (puzzlePartInfo.posAway_iPad != Vector2.zero || puzzlePartInfo.posAway_GS8 != Vector2.zero);
		}
		return (puzzlePartInfo.posAway_iPad != Vector2.zero && puzzlePartInfo.posAway_GS8 != Vector2.zero);
	}

	/// <returns>Выход из часть пазла за пределы экрана</returns>
	public Vector2 GetAwayPos() {
		float aspect = GetAspect();
		// Blends the two away positions by aspect. 1.3333334 gives lerp 0 (posAway_iPad), 2.1
		// gives 1 (posAway_GS8), and 1.7166667 gives the midpoint. Vector2.Lerp clamps, so aspects
		// past either end use that end.
		float lerp = (aspect - 1.3333334f) / 0.7666666f;
		Vector2 pos = Vector2.Lerp(puzzlePartInfo.posAway_iPad, puzzlePartInfo.posAway_GS8, lerp);
		return pos;
	}

	/// <summary>
	/// Only Away pieces are re-placed, and without animation.
	/// </summary>
	void OnScreenAspectChanged() {
		if(state == State.Away) {
			GoAway();
		}
	}
	#endregion

	#region Drag&Drop

	public void OnBeginDrag() {
		state = State.Dragging;
	}

	public bool IsNearToHome() {
		float homeDis = ((Vector2)rt.localPosition - GetHomePos()).magnitude;
		if(AppSettings.PuzzleAutoCompletion) {
			return homeDis < homeDistanceAuto;
		} else {
			return homeDis < homeDistance;
		}
	}

	public void OnDrag() {
		float homeDis = ((Vector2)rt.localPosition - GetHomePos()).magnitude;
		// With auto completion, a piece dragged within homeDistanceAuto ends its drag at once
		// through the handler, which then calls OnEndDrag. With the defaults 20 and 30, that
		// distance is inside homeDistance, so the piece goes home.
		if(AppSettings.PuzzleAutoCompletion && homeDis < homeDistanceAuto) {
			GetComponent<PuzzlePartDragHandeler>().EndDrag();
		}
	}

	public void OnEndDrag() {
		float homeDis = ((Vector2)rt.localPosition - GetHomePos()).magnitude;
		Debug.Log("* OnEndDrag, distance:"+ homeDis);
		// A distance exactly equal to homeDistance goes home.
		if(homeDis > homeDistance) {
			GoAway(true);
		} else {
			GoHomeAnimated();
		}
	}

	public void GoHomeAnimated() {
		PuzzlePartAnimator anim = GetComponent<PuzzlePartAnimator>();
		// The animator sets state Home when the move starts; this callback runs after the move
		// finishes.
		anim.GoHomeAnimated(0.02f, delegate {
			puzzleControl.OnPuzzlePartHome(this);
			Utils.PlayClip(goHomeSound, false);
			PlayParticleSystem();
		});
	}

	public void PlayParticleSystem() {
		ParticleSystem partSys = GetComponentInChildren<ParticleSystem>();
		if(partSys) {
			partSys.Play();
		}
	}

	/// <summary>
	/// Home gets full scale and no shadow. Away and not pressed gets 0.95 scale and a small shadow.
	/// Pressed, dragged or moving gets full scale and a large shadow.
	/// </summary>
	void UpdateShadow() {
		if(shadow) {
			if(state == State.Home) {
				rt.localScale = new Vector3(1, 1, 1); shadow.effectDistance = new Vector2(0, 0);
			} else if(state == State.Away && !isPointerDown) {
				DoUpdateShadowScale(new Vector3(0.95f, 0.95f, 1), new Vector2(1, -2), 0.1f);
			} else {
				DoUpdateShadowScale(new Vector3(1, 1, 1), new Vector2(7, -8), 0.1f);
			}
		}
	}

	void DoUpdateShadowScale(Vector3 targetScale, Vector2 targetShadow, float time) {
		// Coroutines cannot start on an inactive object, so in that case, and for very short
		// times, the values are set at once.
		if(gameObject.activeInHierarchy && time > 0.01f) {
			StartCoroutine(doUpdateShadowScale(targetScale, targetShadow, time));
		} else {
			rt.localScale = targetScale;
			shadow.effectDistance = targetShadow;
		}
	}
	IEnumerator doUpdateShadowScale(Vector3 targetScale, Vector2 targetShadow, float time) {
		Vector3 startScale = rt.localScale;
		Vector2 startShadow = shadow.effectDistance;


		float t = 0;
		do {
			// Stops if the piece reaches Home mid-blend, so the Home values already set are kept.
			// Lerp clamps t / time, so the last frame lands exactly on the target.
			if(state == State.Home) {
				yield break;
			}

			t += Time.deltaTime;

			shadow.effectDistance = Vector2.Lerp(startShadow, targetShadow, t / time);
			rt.localScale = Vector3.Lerp(startScale, targetScale, t / time);
			yield return 0;
		} while(t < time);

	}//doUpdateShadowScale

	public void OnPointerDown(PointerEventData eventData)
	{
		isPointerDown = true;
		UpdateShadow();
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		isPointerDown = false;
		UpdateShadow();
	}

	#endregion
}//class
