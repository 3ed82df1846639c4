using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    class EnclosingPairFinder
    {
        static int[] NearOffsets = new int[] { 0, 1, -1 };
        static int[] BackwardOffsets = new int[] { 0, -1 };
        static EncloserKind BraceKinds = EncloserKind.Paranthesis | EncloserKind.SquareBrace | EncloserKind.CurlyBrace;

        public static bool TryGetEnclosingRange(ITextSnapshot snapshot, TextPosition position, IEditorViewSelection selection, ref TextPositionRange range)
        {
            int num = snapshot.PositionToOffset(position);
            Encloser encloser = null;
            if (!IsWholeEnclosedSelection(selection))
            {
                encloser = FindEncloser(snapshot, num, false);
            }
            else
            {
                num = selection.FirstOffset;
                if (num <= 0)
                {
                    return false;
                }
            }
            if (encloser == null)
            {
                ITextSnapshotReader textSnapshotReader = snapshot.GetReader(num);
                Encloser encloser2;
                do
                {
                    encloser2 = EncloserScanner.FindUnbalancedEncloser(textSnapshotReader, BraceKinds);
                    if (encloser2 == null)
                    {
                        break;
                    }
                }
                while (encloser2.State == EncloserState.Balanced || !encloser2.IsValidForBalancing(snapshot));
                if (encloser2 != null)
                {
                    encloser = EncloserScanner.MatchEncloser(encloser2, snapshot, BraceKinds);
                }
            }
            if (encloser != null)
            {
                TextPosition firstPosition = encloser.GetPosition();
                TextPosition lastPosition = encloser.Pair.GetPosition();
                if (firstPosition > lastPosition)
                {
                    TextPosition textPosition = firstPosition;
                    firstPosition = lastPosition;
                    lastPosition = textPosition;
                }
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
            return encloser.GetOffset(selection.SnapshotRange.Snapshot) == selection.LastOffset - 1;
        }

        public static Encloser FindEncloser(ITextSnapshot snapshot, int offset, bool backwardOnly = false)
        {
            ITextSnapshotReader textSnapshotReader = snapshot.GetReader(offset);
            foreach (int num in (backwardOnly ? BackwardOffsets : NearOffsets))
            {
                var num2 = offset + num;
                if (IsInRange(snapshot, num2))
                {
                    textSnapshotReader.Offset = num2;
                    var encloser = new Encloser(textSnapshotReader);
                    if (encloser.IsValidForBalancing(snapshot))
                    {
                        var encloser2 = EncloserScanner.MatchEncloser(encloser, snapshot, BraceKinds);
                        if (encloser2 != null)
                        {
                            return encloser2.Pair;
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
