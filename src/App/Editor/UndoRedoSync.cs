/*
 * Keeps custom undo items in step with the editor's own undo stack. When a snapshot change is an
 * undo or redo whose CustomData is a TextChangeCustomOptions holding an undo item, that item's
 * Undo or Redo runs to match.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    class UndoRedoSync
    {
        public static void OnEditorSnapshotChanged(object sender, EditorSnapshotChangedEventArgs e)
        {
            // This handler does nothing on ordinary edits, so the item only runs when the editor
            // itself undoes or redoes.
            if (e.TextChange.IsUndo || e.TextChange.IsRedo)
            {
                if (e.TextChange.CustomData is TextChangeCustomOptions textChangeCustomOptions)
                {
                    var undoItem = textChangeCustomOptions.undoItem;
                    if (undoItem != null)
                    {
                        if (e.TextChange.IsUndo)
                        {
                            undoItem.Undo();
                        }
                        else
                        {
                            undoItem.Redo();
                        }
                    }
                }
            }
        }
    }
}
