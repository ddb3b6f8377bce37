/*
 * Sets a UI Text header's string, font and size for the current language. It reads either one key,
 * or two numbered keys joined by a newline, plus a font spec stored under the "HeaderFont" key.
 * mLanguage remembers the language last applied, so Localize only does work when that changes. It
 * runs on Awake, on OnEnable and on each OnLanguageChanged event, and the handler is removed in
 * OnDestroy.
 */
using UnityEngine;
using System;
using JALMENIA.GoogleDoc;

public class LocalizeHeader : MonoBehaviour {
	public string key;
	public HeaderFont[] fonts;
	public bool singleLine;
	public float fontScale = 1;

	[Serializable]
	public struct HeaderFont {
		public string name;
		public Font font;
		public int defaultSize;
	}

	/// <summary>
	/// Null until the first Localize, and a null never equals a language, so the first call always
	/// proceeds.
	/// </summary>
	private LangCode? mLanguage;
	private struct FontSearchResult {
		public Font font;
		public int fontSize;
	}


	public void Awake () {
		Localize ();
		Localization.OnLanguageChanged += Localization_OnLanguageChanged;
	}

	public void Localize () {
		if (mLanguage == MyLang.CurrentLanguage ())
			return;
		
		mLanguage = MyLang.CurrentLanguage ();
		UnityEngine.UI.Text lbl = GetComponent<UnityEngine.UI.Text> ();
		string text;
		if (singleLine) {
			string header = string.IsNullOrEmpty (key) ? lbl.name : key;
			text = MyLang.Get (header);
		} else {
			// Without a key, the object's name is the base; a Text named Title reads Title1 and
			// Title2.
			string header1 = string.IsNullOrEmpty (key) ? lbl.name + "1" : key + "1";
			string header2 = string.IsNullOrEmpty (key) ? lbl.name + "2" : key + "2";
			text = MyLang.Get (header1) + "\n" + MyLang.Get (header2);
		}

		string fontName = MyLang.Get ("HeaderFont");
		var result = FindHeaderFont (fontName);

		Debug.Log ("* Header Font: " + result.font.name + "  size:" + result.fontSize);

		if (lbl) {
			lbl.text = text;
			lbl.font = result.font;
			// fontScale multiplies the chosen size; 48 at a scale of 0.75 gives 36.
			lbl.fontSize = Mathf.RoundToInt (result.fontSize * fontScale);
		}

	}

	/// <summary>
	/// The spec is either DEFAULT (any case, trimmed) or a font name with an optional size after a
	/// dash. "Bold-48" picks the entry named Bold at size 48, and "Bold" uses its defaultSize. An
	/// unmatched or malformed spec logs an error and keeps fonts[0], so fonts needs at least one
	/// entry.
	/// </summary>
	FontSearchResult FindHeaderFont (string name) {
		FontSearchResult result = new FontSearchResult (); // default
		result.font = fonts [0].font;
		result.fontSize = fonts [0].defaultSize;
		if (name.Trim ().ToUpper () == "DEFAULT")
			return result;

		string[] parts = name.Split ('-');
		// Three or more dash-separated parts are rejected as invalid.
		if (parts.Length > 0 && parts.Length <= 2) {
			string fontName = parts [0].Trim ();
			foreach (var f in fonts) {
				if (f.name == fontName) {
					// found
					result.font = f.font;
					result.fontSize = f.defaultSize;
					if (parts.Length == 2) {
						int.TryParse (parts [1], out result.fontSize);
					}
					return result;
				}
			}
			Debug.LogError ("* Font not found: " + fontName); 

		} else {
			Debug.LogError ("* Invalid font name");
		}

		return result;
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
