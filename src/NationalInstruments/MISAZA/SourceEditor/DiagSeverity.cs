namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Severity of a diagnostic shown as a squiggle.
    /// </summary>
    public enum DiagSeverity
    {
        Err,
        Warn,
        Note
    }
}
