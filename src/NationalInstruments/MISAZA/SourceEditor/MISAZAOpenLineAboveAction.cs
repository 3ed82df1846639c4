/*
 * Opens a new line above the selection's first line, indented to match that line. On a virtual
 * line the selection is replaced with empty text instead. Otherwise the column of the line's first
 * non-whitespace character, with tabs expanded, becomes tabs or spaces per the document's
 * settings. That indent and a line break are inserted at the start of the view line, and the caret
 * goes to the end of the new indent.
 */
using System;
using ActiproSoftware.Windows.Controls.SyntaxEditor.EditActions;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Utility;


namespace NationalInstruments.MISAZA.SourceEditor
{
    public class MISAZAOpenLineAboveAction : OpenLineAboveAction
    {
        public override void Execute(IEditorView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            TextPosition firstPosition = view.Selection.FirstPosition;
            if (view.IsVirtualLine(firstPosition.Line))
            {
                view.ReplaceSelectedText(TextChangeTypes.OpenLine, string.Empty, new EditorViewTextChangeOptions(view)
                {
                    CheckReadOnly = true,
                    VirtualCharacterFill = false
                });
            }
            else
            {
                TextRange textRange = view.Selection.TextRange;
                view.Selection.StartOffset = view.GetViewLine(firstPosition).StartOffset;
                try
                {
                    view.SyntaxEditor.SuspendEditorViewSelectionEvents();
                    // The line is read from the snapshot before the insert, so the copied indent
                    // is that of the original line.
                    int indentColumn = BasicExtensions.GetExpandedColumnOfFirstNonWhiteSpaceCharacter(view.SyntaxEditor.Document.CurrentSnapshot.Lines[firstPosition.Line]);
                    string indentText = StringHelper.GetIndentText(view.SyntaxEditor.Document.AutoConvertTabsToSpaces, view.SyntaxEditor.Document.TabSize, indentColumn);
                    view.Selection.SelectRange(textRange);
                    view.SyntaxEditor.Document.InsertText(TextChangeTypes.OpenLine, view.GetViewLine(firstPosition).StartOffset, indentText + Environment.NewLine, new EditorViewTextChangeOptions(view)
                    {
                        CheckReadOnly = true,
                        VirtualCharacterFill = false
                    });
                    // After the insert, firstPosition's line number refers to the new line, so its
                    // end offset sits right after the indent.
                    view.Selection.StartOffset = view.GetViewLine(firstPosition).EndOffset;
                    // The resulting selection is recorded with the undo history.
                    view.SyntaxEditor.Document.UndoHistory.ApplySelectionPositionRange(view.Selection.PositionRange);
                }
                finally
                {
                    view.SyntaxEditor.ResumeEditorViewSelectionEvents();
                }
            }
        }
    }
}
