// Stand-in for the editor framework, written from the project's calls.
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>Inserts an empty line above the caret line and puts the caret on it.</summary>
    public class OpenLineAboveAction : EditActionBase
    {
        public override void Execute(IEditorView view) => OpenLine.Insert(view, false);
    }

    /// <summary>Inserts an empty line below the caret line and puts the caret on it.</summary>
    public class OpenLineBelowAction : EditActionBase
    {
        public override void Execute(IEditorView view) => OpenLine.Insert(view, true);
    }

    internal static class OpenLine
    {
        public static void Insert(IEditorView view, bool below)
        {
            if (view == null) return;
            ITextSnapshot snapshot = view.CurrentSnapshot;
            int caret = snapshot.PositionToOffset(view.Selection.EndPosition);
            ITextSnapshotLine line = snapshot.Lines[snapshot.OffsetToPosition(caret).Line];
            int offset = below ? line.EndOffset : line.StartOffset;
            ITextChange change = snapshot.CreateTextChange(TextChangeTypes.OpenLine, new EditorViewTextChangeOptions(view) { CheckReadOnly = true });
            change.InsertText(offset, "\n");
            if (change.Apply())
            {
                int newCaret = below ? offset + 1 : offset;
                view.Selection.SelectRange(new TextRange(newCaret, newCaret));
            }
        }
    }
}
