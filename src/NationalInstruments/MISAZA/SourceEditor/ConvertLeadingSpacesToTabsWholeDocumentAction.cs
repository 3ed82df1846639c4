/*
 * Converts runs of leading spaces into tabs across the whole current snapshot, as an editor
 * action. Execute has ApplyLeadingSpacesToTabs build one text change, which TabifyRange fills with
 * deletions and replacements before it is applied in a single step. The selection is saved in
 * visual columns before the change and mapped back to characters after it, so it stays at the same
 * screen columns though characters are removed.
 */
using System;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Utility;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using App.Editor;


namespace NationalInstruments.MISAZA.SourceEditor
{
    public class ConvertLeadingSpacesToTabsWholeDocumentAction : EditActionBase
    {
        /// <summary>
        /// Reads every character while tracking the column within the current tab stop, counting
        /// only spaces met before a line's first non-whitespace character. When a space completes a
        /// stop that is all spaces, those spaces become one tab. Spaces right before a tab are
        /// deleted, since the tab reaches the same stop. With tabSize 4, six spaces then x become a
        /// tab, two spaces and x, and two spaces, a tab and x become a tab and x.
        /// </summary>
        private static void TabifyRange(ITextSnapshot snapshot, ITextChange textChange, int tabSize)
        {
            ITextBufferReader reader = snapshot.GetReader(0).BufferReader;
            TextRange textRange = snapshot.TextRange;
            reader.Offset = textRange.StartOffset;
            bool pastLeadingWhitespace = false;
            int spaceCount = 0;
            int columnInTab = 0;
            while (reader.Offset < textRange.EndOffset)
            {
                char c = reader.Read();
                if (c != '\n')
                {
                    if (c == ' ' && !pastLeadingWhitespace)
                    {
                        spaceCount++;
                    }
                    else
                    {
                        if (spaceCount > 0)
                        {
                            if (c == '\t')
                            {
                                // Read has already moved past the tab, so the spaces start one
                                // position further back than spaceCount.
                                textChange.DeleteText(reader.Offset - spaceCount - 1, spaceCount);
                            }
                            spaceCount = 0;
                        }
                        if (c == '\t')
                        {
                            // A tab jumps straight to the next stop: the increment below brings
                            // columnInTab to tabSize, which resets it.
                            columnInTab = tabSize - 1;
                        }
                        else
                        {
                            pastLeadingWhitespace = true;
                        }
                    }
                    // continue skips the reset at the bottom, so the column keeps counting until
                    // it reaches a stop.
                    if (++columnInTab != tabSize)
                    {
                        continue;
                    }
                    if (spaceCount > 0)
                    {
                        if (spaceCount == columnInTab)
                        {
                            textChange.ReplaceText(reader.Offset - spaceCount, spaceCount, "\t");
                        }
                    }
                    // Clearing the count at each stop keeps spaceCount equal to the spaces within
                    // the current stop only.
                    spaceCount = 0;
                }
                else
                {
                    pastLeadingWhitespace = false;
                    spaceCount = 0;
                }
                columnInTab = 0;
            }
        }

        internal static bool ApplyLeadingSpacesToTabs(ITextSnapshot textSnapshot, ITextChangeOptions options, int tabSize)
        {
            // TabifyRange queues its operations in increasing offset order, each offset read from
            // the unchanged snapshot, which matches the sequential offset-delta mode set here.
            options.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
            ITextChange textChange = textSnapshot.CreateTextChange(TextChangeTypes.ConvertSpacesToTabs, options);
            ConvertLeadingSpacesToTabsWholeDocumentAction.TabifyRange(textSnapshot, textChange, tabSize);
            return textChange.Apply();
        }

        public override bool CanExecute(IEditorView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            return !view.SyntaxEditor.Document.IsReadOnly;
        }

        public override void Execute(IEditorView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            try
            {
                view.SyntaxEditor.SuspendEditorViewSelectionEvents();
                TextPositionRange visualRange = TextUtilities.ToVisualRange(view.Selection.PositionRange, view.CurrentSnapshot, view.SyntaxEditor.Document.TabSize);
                if (ConvertLeadingSpacesToTabsWholeDocumentAction.ApplyLeadingSpacesToTabs(view.CurrentSnapshot, new EditorViewTextChangeOptions(view)
                {
                    CheckReadOnly = true
                }, view.SyntaxEditor.Document.TabSize))
                {
                    // Runs only when Apply reports that the change was made. The saved visual
                    // range is mapped against the new snapshot.
                    TextPositionRange positionRange = TextUtilities.ToCharacterRange(visualRange, view.CurrentSnapshot, view.SyntaxEditor.Document.TabSize);
                    view.Selection.SelectRange(positionRange);
                    view.SyntaxEditor.Document.UndoHistory.ApplySelectionPositionRange(view.Selection.PositionRange);
                }
            }
            finally
            {
                view.SyntaxEditor.ResumeEditorViewSelectionEvents();
            }
        }
    }
}
