// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ActiproSoftware.Windows.Controls.SyntaxEditor.EditActions;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    /// <summary>The editor's commands; each property returns one cached command bound to its edit action.</summary>
    public static class EditorCommands
    {
        private static readonly Dictionary<string, EditActionCommand> commands = new Dictionary<string, EditActionCommand>();

        private static EditActionCommand Get<T>([CallerMemberName] string name = null) where T : EditActionBase, new()
        {
            lock (commands)
            {
                if (!commands.TryGetValue(name, out EditActionCommand command))
                    commands[name] = command = new EditActionCommand(name, new T());
                return command;
            }
        }

        public static EditActionCommand Backspace => Get<BackspaceAction>();
        public static EditActionCommand BackspaceToPreviousWord => Get<BackspaceToPreviousWordAction>();
        public static EditActionCommand Delete => Get<DeleteAction>();
        public static EditActionCommand DeleteToNextWord => Get<DeleteToNextWordAction>();
        public static EditActionCommand InsertLineBreak => Get<InsertLineBreakAction>();
        public static EditActionCommand Indent => Get<IndentAction>();
        public static EditActionCommand InsertTabStopOrIndent => Get<InsertTabStopOrIndentAction>();
        public static EditActionCommand Outdent => Get<OutdentAction>();
        public static EditActionCommand RemoveTabStopOrOutdent => Get<RemoveTabStopOrOutdentAction>();
        public static EditActionCommand MoveSelectedLinesDown => Get<MoveSelectedLinesDownAction>();
        public static EditActionCommand MoveSelectedLinesUp => Get<MoveSelectedLinesUpAction>();
        public static EditActionCommand TabifySelectedLines => Get<TabifySelectedLinesAction>();
        public static EditActionCommand UntabifySelectedLines => Get<UntabifySelectedLinesAction>();
        public static EditActionCommand TransposeLines => Get<TransposeLinesAction>();
        public static EditActionCommand TransposeWords => Get<TransposeWordsAction>();
        public static EditActionCommand CommentLines => Get<CommentLinesAction>();
        public static EditActionCommand UncommentLines => Get<UncommentLinesAction>();
        public static EditActionCommand MoveDown => Get<MoveDownAction>();
        public static EditActionCommand MoveLeft => Get<MoveLeftAction>();
        public static EditActionCommand MovePageDown => Get<MovePageDownAction>();
        public static EditActionCommand MovePageUp => Get<MovePageUpAction>();
        public static EditActionCommand MoveRight => Get<MoveRightAction>();
        public static EditActionCommand MoveUp => Get<MoveUpAction>();
        public static EditActionCommand MoveToDocumentEnd => Get<MoveToDocumentEndAction>();
        public static EditActionCommand MoveToDocumentStart => Get<MoveToDocumentStartAction>();
        public static EditActionCommand MoveToLineEnd => Get<MoveToLineEndAction>();
        public static EditActionCommand MoveToLineStart => Get<MoveToLineStartAction>();
        public static EditActionCommand MoveToLineStartAfterIndentation => Get<MoveToLineStartAfterIndentationAction>();
        public static EditActionCommand MoveToNextLineStartAfterIndentation => Get<MoveToNextLineStartAfterIndentationAction>();
        public static EditActionCommand MoveToNextWord => Get<MoveToNextWordAction>();
        public static EditActionCommand MoveToPreviousLineStartAfterIndentation => Get<MoveToPreviousLineStartAfterIndentationAction>();
        public static EditActionCommand MoveToPreviousWord => Get<MoveToPreviousWordAction>();
        public static EditActionCommand MoveToVisibleBottom => Get<MoveToVisibleBottomAction>();
        public static EditActionCommand MoveToVisibleTop => Get<MoveToVisibleTopAction>();
        public static EditActionCommand ScrollDown => Get<ScrollDownAction>();
        public static EditActionCommand ScrollLeft => Get<ScrollLeftAction>();
        public static EditActionCommand ScrollLineToVisibleBottom => Get<ScrollLineToVisibleBottomAction>();
        public static EditActionCommand ScrollLineToVisibleTop => Get<ScrollLineToVisibleTopAction>();
        public static EditActionCommand ScrollPageDown => Get<ScrollPageDownAction>();
        public static EditActionCommand ScrollPageUp => Get<ScrollPageUpAction>();
        public static EditActionCommand ScrollRight => Get<ScrollRightAction>();
        public static EditActionCommand ScrollToDocumentEnd => Get<ScrollToDocumentEndAction>();
        public static EditActionCommand ScrollToDocumentStart => Get<ScrollToDocumentStartAction>();
        public static EditActionCommand ScrollUp => Get<ScrollUpAction>();
        public static EditActionCommand CollapseSelection => Get<CollapseSelectionAction>();
        public static EditActionCommand SelectBlockDown => Get<SelectBlockDownAction>();
        public static EditActionCommand SelectBlockLeft => Get<SelectBlockLeftAction>();
        public static EditActionCommand SelectBlockRight => Get<SelectBlockRightAction>();
        public static EditActionCommand SelectBlockToNextWord => Get<SelectBlockToNextWordAction>();
        public static EditActionCommand SelectBlockToPreviousWord => Get<SelectBlockToPreviousWordAction>();
        public static EditActionCommand SelectBlockUp => Get<SelectBlockUpAction>();
        public static EditActionCommand SelectDown => Get<SelectDownAction>();
        public static EditActionCommand SelectLeft => Get<SelectLeftAction>();
        public static EditActionCommand SelectPageDown => Get<SelectPageDownAction>();
        public static EditActionCommand SelectPageUp => Get<SelectPageUpAction>();
        public static EditActionCommand SelectRight => Get<SelectRightAction>();
        public static EditActionCommand SelectToDocumentEnd => Get<SelectToDocumentEndAction>();
        public static EditActionCommand SelectToDocumentStart => Get<SelectToDocumentStartAction>();
        public static EditActionCommand SelectToLineEnd => Get<SelectToLineEndAction>();
        public static EditActionCommand SelectToLineStart => Get<SelectToLineStartAction>();
        public static EditActionCommand SelectToLineStartAfterIndentation => Get<SelectToLineStartAfterIndentationAction>();
        public static EditActionCommand SelectToNextWord => Get<SelectToNextWordAction>();
        public static EditActionCommand SelectToPreviousWord => Get<SelectToPreviousWordAction>();
        public static EditActionCommand SelectToVisibleBottom => Get<SelectToVisibleBottomAction>();
        public static EditActionCommand SelectToVisibleTop => Get<SelectToVisibleTopAction>();
        public static EditActionCommand SelectUp => Get<SelectUpAction>();
        /// <summary>
        /// Both IntelliPrompt commands run an action whose Execute is empty, so no completion list
        /// or parameter-info tip ever opens, unlike the real commands.
        /// </summary>
        public static EditActionCommand RequestIntelliPromptAutoComplete => Get<IntelliPromptRequestAction>();
        public static EditActionCommand RequestIntelliPromptParameterInfoSession => Get<IntelliPromptRequestAction>();

        /// <summary>Opens an IntelliPrompt session; the stand-in has no completion or parameter-info provider to ask.</summary>
        private sealed class IntelliPromptRequestAction : ViewEditAction { }
    }
}
