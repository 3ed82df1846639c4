namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Display texts of the editor.
    /// </summary>
    public static class Strings
    {
        public const string ClassicStyleTheme = "Classic";
    }
}
