/*
 * Reports whether a range lies inside a comment that both opens with the start delimiter and
 * closes with the end delimiter.
 */
namespace App.Editor {
    using ActiproSoftware.Text;
    using ActiproSoftware.Text.Implementation;

    class BlockCommentDetector : RangeLineCommenter {
        public bool IsBlockComment(TextSnapshotRange range) {
            TextRange? commentRange = FindCommentTextRange(range);
            if (commentRange == null) return false;

            ITextSnapshotReader reader = range.Snapshot.GetReader(commentRange.Value.StartOffset);
            if (reader.PeekText(StartDelimiter.Length) != StartDelimiter) return false;
            else reader.Offset = commentRange.Value.EndOffset;

            // The reader sits at the comment's end offset, so reading backward checks the closing
            // delimiter; an unclosed comment returns false.
            if (reader.PeekTextReverse(EndDelimiter.Length) != EndDelimiter) return false;

            return true;
        }
    }
}
