// Stand-in for the editor framework, written from the project's calls.
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>Base of the caret, selection and scrolling actions.</summary>
    public abstract class ViewEditAction : EditActionBase
    {
        internal ViewEditAction() { }

        // The stand-in view has no layout, so caret moves and scrolling are not modelled.
        public override void Execute(IEditorView view) { }
    }

    /// <summary>
    /// This action and every other action below inherit the empty Execute of ViewEditAction, so in
    /// this stub they change neither the text, the caret, the selection nor the scroll position. In
    /// SyntaxEditor, BackspaceAction deletes text before the caret and the Move, Select and Scroll
    /// actions move the caret, the selection or the view.
    /// </summary>
    public class BackspaceAction : ViewEditAction { }
    public class BackspaceToPreviousWordAction : ViewEditAction { }
    public class DeleteAction : ViewEditAction { }
    public class DeleteToNextWordAction : ViewEditAction { }
    public class InsertLineBreakAction : ViewEditAction { }
    public class IndentAction : ViewEditAction { }
    public class InsertTabStopOrIndentAction : ViewEditAction { }
    public class OutdentAction : ViewEditAction { }
    public class RemoveTabStopOrOutdentAction : ViewEditAction { }
    public class MoveSelectedLinesDownAction : ViewEditAction { }
    public class MoveSelectedLinesUpAction : ViewEditAction { }
    public class TabifySelectedLinesAction : ViewEditAction { }
    public class UntabifySelectedLinesAction : ViewEditAction { }
    public class TransposeLinesAction : ViewEditAction { }
    public class TransposeWordsAction : ViewEditAction { }
    public class MoveDownAction : ViewEditAction { }
    public class MoveLeftAction : ViewEditAction { }
    public class MovePageDownAction : ViewEditAction { }
    public class MovePageUpAction : ViewEditAction { }
    public class MoveRightAction : ViewEditAction { }
    public class MoveUpAction : ViewEditAction { }
    public class MoveToDocumentEndAction : ViewEditAction { }
    public class MoveToDocumentStartAction : ViewEditAction { }
    public class MoveToLineEndAction : ViewEditAction { }
    public class MoveToLineStartAction : ViewEditAction { }
    public class MoveToLineStartAfterIndentationAction : ViewEditAction { }
    public class MoveToNextLineStartAfterIndentationAction : ViewEditAction { }
    public class MoveToNextWordAction : ViewEditAction { }
    public class MoveToPreviousLineStartAfterIndentationAction : ViewEditAction { }
    public class MoveToPreviousWordAction : ViewEditAction { }
    public class MoveToVisibleBottomAction : ViewEditAction { }
    public class MoveToVisibleTopAction : ViewEditAction { }
    public class ScrollDownAction : ViewEditAction { }
    public class ScrollLeftAction : ViewEditAction { }
    public class ScrollLineToVisibleBottomAction : ViewEditAction { }
    public class ScrollLineToVisibleTopAction : ViewEditAction { }
    public class ScrollPageDownAction : ViewEditAction { }
    public class ScrollPageUpAction : ViewEditAction { }
    public class ScrollRightAction : ViewEditAction { }
    public class ScrollToDocumentEndAction : ViewEditAction { }
    public class ScrollToDocumentStartAction : ViewEditAction { }
    public class ScrollUpAction : ViewEditAction { }
    public class CollapseSelectionAction : ViewEditAction { }
    public class SelectBlockDownAction : ViewEditAction { }
    public class SelectBlockLeftAction : ViewEditAction { }
    public class SelectBlockRightAction : ViewEditAction { }
    public class SelectBlockToNextWordAction : ViewEditAction { }
    public class SelectBlockToPreviousWordAction : ViewEditAction { }
    public class SelectBlockUpAction : ViewEditAction { }
    public class SelectDownAction : ViewEditAction { }
    public class SelectLeftAction : ViewEditAction { }
    public class SelectPageDownAction : ViewEditAction { }
    public class SelectPageUpAction : ViewEditAction { }
    public class SelectRightAction : ViewEditAction { }
    public class SelectToDocumentEndAction : ViewEditAction { }
    public class SelectToDocumentStartAction : ViewEditAction { }
    public class SelectToLineEndAction : ViewEditAction { }
    public class SelectToLineStartAction : ViewEditAction { }
    public class SelectToLineStartAfterIndentationAction : ViewEditAction { }
    public class SelectToNextWordAction : ViewEditAction { }
    public class SelectToPreviousWordAction : ViewEditAction { }
    public class SelectToVisibleBottomAction : ViewEditAction { }
    public class SelectToVisibleTopAction : ViewEditAction { }
    public class SelectUpAction : ViewEditAction { }
}
