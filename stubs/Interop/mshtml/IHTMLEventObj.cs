// Stand-in for the Internet Explorer COM interop (mshtml), written from the project's calls.
namespace mshtml
{
    /// <summary>The event object of an HTML document event.</summary>
    public interface IHTMLEventObj
    {
        int keyCode { get; }
        bool ctrlKey { get; }
        bool altKey { get; }
        bool shiftKey { get; }
    }
}
