using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// An <see cref="CompletionSession" /> for Parameter Assist.
    /// </summary>
    public class ParamAssistCompletionSession : AutoCompletionSession
    {
        /// <summary>
        /// Creates a new instance of the ParamAssistCompletionSession class.
        /// </summary>
        public ParamAssistCompletionSession() : base(false)
        {
            CanFilterUnmatchedItems = false;
        }
    }
}
