// Stand-in for the editor framework, written from the project's calls.
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.EditActions
{
    /// <summary>Comments the view's selection with the line commenter of the document's language.</summary>
    public class CommentLinesAction : EditActionBase
    {
        public override void Execute(IEditorView view) => LineCommenting.Run(view, true);
    }

    /// <summary>Uncomments the view's selection with the line commenter of the document's language.</summary>
    public class UncommentLinesAction : EditActionBase
    {
        public override void Execute(IEditorView view) => LineCommenting.Run(view, false);
    }

    internal static class LineCommenting
    {
        public static void Run(IEditorView view, bool comment)
        {
            ILineCommenter commenter = (view?.CurrentSnapshot.Document as ICodeDocument)?.Language.GetService<ILineCommenter>();
            if (commenter == null) return;
            var options = new EditorViewTextChangeOptions(view) { CheckReadOnly = true };
            if (comment)
                commenter.Comment(view.Selection.SnapshotRange, options);
            else
                commenter.Uncomment(view.Selection.SnapshotRange, options);
        }
    }
}
