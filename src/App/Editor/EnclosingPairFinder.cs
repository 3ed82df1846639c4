/*
 * Finds the text range covered by a matching pair of parentheses, square braces or curly braces
 * near a caret position. TryGetEnclosingRange first tries a bracket at or beside the caret through
 * FindEncloser. If none matches, it reads forward with EncloserScanner from the caret for an
 * unbalanced bracket that is valid for balancing, and matches that one instead. When the selection
 * already spans exactly one whole pair, the search starts at the selection's first offset. The
 * returned range starts at the first bracket and ends just past the second, so it includes both.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    class EnclosingPairFinder
    {
        /// <summary>
        /// These are the offsets tried relative to the caret, in order: the character at the caret,
        /// the one after it, then the one before it.
        /// </summary>
        static int[] NearOffsets = new int[] { 0, 1, -1 };
        /// <summary>
        /// Only the character at the caret and the one before it are tried.
        /// </summary>
        static int[] BackwardOffsets = new int[] { 0, -1 };
        static EncloserKind BraceKinds = EncloserKind.Paranthesis | EncloserKind.SquareBrace | EncloserKind.CurlyBrace;

        public static bool TryGetEnclosingRange(ITextSnapshot snapshot, TextPosition position, IEditorViewSelection selection, ref TextPositionRange range)
        {
            int offset = snapshot.PositionToOffset(position);
            Encloser encloser = null;
            if (!IsWholeEnclosedSelection(selection))
            {
                encloser = FindEncloser(snapshot, offset, false);
            }
            else
            {
                offset = selection.FirstOffset;
                // A whole-pair selection starting at offset 0 yields no range.
                if (offset <= 0)
                {
                    return false;
                }
            }
            if (encloser == null)
            {
                ITextSnapshotReader reader = snapshot.GetReader(offset);
                Encloser unbalanced;
                do
                {
                    unbalanced = EncloserScanner.FindUnbalancedEncloser(reader, BraceKinds);
                    if (unbalanced == null)
                    {
                        break;
                    }
                }
                while (unbalanced.State == EncloserState.Balanced || !unbalanced.IsValidForBalancing(snapshot));
                if (unbalanced != null)
                {
                    encloser = EncloserScanner.MatchEncloser(unbalanced, snapshot, BraceKinds);
                }
            }
            if (encloser != null)
            {
                TextPosition firstPosition = encloser.GetPosition();
                TextPosition lastPosition = encloser.Pair.GetPosition();
                // The encloser found may be the later bracket, so the two positions are put in
                // order first.
                if (firstPosition > lastPosition)
                {
                    TextPosition swap = firstPosition;
                    firstPosition = lastPosition;
                    lastPosition = swap;
                }
                // Moving one past the last bracket makes the range include it: a pair at offsets 4
                // and 9 gives a range covering offsets 4 through 9, ending at 10.
                lastPosition = NextPosition(snapshot, lastPosition);
                range = new TextPositionRange(firstPosition, lastPosition);
                return true;
            }
            return false;
        }

        static TextPosition NextPosition(ITextSnapshot snapshot, TextPosition position)
        {
            int offset = snapshot.PositionToOffset(position);
            position = snapshot.OffsetToPosition(offset + 1);
            return position;
        }

        static bool IsWholeEnclosedSelection(IEditorViewSelection selection)
        {
            // Empty selections and block selections never count as a whole enclosed pair.
            if (selection.IsZeroLength || selection.Mode == SelectionModes.Block)
            {
                return false;
            }
            ITextSnapshot snapshot = selection.SnapshotRange.Snapshot;
            Encloser start = new Encloser(snapshot.GetReader(selection.FirstOffset));
            if (!start.IsValidForBalancing(snapshot))
            {
                return false;
            }
            Encloser encloser = EncloserScanner.MatchEncloser(start, snapshot, BraceKinds);
            if (encloser == null)
            {
                return false;
            }
            // This is true only when the bracket matched to the selection's first character is its
            // final character: a selection from 10 to 15 needs the match at 14.
            return encloser.GetOffset(selection.SnapshotRange.Snapshot) == selection.LastOffset - 1;
        }

        /// <summary>
        /// Returns the Pair of the first candidate whose bracket is valid and matches, trying
        /// candidates in the order of the offset array. Candidates outside the snapshot are
        /// skipped, so at offset 0 the offset -1 is never read.
        /// </summary>
        public static Encloser FindEncloser(ITextSnapshot snapshot, int offset, bool backwardOnly = false)
        {
            ITextSnapshotReader reader = snapshot.GetReader(offset);
            foreach (int delta in (backwardOnly ? BackwardOffsets : NearOffsets))
            {
                var candidateOffset = offset + delta;
                if (IsInRange(snapshot, candidateOffset))
                {
                    reader.Offset = candidateOffset;
                    var encloser = new Encloser(reader);
                    if (encloser.IsValidForBalancing(snapshot))
                    {
                        var match = EncloserScanner.MatchEncloser(encloser, snapshot, BraceKinds);
                        if (match != null)
                        {
                            return match.Pair;
                        }
                    }
                }
            }
            return null;
        }

        static bool IsInRange(ITextSnapshot snapshot, int offset)
        {
            return offset >= 0 && offset < snapshot.Length;
        }
    }
}
