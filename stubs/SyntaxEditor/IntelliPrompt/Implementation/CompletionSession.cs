// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ActiproSoftware.Text.RegularExpressions;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>A completion-list session: keeps its items, filters and selection; shows no list itself.</summary>
    public class CompletionSession : IntelliPromptSessionBase
    {
#pragma warning disable CS0067 // raised by a completion list UI, which the stand-in does not have
        public event EventHandler Committed;
#pragma warning restore CS0067

        public CharClass AllowedCharacters { get; set; }
        public CharClass CommitCharacters { get; set; }
        public bool CanFilterUnmatchedItems { get; set; }
        public bool CanCommitWithoutPopup { get; set; }
        public IList<ICompletionItem> Items { get; } = new List<ICompletionItem>();
        public IList<CompletionFilter> Filters { get; } = new List<CompletionFilter>();
        public CompletionSelection Selection { get; set; }
        public override IIntelliPromptSessionType SessionType => IntelliPromptSessionTypes.Completion;

        /// <summary>Opens the session over the view's current selection.</summary>
        public void Open(IEditorView view)
        {
            if (view?.Selection != null)
                Open(view, view.Selection.TextRange);
        }

        protected virtual void OnDocumentTextChanged(SyntaxEditor editor, EditorSnapshotChangedEventArgs e)
        {
        }

        protected virtual void OnViewSelectionChanged(IEditorView view, EditorViewSelectionEventArgs e)
        {
        }

        protected virtual void OnViewKeyDown(IEditorView view, KeyEventArgs e)
        {
        }
    }

    /// <summary>A filter button of a completion list; the predicate says whether an item passes.</summary>
    public class CompletionFilter
    {
        public CompletionFilter(string label, Func<CompletionSession, ICompletionItem, bool> filter)
        {
            Label = label;
            Filter = filter;
        }

        public string Label { get; }
        public Func<CompletionSession, ICompletionItem, bool> Filter { get; }
        public CompletionFilterDisplayMode DisplayMode { get; set; }
        public string GroupName { get; set; }
        public object ToolTip { get; set; }
        public object Content { get; set; }
    }
}
