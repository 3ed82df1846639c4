// Stand-in for the Internet Explorer COM interop (mshtml), written from the project's calls.
namespace mshtml
{
    /// <summary>An HTML document shown by the web browser control.</summary>
    public interface IHTMLDocument2
    {
        bool execCommand(string cmdID, bool showUI, object value);
    }
}
