/*
 * Fills a Dropdown with one option per LangCode value, showing its localized name and flag, and
 * selects the current language. Picking an option sets MyLang.Language. Options keep the enum's
 * index order, and both the selection and the change handler rely on that.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using JALMENIA.GoogleDoc;

public class LanguageDropdownHandler : MonoBehaviour {

	private Dropdown dropdown;

	void Start () {
		dropdown = GetComponent<Dropdown>();
        InitLanguages();
    }

    private void InitLanguages()
    {
        Array langCodeValues = Enum.GetValues(typeof(JALMENIA.GoogleDoc.LangCode));
        dropdown.options.Clear();
        for (int i = 0; i < langCodeValues.Length; i++)
        {
            Debug.Log("* "+langCodeValues.GetValue(i));
            string langCode = langCodeValues.GetValue(i).ToString();
            Dropdown.OptionData option = new Dropdown.OptionData(MyLang.Get(langCode), GetLanguageFlag(langCode));
            dropdown.options.Add(option);
        }
        UpdateLanguageValue();
    }

    Sprite GetLanguageFlag(string lang)
    {
        // Resources.Load returns null if no sprite exists at this path, which leaves the option
        // without an image.
        Sprite flag = Resources.Load("Sprites/Flags/" + lang, typeof(Sprite)) as Sprite;
        return flag;
    }

    void UpdateLanguageValue()
    {   
        Array langCodeValues = Enum.GetValues(typeof(JALMENIA.GoogleDoc.LangCode));
        for (int i = 0; i < langCodeValues.Length; i++)
        {
            if((LangCode)langCodeValues.GetValue(i) == MyLang.Language)
            {
                dropdown.value = i;
                dropdown.RefreshShownValue();
            }
        }
    }

    public void OnDropdownValueChanged() {
        Array langCodeValues = Enum.GetValues(typeof(JALMENIA.GoogleDoc.LangCode));
        // dropdown.value is an option index, so it is mapped back to a LangCode through the same
        // enum order.
        MyLang.Language = (LangCode)langCodeValues.GetValue(dropdown.value);

        GA.LogEvent("Language", "Change to "+ MyLang.Language, Application.systemLanguage.ToString(), 0);
	}
}
