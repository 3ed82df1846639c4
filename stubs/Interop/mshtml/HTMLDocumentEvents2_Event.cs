// Stand-in for the Internet Explorer COM interop (mshtml), written from the project's calls.
namespace mshtml
{
    public delegate bool HTMLDocumentEvents2_onkeydownEventHandler(IHTMLEventObj pEvtObj);

    public delegate bool HTMLDocumentEvents2_onkeyupEventHandler(IHTMLEventObj pEvtObj);

    /// <summary>The key events of an HTML document.</summary>
    public interface HTMLDocumentEvents2_Event
    {
        event HTMLDocumentEvents2_onkeydownEventHandler onkeydown;
        event HTMLDocumentEvents2_onkeyupEventHandler onkeyup;
    }
}
