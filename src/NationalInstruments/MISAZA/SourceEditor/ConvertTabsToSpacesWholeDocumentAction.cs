/*
 * Converts every tab in the document to spaces as one text change, padding each run of tabs to the
 * next tab stops. Execute saves the selection as a visual range and ApplyTabConversion builds the
 * change, which ConvertTabsToSpaces fills in one pass. The selection is then restored by visual
 * position, so it covers the same columns. Selection events stay suspended throughout.
 */
using System;

using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

using ActiproSoftware.Text;

using App.Editor;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public class ConvertTabsToSpacesWholeDocumentAction : EditActionBase
    {
        private static void ConvertTabsToSpaces(ITextSnapshot snapshot, ITextChange textChange, int tabSize)
        {
            ITextBufferReader bufferReader = snapshot.GetReader(0).BufferReader;
            TextRange textRange = snapshot.TextRange;
            bufferReader.Offset = textRange.StartOffset;

            // Column within the current line, counted one per character since the last newline; it
            // sets how far away the next tab stop is.
            int relativePosition = 0;

            while (bufferReader.Offset < textRange.EndOffset)
            {
                switch (bufferReader.Read())
                {
                    case '\t':
                        int spanStartOffset = bufferReader.Offset - 1;
                        // The first tab pads to the next stop: with tabSize 4 and relativePosition
                        // 6 it becomes 4 - 6 % 4 = 2 spaces.
                        int spanLength = tabSize - relativePosition % tabSize;

                        // Each adjacent tab adds a full tabSize, so a run becomes one replacement:
                        // two tabs at column 6 give 2 + 4 = 6 spaces.
                        while (bufferReader.Offset < textRange.EndOffset && bufferReader.Peek() == '\t')
                        {
                            bufferReader.Read();
                            spanLength += tabSize;
                        }

                        relativePosition += spanLength;
                        textChange.ReplaceText(spanStartOffset, bufferReader.Offset - spanStartOffset, new String(' ', spanLength));
                        continue;

                    case '\n':
                        relativePosition = 0;
                        continue;

                    default:
                        relativePosition++;
                        continue;
                }
            }
        }
		
		internal static bool ApplyTabConversion(ITextSnapshot snapshot, ITextChangeOptions textChangeOptions, int tabSize)
		{
			// ConvertTabsToSpaces supplies its replacements in ascending order, using offsets from
			// the unmodified snapshot.
			textChangeOptions.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
			ITextChange textChange = snapshot.CreateTextChange(TextChangeTypes.ConvertTabsToSpaces, textChangeOptions);
			ConvertTabsToSpaces(snapshot, textChange, tabSize);
			return textChange.Apply();
		}

        /// <summary>
        /// Returns a value indicating whether the <see cref="EditActionBase"/> can execute on the specified view at this time.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> to check.</param>
        /// <returns>
        /// <see langword="true"/> if the <see cref="EditActionBase"/> can execute at this time; otherwise, <see langword="false"/>.
        /// </returns>
        public override bool CanExecute(IEditorView view)
        {
            if (view == null)
                throw new ArgumentNullException("view");

            return !view.SyntaxEditor.Document.IsReadOnly;
        }

		/// <summary>
        /// Executes the <see cref="EditActionBase"/> on the specified view.
        /// </summary>
        /// <param name="view">The <see cref="IEditorView"/> on which to execute the action.</param>
        public override void Execute(IEditorView view)
        {
            if (view == null)
                throw new ArgumentNullException("view");

			try
			{
				view.SyntaxEditor.SuspendEditorViewSelectionEvents();
                // Captured before the edit, because turning tabs into spaces shifts character
                // offsets but keeps visual columns.
                TextPositionRange visualRange = TextUtilities.ToVisualRange(view.Selection.PositionRange, view.CurrentSnapshot, view.SyntaxEditor.Document.TabSize);

                // The selection and the undo record are updated only when the change was applied.
                if (ApplyTabConversion(view.CurrentSnapshot, new EditorViewTextChangeOptions(view) { CheckReadOnly = true }, view.SyntaxEditor.Document.TabSize))
                {
                    view.Selection.SelectRange(visualRange);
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
