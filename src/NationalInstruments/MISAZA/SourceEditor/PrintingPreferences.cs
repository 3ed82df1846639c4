/*
 * Holds the string keys under which the printing options are stored; color, line numbers and page
 * numbers each have a Print key and a Preview key, the header has a Print key only, and each
 * constant's value is its own name.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Keys of the printing preferences that <see cref="Preferences"/> seeds with defaults.
    /// </summary>
    public static class PrintingPreferences
    {
        public const string PrintWithColor = "PrintWithColor";
        public const string PrintWithLineNumbers = "PrintWithLineNumbers";
        public const string PreviewWithColor = "PreviewWithColor";
        public const string PreviewWithLineNumbers = "PreviewWithLineNumbers";
        public const string PrintWithPageNumbers = "PrintWithPageNumbers";
        public const string PreviewWithPageNumbers = "PreviewWithPageNumbers";
        public const string PrintWithHeader = "PrintWithHeader";
    }
}
