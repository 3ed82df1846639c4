namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Severity of a compiler message marked on a line; the order of the values ranks the messages of a line.
    /// </summary>
    public enum ErrorIndicatorSeverity
    {
        Error,
        Warning,
        WarningAtIncludeDirective,
        Note
    }
}
