/*
 * Activates its GameObject only when the localized entry for key, or for the object's name when
 * key is empty, reads YES in any letter case once trimmed. It rechecks on Awake, on enable and on
 * each language change.
 */
using UnityEngine;
using JALMENIA.GoogleDoc;

public class LocalizeShowHideObj : MonoBehaviour
{
    public string key;

    private LangCode? mLanguage;

    public void Awake ()
    {
        ShowHideObj();
        Localization.OnLanguageChanged += Localization_OnLanguageChanged;
    }

    public void ShowHideObj ()
    {
        // Skips the lookup until the language differs from the one last applied.
        if (mLanguage == MyLang.CurrentLanguage())
        {
            return;
        }

        mLanguage = MyLang.CurrentLanguage();

        var _key = name;

        if(string.IsNullOrEmpty(key) == false)
        {
            _key = key;
        }


        var text = MyLang.Get(_key).ToUpper().Trim();

        gameObject.SetActive(text == "YES");
    }

    void Localization_OnLanguageChanged ()
    {
        ShowHideObj();
    }

    void OnEnable ()
    {
        ShowHideObj();
    }

    void OnDestroy ()
    {
        Localization.OnLanguageChanged -= Localization_OnLanguageChanged;
    }
}
