/*
 * Keeps a captured selection for each of two editor views so it can be put back later.
 * SaveSelection fills a per-view slot, RestoreSelection replays it and empties the slot, and
 * ClearSelection drops it unused. RestoreSelection needs a prior SaveSelection for the same view.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Parsing;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Commands;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining.UI;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

namespace App.Editor
{
    class ViewSelectionStore
    {
        // private utility function
        private int GetViewZeroBasedIndex(EditorViewPlacement whichCaret)
        {
            // Every placement except TopRight maps to slot 0, so other placements share TopLeft's
            // slot.
            switch (whichCaret)
            {
                case EditorViewPlacement.TopLeft: return 0;
                case EditorViewPlacement.TopRight: return 1;
                default: return 0;
            }
        }

        ActiproSoftware.Windows.Controls.SyntaxEditor.SyntaxEditor activeEditor;

        public ViewSelectionStore(SyntaxEditor editor)
        {
            activeEditor = editor;
        }

        /// <summary>
        /// One slot per index returned by GetViewZeroBasedIndex; null means nothing is saved.
        /// </summary>
        private IEditorViewSelectionState[] trackedCaretState = new IEditorViewSelectionState[2];


		public void SaveSelection(EditorViewPlacement whichCaret)
		{
			int viewIndex = GetViewZeroBasedIndex(whichCaret);
			IEditorView view = activeEditor.GetView(whichCaret);
			trackedCaretState[viewIndex] = view.Selection.CaptureState(TextRangeTrackingModes.Default);
		}

		public void RestoreSelection(EditorViewPlacement whichCaret)
		{
			int viewIndex = GetViewZeroBasedIndex(whichCaret);
			trackedCaretState[viewIndex].Restore();
			// Emptying the slot lets each capture be restored only once.
			trackedCaretState[viewIndex] = null;
		}

		public void ClearSelection(EditorViewPlacement whichCaret)
		{
			int viewIndex = GetViewZeroBasedIndex(whichCaret);
			trackedCaretState[viewIndex] = null;
		}

    }



}
