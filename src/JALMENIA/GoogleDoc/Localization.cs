using System;
using System.Collections.Generic;
using UnityEngine;

namespace JALMENIA.GoogleDoc {
    /// <summary>
    /// The localized strings: one key=value file per LangCode in a Resources folder named
    /// Localization, read with DictionaryReader.
    /// </summary>
    public static class Localization {
        const string ResPath = "Localization/";

        static Dictionary<string, string> strings = new Dictionary<string, string>();
        static LangCode currentLanguage = LangCode.EN;
        static bool loaded;

        /// <summary>
        /// Raised after SetLanguage has loaded a different language.
        /// </summary>
        public static event Action OnLanguageChanged;

        public static LangCode CurrentLanguage {
            get { return currentLanguage; }
        }

        public static void Init() {
            Load(currentLanguage);
        }

        public static void SetLanguage(LangCode language) {
            if (loaded && language == currentLanguage) {
                return;
            }
            Load(language);
            if (OnLanguageChanged != null) {
                OnLanguageChanged();
            }
        }

        static void Load(LangCode language) {
            currentLanguage = language;
            loaded = true;
            TextAsset asset = Resources.Load(ResPath + language) as TextAsset;
            if (asset) {
                strings = new DictionaryReader(asset).ReadDictionary();
            } else {
                strings = new Dictionary<string, string>();
                Debug.LogError("* Localization not found: " + ResPath + language);
            }
        }

        /// <summary>
        /// A key the language lacks is returned as it is.
        /// </summary>
        public static string GetLocalizedString(string key) {
            string value;
            if (strings.TryGetValue(key, out value)) {
                return value;
            }
            Debug.LogWarning("* Localized string not found: " + key);
            return key;
        }
    }
}
