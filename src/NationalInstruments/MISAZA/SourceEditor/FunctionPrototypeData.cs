using System.Collections.Generic;
using System.Net;
using System.Text;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// The pieces of a function prototype tip: the elements before FirstParamElementIdx make up
    /// the function's head, the others its parameters; CurrentElement is shown in bold.
    /// </summary>
    public class FunctionPrototypeData
    {
        /// <summary>
        /// Link (and image id) of the parameter assist button; the host's RequestNavigate handler gets it as the Uri.
        /// </summary>
        public const string ParamAssistLink = "ParamAssist";

        /// <summary>
        /// Link (and image id) of the help button.
        /// </summary>
        public const string HelpLink = "Help";

        private List<string> m_elements = new List<string>();

        public int CurrentElement { get; set; }

        public int FirstParamElementIdx { get; set; }

        public bool ShowParamAssistButton { get; set; }

        public bool ShowHelpButton { get; set; }

        public void AppendElement(string element) => m_elements.Add(element);

        public void ClearElements() => m_elements.Clear();

        /// <summary>
        /// Builds the tip's content, e.g. <c>int Foo(int a, <b>char *b</b>)</c> followed by the requested buttons.
        /// </summary>
        public FunctionPrototypeHtmlContentProvider GetFunctionPrototype()
        {
            StringBuilder html = new StringBuilder();
            for (int i = 0; i < m_elements.Count; i++)
            {
                html.Append(i == 0 ? string.Empty : i == FirstParamElementIdx ? "(" : i > FirstParamElementIdx && FirstParamElementIdx > 0 ? ", " : " ");
                string text = WebUtility.HtmlEncode(m_elements[i]);
                html.Append(i == CurrentElement ? "<b>" + text + "</b>" : text);
            }
            if (FirstParamElementIdx > 0 && FirstParamElementIdx <= m_elements.Count)
                html.Append(FirstParamElementIdx == m_elements.Count ? "()" : ")");
            if (ShowParamAssistButton)
                html.Append(" <a href=\"" + ParamAssistLink + "\"><img src=\"" + ParamAssistLink + "\"/></a>");
            if (ShowHelpButton)
                html.Append(" <a href=\"" + HelpLink + "\"><img src=\"" + HelpLink + "\"/></a>");
            return new FunctionPrototypeHtmlContentProvider(html.ToString());
        }
    }
}
