/*
 * Runs two instances of the page prefab that take turns: one is on screen, chosen by isFirstPage,
 * while the other loads the next puzzle. A switch flips isFirstPage, which fires onPageChanged,
 * and plays a camera transition from the old page's camera to the new one. It then loads the
 * following puzzle into the page that was just hidden. The working flag stops a second switch from
 * starting while one is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using CameraTransitions;

public class PlayControl : MonoBehaviour {
	public GameObject pagesRoot;
	public PuzzlePage puzzlePagePrefab;
	[Tooltip ("Debug Only")]
	public PuzzlePage puzzlePage1;
	[Tooltip ("Debug Only")]
	public PuzzlePage puzzlePage2;

	public float splitTime = 0.8f;
	public float transactionTime = 1f;
	private bool _isFirstPage = true;
	public bool isFirstPage {
		get {
			return _isFirstPage;
		}
		// onPageChanged fires only on a real change, not when the same value is assigned again.
		set {
			if (_isFirstPage != value) {
				_isFirstPage = value;
				onPageChanged.Invoke ();
			}
		}
	}
	public UnityEvent onPageChanged;

	CameraTransition cameraTransition;


	CameraTransitionEffects transitionEffect;
	object[] transitionParams;

	bool working;

	void Start() {
		cameraTransition = GetComponent<CameraTransition> ();
		puzzlePage1 = Instantiate (puzzlePagePrefab, pagesRoot.transform);
		puzzlePage2 = Instantiate (puzzlePagePrefab, pagesRoot.transform);
		ShowCameras (false);
		SetTransitionEffect ();
		LoadAndPlayFirstPuzzle ();
	}

	void SetTransitionEffect() {
		transitionEffect = CameraTransitionEffects.Cube;
		transitionParams = new object[] {
			0.5f, 0.4f, 0.3f, 2f
		};

		// Falls back to Fold when Cube is unavailable; transitionParams keep the values set for
		// Cube.
		if (!cameraTransition.CheckTransition (transitionEffect)) {
			transitionEffect = CameraTransitionEffects.Fold;
		}
	}

	public void RefreshCurrentScale() {
	}

	// возвращаем PuzzlePage на экране
	public PuzzlePage CurrentPage {
		get {
			return isFirstPage ? puzzlePage1 : puzzlePage2;
		}
	}

	public PuzzlePage NextPage {
		get {
			return isFirstPage ? puzzlePage2 : puzzlePage1;
		}
	}

	public PuzzleControl GetPuzzleControl() {
		return CurrentPage.puzzleControl;
	}

	/// <summary>
	/// The on-screen page's camera is placed above the other (depth 1 versus -1), and the other
	/// page is deactivated unless show is true.
	/// </summary>
	void ShowCameras(bool show = true) {
		CurrentPage.camera.depth = 1;
		NextPage.camera.depth = -1;
		NextPage.gameObject.SetActive (show);
	}

	public void LoadAndPlayFirstPuzzle() {
		StartCoroutine (doLoadAndPlayFirstPuzzle ());
	}
	IEnumerator doLoadAndPlayFirstPuzzle() {
		float time = Time.realtimeSinceStartup;
		CurrentPage.LoadCurrent ();
		NextPage.LoadNext ();
		// Pads the load up to splitTime. With splitTime 0.8 and a 0.3 s load, it waits 0.5 s. A
		// load longer than splitTime still waits 0.01 s.
		time = Mathf.Clamp (splitTime - (Time.realtimeSinceStartup - time), 0.01f, splitTime);
		yield return new WaitForSeconds (time);
		CurrentPage.puzzleControl.Play ();
	}

	public void PlayNextPuzzle() {
		if (working)
			return;
		StartCoroutine (doPlayNextPuzzle ());
	}

	IEnumerator doPlayNextPuzzle() {
		working = true;
		ShowCameras (true);
		yield return 0;
		Camera cameraA;
		Camera cameraB;
		// cameraA belongs to the page that is on screen before the flip.
		if (isFirstPage) {
			cameraA = puzzlePage1.camera;
			cameraB = puzzlePage2.camera;
		} else {
			cameraA = puzzlePage2.camera;
			cameraB = puzzlePage1.camera;
		}
		isFirstPage = !isFirstPage;
		// The transition starts in Manual progress mode and is switched to Automatic one frame
		// later; the coroutine then waits transactionTime.
		cameraTransition.ProgressMode = CameraTransition.ProgressModes.Manual;
		cameraTransition.DoTransition (transitionEffect, 
			cameraA, cameraB,
			transactionTime, 
			EaseType.Quad, EaseMode.Out, transitionParams);
		yield return 0;
		cameraTransition.ProgressMode = CameraTransition.ProgressModes.Automatic;
		yield return new WaitForSeconds (transactionTime);
		float time = Time.realtimeSinceStartup;
		// After the flip, NextPage is the page just hidden, so the puzzle after the new current
		// one loads there off screen.
		NextPage.LoadNext ();
		time = Mathf.Clamp (splitTime - (Time.realtimeSinceStartup - time), 0.01f, splitTime);
		yield return new WaitForSeconds (time);
		CurrentPage.puzzleControl.Play ();
		working = false;

	}

	public void DebugPlayFinish() {
		CurrentPage.puzzleControl.DebugPlayFinish ();
	}


}
