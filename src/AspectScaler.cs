using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Scales this RectTransform by canvas aspect: scale_iPad at 4:3, scale_S8 at 2.1, linear in
/// between, times scaleK.
/// </summary>
public class AspectScaler : MonoBehaviour {

	// знач1 *(18.5/(13.33333))

	// Масштаб для iPad подбирал исходя из того, что в максимальном aspect-е = 4:3 коэффициент должен получиться 1.385 (18.5/13.33333)
	[Tooltip("Масштаб для iPad, аспект 4/3")]
	public float scale_iPad = 1.0f;
	
	// Масштаб для Galaxy S8 подбирал исходя из того, что в минимальном aspect-е = 21.0/9.0 (2.33333) коэффициент должен получиться 1.0149 (18.5/18.23763),
	// исходя из того, что значение 1.385 на 4/3, а значение 1.0149 на 2.1 - интерполяция = 1.275
	[Tooltip("Масштаб для Galaxy S8, аспект 2.1")]
	public float scale_S8 = 1.0f;
	
	[Tooltip("Общее масштабирование, умножаем на результат Lerp, при старте всегда == 1!")]
	public float scaleK = 1.0f;

	Canvas canvas;
	RectTransform rt;

	public float CurrentScale
	{
		get {
			return rt.localScale.x;
		}
		set {
			rt.localScale = new Vector3(value, value, 1f);
		}
	}


	// Use this for initialization
	void Start () {
		rt = GetComponent<RectTransform>();
		canvas = GetComponentInParent<Canvas>();
		canvas.GetComponent<CanvasResizeEvent>().onCanvasResize.AddListener(OnScreenAspectChanged);
		scaleK = 1.0f;
		ApplyScale();
	}

	void OnDestroy() {
		if (canvas) {
			canvas.GetComponent<CanvasResizeEvent>().onCanvasResize.RemoveListener(OnScreenAspectChanged);
		}
	}

	public void SetScale(float scale_iPad, float scale_S8, float scaleK = 1.0f) {
		this.scale_iPad = scale_iPad;
		this.scale_S8 = scale_S8;
		this.scaleK = scaleK;
	}

	Vector3 savedScale;
	// Update is called once per frame
	void LateUpdate () {
		// Picks up changes made in the Inspector or by SetScale; savedScale holds (iPad, S8, K),
		// not a real scale.
		if (scale_iPad != savedScale.x || scale_S8 != savedScale.y || scaleK != savedScale.z) {
			ApplyScale();
		}
	}

	void OnScreenAspectChanged() {
		ApplyScale();
	}

	void ApplyScale() {
		var size = (canvas.transform as RectTransform).sizeDelta;
		float aspect = size.x / size.y; // 1.3333 - 2.1
		// Example: aspect 1.7 gives k = (1.7 - 1.3333) / 0.7667 ≈ 0.478. Vector3.Lerp clamps k, so
		// aspects outside 4:3 to 2.1 use the end values.
		float k = (aspect - 4.0f/3.0f) / (2.1f - 4.0f/3.0f); // 'k' = 0.0 - 1.0
		
		rt.localScale = Vector3.Lerp(new Vector3(scale_iPad, scale_iPad, 1f), new Vector3(scale_S8, scale_S8, 1f), k) * scaleK;
		savedScale = new Vector3(scale_iPad, scale_S8, scaleK);
	}
	
	

	public void TweenScaleK(float newScaleK, float time)
	{
		StartCoroutine(doTweenScaleK(newScaleK, time));
	}
	IEnumerator doTweenScaleK(float newScaleK, float time)
	{
		// Very short times jump straight to the target instead of dividing by a tiny time.
		if (time < 0.01) {
			scaleK = newScaleK;
			ApplyScale();
			yield break;
		}

		float startScale = scaleK;
		float t = 0;
		do {
			t += Time.deltaTime;
			// Lerp clamps t/time, so the last step lands exactly on newScaleK; ApplyScale also
			// updates savedScale, so LateUpdate does not apply it again.
			scaleK = Mathf.Lerp(startScale, newScaleK, t/time);
			ApplyScale();
			yield return 0;
		} while (t < time);
	}
}
