/*
 * Finds the offset where the visible text in an editor view ends.
 */
namespace App.Editor.Extensions {
    using ActiproSoftware.Windows.Controls.SyntaxEditor;

    internal static class EditorViewExtensions {
        public static int GetVisibleTextEnd(this IEditorView view) {
            // With no visible lines, this falls back to the length of the whole snapshot.
            if (view.VisibleViewLines.Count == 0) return view.CurrentSnapshot.Length;
            else return view.VisibleViewLines[view.VisibleViewLines.Count - 1].EndOffset;
        }
    }
}
