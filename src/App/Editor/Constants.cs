using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    // keys of the preferences applied to a document, and of the document's error-indicator line list
    internal static class Constants
    {
        public const string UndoLevelsPref = "UndoLevels";
        public const string TabStopLengthPref = EditorPreferences.TabLengthInSpaces;
        public const string AlwaysSpacesInsteadOfTabsPref = "AlwaysSpacesInsteadOfTabs";
        public const string EnableCodeOutlinerPref = "EnableCodeOutliner";

        public static readonly object KeyErrorIndicatorLineElementCollection = typeof(ErrorIndicatorLineList);
    }
}
