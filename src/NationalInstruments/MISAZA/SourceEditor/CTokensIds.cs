namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Token ids of the C language. Their names are the token keys of the hidden language definition, so none is declared here.
    /// </summary>
    public enum CTokensIds
    {
    }
}
