/*
 * Keeps a list of marked line numbers, stored in the document's properties under the
 * ColumnLineMarkDataExtrasProvider type key, and refreshes the dimmed-text tagger after each
 * change made through MarkLines, UnmarkLines or ClearMarks. The notifier's shifted and deleted
 * events keep the marks aligned with edits. Edits whose custom data is TextChangeCustomOptions
 * with preserveLineMarks set are skipped, so their marks stay where they are. Dispose must be
 * called to unhook the handlers.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using System.Linq;
using System;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    class LineBreakPlan : IDisposable
    {
        IEditorDocument document;
		EditorDocumentLinesChangedNotifier linesChangedNotifier;

        /// <summary>
        /// Holds one entry per marked line, and MarkLines uses IsMarked to avoid adding duplicates.
        /// </summary>
        LineOffsetList columnLineMarkData = new LineOffsetList();

        public LineOffsetList LineMarks
        {
            get
            {
                return columnLineMarkData;
            }
        }
        DimmedTextTagger dimmedTextTagger
        {
            get
            {
                return document.GetTagger<DimmedTextTagger, IClassificationTag>(true);
            }
        }

		public LineBreakPlan(IEditorDocument _document, EditorDocumentLinesChangedNotifier _linesChangedNotifier)
		{
			document = _document;
            document.Properties[typeof(ColumnLineMarkDataExtrasProvider)] = columnLineMarkData;
            linesChangedNotifier = _linesChangedNotifier;

            RegisterLinesChangedNotifierCallbacks();
		}

        /// <summary>
        /// Covers line through line + numLines - 1, so MarkLines(10, 3) adds 10, 11 and 12 and
        /// skips any already present. A zero or negative count adds nothing but still refreshes the
        /// tagger.
        /// </summary>
        public void MarkLines(int line, int numLines)
        {
            for (int currentLine = line;
                 currentLine < line + numLines;
                 ++currentLine)
            {
                if (!IsMarked(currentLine))
                    columnLineMarkData.Add(currentLine);
            }

            ForceRegenOfClassifications();
        }

        public void UnmarkLines(int line, int numLines)
        {
            // The end is computed as line + numLines - 1, the same span that MarkLines(line,
            // numLines) covers.
            columnLineMarkData.RemoveLineRange(line, line +  numLines - 1);
            ForceRegenOfClassifications();
        }

        public void ClearMarks()
        {
            columnLineMarkData.Clear();
            ForceRegenOfClassifications();
        }

        public bool IsMarked(int line)
        {
            return columnLineMarkData.Contains(line);
        }

        public bool HasMarks()
        {
            return columnLineMarkData.Count > 0;
        }

        public void Dispose()
        {
            UnregisterLinesChangedNotifierCallbacks();
        }

        /// <summary>
        /// Only the public mark methods call this, so marks moved or removed by the event handlers
        /// do not trigger a refresh here.
        /// </summary>
        void ForceRegenOfClassifications()
        {
            dimmedTextTagger.RefreshTags();
        }

        bool IsCustomTextChangeFromFormatter(TextSnapshotChangedEventArgs args)
        {
            bool preserveLineMarks = false;
            // Missing custom data, or data of another type, yields false, so ordinary edits do
            // update the marks.
            TextChangeCustomOptions customOptions = args.TextChange.CustomData as TextChangeCustomOptions;
            if ( customOptions != null )
                preserveLineMarks = customOptions.preserveLineMarks;
            return preserveLineMarks;
        }
		
		void linesChangedNotifier_linesDeletedEvent(LinesDeletedEventArgs eventArgs)
		{
            int endLine = eventArgs.EndLine;
            // On a fully merged deletion the end line keeps its mark unless both neighbours are
            // marked. For example, deleting 5 to 7 with 4 unmarked removes 5 to 6, while with 4
            // and 7 both marked it removes 5 to 7.
            if (eventArgs.StartAndEndLineAreFullyMerged)
            {
                if (!(columnLineMarkData.Contains(eventArgs.StartLine - 1) &&
                      columnLineMarkData.Contains(eventArgs.EndLine)))
                    endLine = eventArgs.EndLine - 1;
            }

            // Checked after endLine is worked out, and it returns before any removal, so formatter
            // edits leave every mark untouched.
            if (IsCustomTextChangeFromFormatter(eventArgs.TextSnapshotChangedEventArgs))
                return;

            columnLineMarkData.RemoveLineRange(eventArgs.StartLine,
                                               endLine);
		}
		
			
		void linesChangedNotifier_linesShiftedEvent(LinesShiftedEventArgs eventArgs)
		{
			// Uses the same formatter check as the delete handler, so a preserving edit neither
			// removes nor shifts any mark.
			if (!IsCustomTextChangeFromFormatter(eventArgs.TextSnapshotChangedEventArgs))
                columnLineMarkData.ShiftFrom(eventArgs.StartLine, eventArgs.Delta);
		}

        void RegisterLinesChangedNotifierCallbacks()
        {
            linesChangedNotifier.linesShiftedEvent += new EditorDocumentLinesChangedNotifier.LinesShiftedEventHandler(linesChangedNotifier_linesShiftedEvent);            
            linesChangedNotifier.linesDeletedEvent += new EditorDocumentLinesChangedNotifier.LinesDeletedEventHandler(linesChangedNotifier_linesDeletedEvent);
        }

		void UnregisterLinesChangedNotifierCallbacks()
		{
			// Must run before the plan is dropped, otherwise the notifier keeps calling into it.
			linesChangedNotifier.linesShiftedEvent -= new EditorDocumentLinesChangedNotifier.LinesShiftedEventHandler(linesChangedNotifier_linesShiftedEvent);
			linesChangedNotifier.linesDeletedEvent -= new EditorDocumentLinesChangedNotifier.LinesDeletedEventHandler(linesChangedNotifier_linesDeletedEvent);
		}


    }


}
