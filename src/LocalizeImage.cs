/*
 * Swaps a UI Image's sprite for a per-language version loaded from Resources under
 * Sprites/<language>/<spriteResName>. If that is missing it tries the default language's folder,
 * and it leaves the sprite unchanged if neither loads. It refreshes on Awake, OnEnable and
 * language-change events, and skips work while the language last applied is still current.
 */
using UnityEngine;
using JALMENIA.GoogleDoc;

public class LocalizeImage : MonoBehaviour {
	const string BASE_PATH = "Sprites/";

	[Tooltip ("Имя спрайта. Должен быть в папке Resources/Sprites/XX")]
	public string spriteResName;

	private LangCode? mLanguage;

	public void Awake () {
		Localize ();
		Localization.OnLanguageChanged += Localization_OnLanguageChanged;
	}

	public void Localize () {
		if (mLanguage == MyLang.CurrentLanguage ())
			return;
		mLanguage = MyLang.CurrentLanguage ();

		UnityEngine.UI.Image image = GetComponent<UnityEngine.UI.Image> ();
		string path = BASE_PATH + mLanguage + "/" + spriteResName;
		Sprite sprite = Resources.Load<Sprite> (path);
		if (!sprite) {
			// load default language
			path = BASE_PATH + MyLang.DefaultLanguage + "/" + spriteResName;
			sprite = Resources.Load<Sprite> (path);
		}
		if (sprite) {
			image.sprite = sprite;
		}

	}

	void Localization_OnLanguageChanged () {
		Debug.Log ("Localization Chnaged: " + Localization.CurrentLanguage);
		Localize ();
	}

	void OnEnable () {
		Localize ();
	}

	void OnDestroy () {
		Localization.OnLanguageChanged -= Localization_OnLanguageChanged;
	}
}
