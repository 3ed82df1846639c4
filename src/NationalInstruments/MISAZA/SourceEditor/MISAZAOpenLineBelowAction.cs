/*
 * Opens a new line below the selection's last line, carrying over that line's indentation. On a
 * virtual line it only replaces the selection with a line break. Otherwise it measures the column
 * of the line's first non-whitespace character with tabs expanded and builds matching tabs or
 * spaces per the document's settings. It then inserts a line break plus that indent at the end of
 * the view line.
 */
using System;
using ActiproSoftware.Windows.Controls.SyntaxEditor.EditActions;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Utility;


namespace NationalInstruments.MISAZA.SourceEditor
{
    public class MISAZAOpenLineBelowAction : OpenLineBelowAction
    {
        public override void Execute(IEditorView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            TextPosition lastPosition = view.Selection.LastPosition;
            if (view.IsVirtualLine(lastPosition.Line))
            {
                view.ReplaceSelectedText(TextChangeTypes.OpenLine, Environment.NewLine, new EditorViewTextChangeOptions(view)
                {
                    CheckReadOnly = true,
                    VirtualCharacterFill = false
                });
            }
            else
            {
                int indentColumn = BasicExtensions.GetExpandedColumnOfFirstNonWhiteSpaceCharacter(view.SyntaxEditor.Document.CurrentSnapshot.Lines[lastPosition.Line]);
                string indentText = StringHelper.GetIndentText(view.SyntaxEditor.Document.AutoConvertTabsToSpaces, view.SyntaxEditor.Document.TabSize, indentColumn);
                IEditorViewLine viewLine = view.GetViewLine(lastPosition);
                // The break goes first so the indent begins the inserted line. Inserting at the
                // view line's end offset leaves the selected text in place.
                view.SyntaxEditor.Document.InsertText(TextChangeTypes.OpenLine, viewLine.EndOffset, Environment.NewLine + indentText, new EditorViewTextChangeOptions(view)
                {
                    CheckReadOnly = true,
                    VirtualCharacterFill = false
                });
            }
        }
    }
}
