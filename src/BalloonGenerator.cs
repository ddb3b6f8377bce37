/*
 * Spawns balloon images along the bottom edge of its own rect for generationTime seconds, then
 * waits disablePanelTime, fires onFinishBalloons and deactivates itself. Enabling the object sets
 * the generate flag, and Update clears it and starts the sound and coroutine once. Disabling
 * destroys all spawned children, so each activation runs one fresh burst. Start loads sprites from
 * the Balloons resources folder, replacing whatever was assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class BalloonGenerator : MonoBehaviour {
	/// <summary>
	/// Загружаются автоматически из ресурсов
	/// </summary>
	[Tooltip("Загружаются автоматически из ресурсов")]
	public Sprite[] sprites;

	public Balloon balloonPrefab;

	public AudioClip sound;

	public float soundVolume = 0.7f;

	public bool generate;

	public UnityEvent onFinishBalloons;

	/// <summary>
	/// Время генерации в секундах
	/// </summary>
	[Tooltip("Время генерации в секундах")]
	public float generationTime = 20;

	/// <summary>
	/// Время после генерации до Disable в секундах
	/// </summary>
	[Tooltip("Время после генерации до Disable в секундах")]
	public float disablePanelTime = 2;
	/// <summary>
	/// Шаров в секунду на 1000 пикселов ширины
	/// </summary>
	[Tooltip("Шаров в секунду на 1000 пикселов ширины")]
	public float generationSpeed = 4f;

	/// <summary>
	/// Пикселов в секунду
	/// </summary>
	[Tooltip("Пикселов в секунду")]
	public Vector2 balloonSpeed = new Vector2(50, 100);

	RectTransform rt;

	// Use this for initialization
	void Start () {
		rt = GetComponent<RectTransform> ();
		sprites = Resources.LoadAll<Sprite>("Balloons/");
		if (sprites.Length == 0) {
			Debug.Log("* Error: BalloonGenerator sprites not found");
		}
	}

	void Update() {
		if (generate) {
			generate = false;
			GenerateBalloons();
		}
	}

	public void GenerateBalloons() {
		Utils.PlayClip (sound, soundVolume);
		StartCoroutine (doGenerateBalloons ());
	}

	IEnumerator doGenerateBalloons() {
		float time = 0;
		while (time < generationTime) {
			GenerateBalloon();
			// The interval shrinks as the panel widens: with generationSpeed 4 and a width of 1000
			// the wait is 0.25 s, so 20 s of generation yields about 80 balloons. A zero width or
			// speed gives an infinite wait.
			float waitTime = 1f / (generationSpeed * rt.rect.width / 1000f);
			yield return new WaitForSeconds(waitTime);
			time += waitTime;
		}
		yield return new WaitForSeconds(disablePanelTime);
		onFinishBalloons.Invoke();
		gameObject.SetActive (false);
	}

	Balloon GenerateBalloon() {
		Balloon balloon = Instantiate(balloonPrefab);
		balloon.transform.SetParent(transform, false);
		// Positions are relative to the parent's rect center: x is uniform across the width and y
		// is the bottom edge, while destroyY below is the matching top edge.
		Vector2 pos = new Vector2(Random.Range(-rt.rect.width/2, rt.rect.width/2), - rt.rect.height/2);
		balloon.GetComponent<RectTransform>().anchoredPosition = pos;
		// Random.Range with int bounds excludes the upper bound, so every index is valid; an empty
		// sprites array makes this throw.
		balloon.GetComponent<UnityEngine.UI.Image>().sprite = sprites[Random.Range(0,sprites.Length)];
		// Lerp with a random factor picks a speed uniformly between balloonSpeed.x and
		// balloonSpeed.y, which is 50 to 100 by default.
		balloon.speed = Mathf.Lerp (balloonSpeed.x, balloonSpeed.y, Random.Range (0, 1f));
		balloon.destroyY = rt.rect.height/2;
		return balloon;
	}

	void OnEnable() {
		generate = true;
	}

	void OnDisable() {
		Utils.DestroyAllChilds (transform);
	}
}
