/*
 * Names the editor preference keys as string constants, each holding its own name. Other classes
 * reuse some of them under different names, so one stored key can serve several readers. Changing
 * a value here therefore changes the key that every one of those readers looks up.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Keys of the editor preferences that <see cref="Preferences"/> seeds with defaults.
    /// </summary>
    public static class EditorPreferences
    {
        public const string DefaultBaseIndent = "DefaultBaseIndent";
        /// <summary>
        /// The language's taggers also read this key as
        /// SourceEditorPreferences.HighlightSelectedText.
        /// </summary>
        public const string HighlightIdentifiers = "HighlightIdentifiers";
        public const string HighlightMatchingBrace = "HighlightMatchingBrace";
        public const string EnableBraceCompletion = "EnableBraceCompletion";
        public const string EnableSmartIndent = "EnableSmartIndent";
        public const string EnableAutomaticFormatting = "EnableAutomaticFormatting";
        public const string EnableAutomaticCommenting = "EnableAutomaticCommenting";
        public const string DefaultFormattingStyleFilename = "DefaultFormattingStyleFilename";
        public const string LiveSpellChecking = "LiveSpellChecking";
        public const string UseFileExtensionLayout = "UseFileExtensionLayout";
        public const string ScrollableContextView = "ScrollableContextView";
        public const string ContextViewMaxLines = "ContextViewMaxLines";
        public const string EnableOverstrikeMode = "EnableOverstrikeMode";
        public const string MaintainSelectionUponInsert = "MaintainSelectionUponInsert";
        public const string ShowLineNumbers = "ShowLineNumbers";
        public const string EnableWordWrap = "EnableWordWrap";
        public const string ShowWhitespace = "ShowWhitespace";
        /// <summary>
        /// Documents also get this key as Constants.TabStopLengthPref.
        /// </summary>
        public const string TabLengthInSpaces = "TabLengthInSpaces";
        public const string IndentTabsMode = "IndentTabsMode";
        public const string DefaultFormattingStyle = "DefaultFormattingStyle";
        public const string UseAltArrowKeysToManipulateText = "UseAltArrowKeysToManipulateText";
    }
}
