namespace JALMENIA.GoogleDoc {
    /// <summary>
    /// UI is 0, the default; add new sections after it.
    /// </summary>
    public enum LangSection {
        /// <summary>
        /// User Interface
        /// </summary>
        UI
    }
}
