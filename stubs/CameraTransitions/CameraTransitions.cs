// Stand-in for the Camera Transitions plug-in, not the plug-in's code: written from how the game
// calls it. There is no renderer, so a transition is its timing and camera switching: both cameras
// draw while it runs and the old one is switched off at the end.
using System;
using UnityEngine;

namespace CameraTransitions {
	public enum CameraTransitionEffects {Cube, Fold}

	public enum EaseType {Linear, Quad, Cubic, Sine}

	public enum EaseMode {In, Out, InOut}

	public static class Easing {
		/// <summary>start + (end - start) * eased(t), with t clamped to 0..1.</summary>
		public static float Ease(EaseType type, EaseMode mode, float start, float end, float t)
		{
			t = Mathf.Clamp01(t);
			float e;
			if (mode == EaseMode.In) {
				e = In(type, t);
			} else if (mode == EaseMode.Out) {
				e = 1f - In(type, 1f - t);
			} else if (t < 0.5f) {
				e = In(type, 2f * t) / 2f;
			} else {
				e = 1f - In(type, 2f - 2f * t) / 2f;
			}
			return start + (end - start) * e;
		}

		/// <summary>The ease-in curve of each type, 0 at t = 0 and 1 at t = 1; Out and InOut are built from it.</summary>
		static float In(EaseType type, float t)
		{
			switch (type) {
			case EaseType.Quad: return t * t;
			case EaseType.Cubic: return t * t * t;
			case EaseType.Sine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			default: return t;
			}
		}
	}

	public class CameraTransition : MonoBehaviour {
		public enum ProgressModes {Automatic, Manual}

		[SerializeField] ProgressModes progressMode = ProgressModes.Automatic;

		CameraTransitionEffects effect;
		Camera fromCamera;
		Camera toCamera;
		float duration;
		float progress;

		/// <summary>Automatic: progress advances by itself over the transition's time. Manual: it holds still.</summary>
		public ProgressModes ProgressMode
		{
			get { return progressMode; }
			set { progressMode = value; }
		}

		bool IsRunning;

		/// <summary>Every effect is supported: none needs anything from the graphics device here.</summary>
		public bool CheckTransition(CameraTransitionEffects effect)
		{
			return Enum.IsDefined(typeof(CameraTransitionEffects), effect);
		}

		/// <summary>The ease and the effect's parameters only shape the picture, so they are not used here.</summary>
		public void DoTransition(CameraTransitionEffects transition, Camera from, Camera to, float time, EaseType easeType, EaseMode easeMode, params object[] parameters)
		{
			// A transition still running is finished first, so its cameras end up switched.
			if (IsRunning) {
				Finish();
			}
			effect = transition;
			fromCamera = from;
			toCamera = to;
			duration = time;
			progress = 0f;
			IsRunning = true;
			to.enabled = true;
			Debug.Log("CameraTransition: " + effect + " from " + from.name + " to " + to.name + " started (" + time + " s)");
		}

		void Update()
		{
			if (!IsRunning) {
				return;
			}
			if (progressMode == ProgressModes.Automatic) {
				progress = duration > 0f ? Mathf.Clamp01(progress + Time.deltaTime / duration) : 1f;
				// Absorbs float rounding so the last frame of the time really ends it.
				if (progress > 0.9999f) {
					progress = 1f;
				}
			}
			if (progress >= 1f) {
				Finish();
			}
		}

		void Finish()
		{
			progress = 1f;
			IsRunning = false;
			if (fromCamera && fromCamera != toCamera) {
				fromCamera.enabled = false;
			}
			if (toCamera) {
				toCamera.enabled = true;
			}
			Debug.Log("CameraTransition: " + effect + " finished");
		}
	}
}
