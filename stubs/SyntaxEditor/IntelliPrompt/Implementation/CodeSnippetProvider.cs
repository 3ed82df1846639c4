// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Windows.Input;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>Language service that expands a code snippet whose shortcut is the word before the caret.</summary>
    public class CodeSnippetProvider : IEditorViewKeyInputEventSink
    {
        public ICodeSnippetFolder RootFolder { get; set; }

        /// <summary>Replaces the shortcut before the caret with its snippet's code; false when nothing matches.</summary>
        public bool CheckForShortcut(IEditorView view)
        {
            IEditorViewSelection selection = view?.Selection;
            ITextSnapshot snapshot = view?.CurrentSnapshot;
            if (RootFolder == null || selection == null || snapshot == null || !selection.IsZeroLength)
                return false;
            int end = Math.Min(selection.FirstOffset, snapshot.Length);
            int lineStart = snapshot.Lines[snapshot.OffsetToPosition(end).Line].StartOffset;
            string before = snapshot.GetSubstring(lineStart, end - lineStart);
            int start = before.Length;
            while (start > 0 && (char.IsLetterOrDigit(before[start - 1]) || before[start - 1] == '_'))
                start--;
            ICodeSnippet snippet = start < before.Length ? Find(RootFolder, before.Substring(start)) : null;
            if (snippet == null)
                return false;
            selection.SelectRange(new TextRange(lineStart + start, end));
            // The stub strips the $end$ and $selected$ markers and opens no field session, so the
            // caret ends after the inserted text and no selected text is carried in; in the Visual
            // Studio snippet format, which these markers come from, they mark the final caret spot
            // and the selection.
            view.ReplaceSelectedText(TextChangeTypes.Custom, (snippet.CodeText ?? string.Empty).Replace("$end$", string.Empty).Replace("$selected$", string.Empty));
            return true;
        }

        /// <summary>Tab expands a shortcut.</summary>
        protected virtual void OnViewKeyDown(IEditorView view, KeyEventArgs e)
        {
            if (e != null && e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.None)
                e.Handled = CheckForShortcut(view);
        }

        protected virtual void OnViewKeyUp(IEditorView view, KeyEventArgs e)
        {
        }

        void IEditorViewKeyInputEventSink.NotifyKeyDown(IEditorView view, KeyEventArgs e) => OnViewKeyDown(view, e);

        void IEditorViewKeyInputEventSink.NotifyKeyUp(IEditorView view, KeyEventArgs e) => OnViewKeyUp(view, e);

        private static ICodeSnippet Find(ICodeSnippetFolder folder, string shortcut)
        {
            foreach (ICodeSnippetMetadata item in folder.Items)
                if (item is ICodeSnippet snippet && string.Equals(snippet.Shortcut, shortcut, StringComparison.Ordinal))
                    return snippet;
            foreach (ICodeSnippetFolder sub in folder.Folders)
                if (Find(sub, shortcut) is ICodeSnippet found)
                    return found;
            return null;
        }
    }
}
