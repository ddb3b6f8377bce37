namespace JALMENIA.GoogleDoc {
    /// <summary>
    /// Values count from 0 in listed order, so EN is the default and reordering shifts stored
    /// numbers. C# names cannot hold hyphens, hence zh_CN.
    /// </summary>
    public enum LangCode {
        /// <summary>
        /// English
        /// </summary>
        EN,
        /// <summary>
        /// Russian
        /// </summary>
        RU,
        /// <summary>
        /// Deutsch
        /// </summary>
        DE,
        /// <summary>
        /// French
        /// </summary>
        FR,
        /// <summary>
        /// Spanish
        /// </summary>
        ES,
        /// <summary>
        /// Korean
        /// </summary>
        KO,
        /// <summary>
        /// Simplified Chinese
        /// </summary>
        zh_CN,
        /// <summary>
        /// Traditional Chinese
        /// </summary>
        zh_TW,	
        /// <summary>
        /// Japanese
        /// </summary>
        JA
    }
}
