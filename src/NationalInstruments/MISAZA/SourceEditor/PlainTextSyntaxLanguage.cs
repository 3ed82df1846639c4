namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// The language of plain text: the services common to every language and no lexer.
    /// </summary>
    public class PlainTextSyntaxLanguage : CommonSyntaxLanguage
    {
        public PlainTextSyntaxLanguage() : base("PlainText")
        {
        }
    }
}
