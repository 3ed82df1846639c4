// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives
{
    /// <summary>
    /// Selection of an <see cref="EditorView"/>: an anchor (start) and a caret (end) position, kept as
    /// given; offsets are computed from the view's current snapshot.
    /// </summary>
    internal sealed class EditorViewSelection : IEditorViewSelection
    {
        private readonly EditorView view;
        private TextPosition start, end;
        private int suspendCount;
        private bool changedWhileSuspended;

        public EditorViewSelection(EditorView view) { this.view = view; }

        public SelectionModes Mode { get; private set; }
        public bool IsZeroLength => FirstOffset == LastOffset;
        public TextSnapshotRange SnapshotRange => new TextSnapshotRange(view.CurrentSnapshot, FirstOffset, LastOffset);
        public int FirstOffset => Math.Min(StartOffset, EndOffset);
        public int LastOffset => Math.Max(StartOffset, EndOffset);
        public TextPosition FirstPosition => start <= end ? start : end;
        public TextPosition LastPosition => start <= end ? end : start;
        public TextPosition EndPosition => end;
        public TextPositionRange PositionRange => new TextPositionRange(start, end);
        public TextRange TextRange => new TextRange(StartOffset, EndOffset);

        /// <summary>Setting the start places a zero-length selection there.</summary>
        public TextPosition StartPosition
        {
            get => start;
            set => Set(value, value, SelectionModes.ContinuousStream);
        }

        public int StartOffset
        {
            get => view.CurrentSnapshot.PositionToOffset(start);
            set => StartPosition = view.CurrentSnapshot.OffsetToPosition(Clamp(value));
        }

        private int EndOffset => view.CurrentSnapshot.PositionToOffset(end);

        /// <summary>One range for a stream selection; one per line, between the two columns, for a block.</summary>
        public IList<TextRange> GetTextRanges()
        {
            if (Mode != SelectionModes.Block) return new[] { new TextRange(FirstOffset, LastOffset) };
            ITextSnapshot snapshot = view.CurrentSnapshot;
            int left = Math.Min(start.Character, end.Character), right = Math.Max(start.Character, end.Character);
            var ranges = new List<TextRange>();
            for (int line = FirstPosition.Line; line <= LastPosition.Line && line < snapshot.Lines.Count; line++)
            {
                ITextSnapshotLine l = snapshot.Lines[line];
                ranges.Add(new TextRange(l.StartOffset + Math.Min(left, l.Length), l.StartOffset + Math.Min(right, l.Length)));
            }
            return ranges;
        }

        public void SelectRange(TextPositionRange positionRange) => SelectRange(positionRange, SelectionModes.ContinuousStream);

        public void SelectRange(TextPositionRange positionRange, SelectionModes mode) =>
            Set(positionRange.StartPosition, positionRange.EndPosition, mode);

        public void SelectRange(TextRange textRange)
        {
            ITextSnapshot snapshot = view.CurrentSnapshot;
            Set(snapshot.OffsetToPosition(Clamp(textRange.StartOffset)), snapshot.OffsetToPosition(Clamp(textRange.EndOffset)), SelectionModes.ContinuousStream);
        }

        public void SelectToLineEnd()
        {
            ITextSnapshot snapshot = view.CurrentSnapshot;
            int line = snapshot.OffsetToPosition(EndOffset).Line;
            Set(start, new TextPosition(line, snapshot.Lines[line].Length), Mode);
        }

        public IEditorViewSelectionState CaptureState(TextRangeTrackingModes trackingModes) =>
            new SelectionState(this, SnapshotRange, StartOffset > EndOffset, trackingModes);

        public void Suspend() => suspendCount++;

        public void Resume(bool raiseEventIfChanged)
        {
            if (suspendCount > 0 && --suspendCount == 0 && changedWhileSuspended)
            {
                changedWhileSuspended = false;
                if (raiseEventIfChanged) view.SyntaxEditor.RaiseViewSelectionChanged(view);
            }
        }

        private int Clamp(int offset) => Math.Max(0, Math.Min(offset, view.CurrentSnapshot.Length));

        private void Set(TextPosition newStart, TextPosition newEnd, SelectionModes mode)
        {
            if (newStart == start && newEnd == end && mode == Mode) return;
            start = newStart;
            end = newEnd;
            Mode = mode;
            if (suspendCount > 0) changedWhileSuspended = true;
            else view.SyntaxEditor.RaiseViewSelectionChanged(view);
        }

        private sealed class SelectionState : IEditorViewSelectionState
        {
            private readonly EditorViewSelection selection;
            private readonly TextSnapshotRange range;
            private readonly bool reversed;
            private readonly TextRangeTrackingModes trackingModes;

            public SelectionState(EditorViewSelection selection, TextSnapshotRange range, bool reversed, TextRangeTrackingModes trackingModes)
            {
                this.selection = selection;
                this.range = range;
                this.reversed = reversed;
                this.trackingModes = trackingModes;
            }

            /// <summary>Selects the captured range, translated to the current snapshot.</summary>
            public void Restore()
            {
                TextSnapshotRange current = range.TranslateTo(selection.view.CurrentSnapshot, trackingModes);
                if (current.IsDeleted) return;
                selection.SelectRange(reversed ? new TextRange(current.EndOffset, current.StartOffset) : current.TextRange);
            }
        }
    }
}
