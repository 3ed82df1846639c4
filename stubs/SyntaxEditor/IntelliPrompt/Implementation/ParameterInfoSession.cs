// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;
using System.Windows.Navigation;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>A parameter-info (signature tip) session: keeps its signatures; shows no tip itself.</summary>
    public class ParameterInfoSession : IntelliPromptSessionBase
    {
#pragma warning disable CS0067 // raised by the links of a tip UI, which the stand-in does not have
        public event RequestNavigateEventHandler RequestNavigate;
#pragma warning restore CS0067

        public IList<SignatureItem> Items { get; } = new List<SignatureItem>();
        public override IIntelliPromptSessionType SessionType => IntelliPromptSessionTypes.ParameterInfo;
    }

    /// <summary>One signature of a parameter-info session.</summary>
    public class SignatureItem
    {
        public SignatureItem(IContentProvider contentProvider)
        {
            ContentProvider = contentProvider;
        }

        public IContentProvider ContentProvider { get; }
    }
}
