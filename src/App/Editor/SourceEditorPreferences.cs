using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    // keys of the preferences read by the language's taggers
    internal static class SourceEditorPreferences
    {
        public const string HighlightSelectedText = EditorPreferences.HighlightIdentifiers;
    }
}
