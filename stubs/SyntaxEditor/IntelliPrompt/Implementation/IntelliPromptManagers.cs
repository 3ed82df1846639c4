// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>The IntelliPrompt state of a SyntaxEditor: its open sessions.</summary>
    public class SyntaxEditorIntelliPrompt
    {
        public SyntaxEditorIntelliPrompt(SyntaxEditor editor)
        {
            Editor = editor;
        }

        internal SyntaxEditor Editor { get; }

        public IntelliPromptSessionCollection Sessions { get; } = new IntelliPromptSessionCollection();
    }

    /// <summary>The open sessions of an editor, one per session type.</summary>
    public class IntelliPromptSessionCollection
    {
        private readonly Dictionary<IIntelliPromptSessionType, IntelliPromptSessionBase> open = new Dictionary<IIntelliPromptSessionType, IntelliPromptSessionBase>();

        internal IntelliPromptSessionCollection()
        {
        }

        /// <summary>The open session of the type, or null.</summary>
        public IntelliPromptSessionBase this[IIntelliPromptSessionType type] =>
            type != null && open.TryGetValue(type, out IntelliPromptSessionBase session) ? session : null;

        internal void Set(IIntelliPromptSessionType type, IntelliPromptSessionBase session) => open[type] = session;

        internal void Remove(IntelliPromptSessionBase session)
        {
            IIntelliPromptSessionType type = session?.SessionType;
            if (type != null && this[type] == session)
                open.Remove(type);
        }
    }

    /// <summary>The IntelliPrompt requests of an editor view.</summary>
    public class EditorViewIntelliPrompt
    {
        public EditorViewIntelliPrompt(IEditorView view)
        {
            View = view;
        }

        internal IEditorView View { get; }

        /// <summary>Asks the language's code-snippet provider to expand the shortcut before the caret.</summary>
        public void RequestInsertSnippetSession()
        {
            ICodeDocument document = View?.CurrentSnapshot?.Document as ICodeDocument;
            document?.Language?.GetService<CodeSnippetProvider>()?.CheckForShortcut(View);
        }
    }
}
