/*
 * Puts the localized string for key, or for the object's name when key is empty, into the UI Text
 * on the same object. Localize runs on Awake, on enable and on each language change, and returns
 * early while the language matches the one last applied.
 */
using UnityEngine;
using UnityEngine.UI;
using JALMENIA.GoogleDoc;

public class LocalizeText : MonoBehaviour
{
    /// <summary>
    /// Localized text key.
    /// </summary>

    public string key;

    /// <summary>
    /// Currently set language.
    /// </summary>

    private LangCode? mLanguage;

    public void Awake ()
    {
        Localize();
        Localization.OnLanguageChanged += Localization_OnLanguageChanged;
    }

    public void Localize ()
    {
        if (mLanguage == MyLang.CurrentLanguage())
        {
            return;
        }

        mLanguage = MyLang.CurrentLanguage();

        var text = GetComponent<Text>();

        var _key = string.IsNullOrEmpty(key)? name : key;

        string localText = MyLang.Get(_key);

        // Without a Text component the language is still recorded, so no retry happens until it
        // changes.
        if (text)
        {
            text.text = localText;
        }
    }

    void Localization_OnLanguageChanged ()
    {
        Debug.Log("Localization Chnaged: " + Localization.CurrentLanguage);

        Localize();
    }

    void OnEnable ()
    {
        Localize();
    }

    void OnDestroy ()
    {
        Localization.OnLanguageChanged -= Localization_OnLanguageChanged;
    }
}
