/*
 * Moves a piece by writing the lerp from startPos to targetPos at progress into its position every
 * frame while isMoving is set. The home move and the short away slide advance progress in
 * coroutines. During the longer away move, which plays goAwayAnimation, nothing in this code
 * advances progress, so the clip drives it; LerpUnclamped lets it pass 0 or 1. Each move sets the
 * piece's state as it starts, and the away moves set Away again when done.
 */
using UnityEngine;
using System.Collections;

public class PuzzlePartAnimator : MonoBehaviour {
	#region Private variables
	public delegate void Callback();

	RectTransform rt;
	PuzzlePart puzzlePart;

	public Vector2 startPos, targetPos;
	public float progress;
	public AnimationClip goAwayAnimation;
	public bool isMoving;
	public bool goAwayTest = false;
	#endregion

	#region Private Methods
	void Start() {
		rt = GetComponent<RectTransform>();
		puzzlePart = GetComponent<PuzzlePart>();
		Animation anim = GetComponent<Animation>();
		if(!anim) {
			anim = gameObject.AddComponent<Animation>();
		}
		anim.AddClip(goAwayAnimation, goAwayAnimation.name);
		anim.playAutomatically = false;
	}

	void Update() {
		if(goAwayTest) {
			goAwayTest = false;
			GoAwayAnimated();
		}

		if(isMoving) {
			rt.localPosition = Vector2.LerpUnclamped(startPos, targetPos, progress);  
		}
	}
	#endregion

	#region GoAway
	public void GoAwayAnimated(AudioClip awaySound = null, Callback OnFinish = null) {
		float dist = ((Vector2)rt.localPosition - puzzlePart.GetAwayPos()).magnitude;
		// Within 20 units of the away position, the piece slides there in 0.2 s without sound, and
		// OnFinish is not called.
		if(dist < 20) {
			StartCoroutine(doGoAwayEasy());
		} else {
			Utils.PlaySound(awaySound);
			StartCoroutine(doGoAwayAnimated(OnFinish));
		}
	}

	IEnumerator doGoAwayAnimated(Callback OnFinish) {
		progress = 0;
		startPos = rt.localPosition;
		targetPos = puzzlePart.GetAwayPos();
		isMoving = true;
		puzzlePart.state = PuzzlePart.State.MovingAway;
		Animation anim = GetComponent<Animation>();
		anim.Play(goAwayAnimation.name);
		while(anim.isPlaying) {
			yield return 0;
		}
		isMoving = false;
		puzzlePart.state = PuzzlePart.State.Away;
		if(OnFinish != null) {
			OnFinish();
		}
	}//doGoAwayAnimated

	IEnumerator doGoAwayEasy(float time = 0.2f) {
		progress = 0;
		startPos = rt.localPosition;
		targetPos = puzzlePart.GetAwayPos();
		puzzlePart.state = PuzzlePart.State.MovingAway;

		time = Mathf.Clamp(time, 0.01f, 999);
		isMoving = true;
		do {
			// Example: time 0.2 at 60 fps adds about 0.083 per frame, so the slide takes about 12
			// frames; the end then snaps exactly to targetPos.
			progress += Mathf.Clamp(Time.deltaTime / time, 0, 1);
			yield return 0;
		} while (progress < 1);
		puzzlePart.state = PuzzlePart.State.Away;
		rt.localPosition = targetPos;
		isMoving = false;
	}//doGoAwayEasy
	#endregion

	#region GoHome
	public void GoHomeAnimated(float time = 0.05f, Callback OnFinish = null) {
		StartCoroutine(doGoHomeAnimated(time, OnFinish));
	}
	IEnumerator doGoHomeAnimated(float time, Callback OnFinish) {
		float rtime = Time.realtimeSinceStartup;
		progress = 0;
		startPos = rt.localPosition;
		targetPos = puzzlePart.GetHomePos();
		// State is set to Home before the move, so the piece stops taking raycasts at once.
		puzzlePart.state = PuzzlePart.State.Home;

		time = Mathf.Clamp(time, 0.01f, 999);
		isMoving = true;
		do {
			progress += Mathf.Clamp(Time.deltaTime / time, 0, 1);
			yield return 0;
			Debug.Log ("* doGoHomeAnimated "+ progress);
		} while (progress < 1);
		Debug.Log ("* doGoHomeAnimated done" + (Time.realtimeSinceStartup - rtime));
		rt.localPosition = targetPos;
		isMoving = false;
		if(OnFinish != null) {
			OnFinish();
		}
	}//GoHomeAnimated
	#endregion
}
