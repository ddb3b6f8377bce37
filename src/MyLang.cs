/*
 * Wraps the Localization class to pick, store and read the current language. The static
 * constructor runs once before first use: it initializes Localization, then applies the language
 * saved in PlayerPrefs or, when none is saved, maps the device's system language and saves that.
 * Setting Language updates both Localization and PlayerPrefs.
 */
using UnityEngine;
using System;
using JALMENIA.GoogleDoc;

public class MyLang {

    const string PREFS_Language = "Language";

    static MyLang()
    {
        InitLanguage();
    }

    public static string Get(string name)
    {
        return Localization.GetLocalizedString(name);
    }

    static void InitLanguage ()
    {
        Localization.Init();

        // Only when nothing is saved is the system language detected; later launches keep the
        // saved choice.
        if (PlayerPrefs.HasKey(PREFS_Language) == false)
        {
            // default from system.
            Language = GetSystemLangCode();

        }else{
            
            // HasKey is already true here, so the stored string is returned rather than the
            // fallback.
            var playerPrefLangStr = PlayerPrefs.GetString(PREFS_Language, Localization.CurrentLanguage.ToString());

            Localization.SetLanguage(StringToLangCode(playerPrefLangStr));
        }
    }

    public static LangCode Language
    {
        get{
            return Localization.CurrentLanguage;
        }
        set
        {
            Localization.SetLanguage(value);
            // Saving the enum name lets StringToLangCode parse it back on the next start.
            PlayerPrefs.SetString(PREFS_Language, value.ToString());
        }
        
    }

    public static LangCode DefaultLanguage{
        get{
            return LangCode.EN;
        }
    }


    public static LangCode CurrentLanguage ()
    {
        return Language;
    }

    public static string CurrentLanguageStr
    {
        get{
            return Language.ToString ();
        }
    }

    public static SystemLanguage GetSystemLanguage ()
    {
        SystemLanguage sysLang = Application.systemLanguage;

        return sysLang;
    }

    public static LangCode GetSystemLangCode ()
    {
        return SystemLanguageToLangCode(GetSystemLanguage());
    }

    public static LangCode SystemLanguageToLangCode (SystemLanguage name)
    {
        // Several system languages share one code, e.g. Ukrainian and Belarusian both give RU; any
        // language not listed gives EN.
        switch (name)
        {
        case SystemLanguage.Russian:
        case SystemLanguage.Ukrainian:
        case SystemLanguage.Belarusian:
            return LangCode.RU;
        case SystemLanguage.German:
            return LangCode.DE;
        case SystemLanguage.Spanish:
            return LangCode.ES;
        case SystemLanguage.French:
            return LangCode.FR;
        case SystemLanguage.Korean:
            return LangCode.KO;
        case SystemLanguage.Chinese:
        case SystemLanguage.ChineseSimplified:
            return LangCode.zh_CN;
        case SystemLanguage.ChineseTraditional:
            return LangCode.zh_TW;
        default:
            return LangCode.EN;
        }
    }

    public static LangCode StringToLangCode (string name)
    {
        LangCode lang = LangCode.EN;

        try
        {
            // Parsing ignores case, so "en" and "EN" both give EN; a name matching no member
            // throws and the method returns EN.
            lang = (LangCode)Enum.Parse(typeof(LangCode), name, true);
        }
        catch (Exception)
        {
            Debug.LogError("StringToLangCode(), language not found: " + name);
        }
        return lang;
    }
}
