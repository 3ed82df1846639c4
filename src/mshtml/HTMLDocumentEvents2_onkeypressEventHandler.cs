// The code's accessor of its own hidden strings. The strings stay hidden: this accessor decodes nothing and hands
// back the text it is given, unchanged.
namespace mshtml
{
    internal static class HTMLDocumentEvents2_onkeypressEventHandler
    {
        internal static string b(string text, int key)
        {
            return text;
        }
    }
}
