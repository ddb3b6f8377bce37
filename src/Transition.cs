using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Changes the scene behind a full-screen fade of one colour: it fades in, loads the scene and fades
/// out. It outlives the scene it starts in and takes the presses while it runs.
/// </summary>
public class Transition : MonoBehaviour {
	Image image;

	public static void LoadLevel(AppScenes scene, float duration, Color color) {
		GameObject go = new GameObject("Transition", typeof(RectTransform));
		go.AddComponent<Canvas>().sortingOrder = 1000;
		go.AddComponent<GraphicRaycaster>();
		Transition transition = go.AddComponent<Transition>();
		transition.image = go.AddComponent<Image>();
		transition.image.color = new Color(color.r, color.g, color.b, 0f);
		DontDestroyOnLoad(go);
		transition.StartCoroutine(transition.doLoadLevel(scene, duration / 2));
	}

	IEnumerator doLoadLevel(AppScenes scene, float fadeTime) {
		yield return StartCoroutine(doFade(1f, fadeTime));
		SceneManager.LoadScene((int)scene);
		yield return null;
		yield return StartCoroutine(doFade(0f, fadeTime));
		Destroy(gameObject);
	}

	IEnumerator doFade(float targetAlpha, float time) {
		Color color = image.color;
		float startAlpha = color.a;
		float t = 0;
		do {
			t += Time.deltaTime;
			color.a = Mathf.Lerp(startAlpha, targetAlpha, t / time);
			image.color = color;
			yield return null;
		} while (t < time);
	}
}
