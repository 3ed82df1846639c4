/*
 * Picks block or line commenting for a selection and hands the edit to a block-delimiter commenter
 * or a LineCommenter, both created in the constructor.
 */
using ActiproSoftware.Text;

namespace App.Editor
{
    internal class LanguageCommenter : ILineCommenter
    {
        private BlockCommentDetector blockCommenter;

        private LineCommenter lineCommenter;

        private bool ContainsDelimiter(TextSnapshotRange range)
        {
            return range.Text.Contains(blockCommenter.StartDelimiter) || range.Text.Contains(blockCommenter.EndDelimiter);
        }

        /// <summary>
        /// True when the range starts at column 0 and ends at column 0 or at the end of its last
        /// line.
        /// </summary>
        private bool IsWholeLineSelection(TextSnapshotRange range)
        {
            return range.StartPosition.Character == 0 &&
                   (range.EndPosition.Character == 0 || range.EndPosition.Character == range.EndLine.Length);
        }

        public void Comment(TextSnapshotRange snapshotRange, ITextChangeOptions options)
        {
            // Block comments do not nest, so ranges already holding a delimiter get line comments,
            // as do empty and whole-line ranges.
            var useLineComments = snapshotRange.IsZeroLength || this.IsWholeLineSelection(snapshotRange) ||
                                  this.ContainsDelimiter(snapshotRange);
            if (useLineComments)
            {
                lineCommenter.Comment(snapshotRange, options);
                return;
            }

            blockCommenter.Comment(snapshotRange, options);
        }

        public void Uncomment(TextSnapshotRange snapshotRange, ITextChangeOptions options)
        {
            // Only a non-empty range that the block commenter recognizes as a block comment is
            // block-uncommented.
            if (snapshotRange.IsZeroLength || !blockCommenter.IsBlockComment(snapshotRange))
            {
                lineCommenter.Uncomment(snapshotRange, options);
                return;
            }

            blockCommenter.Uncomment(snapshotRange, options);
        }

        public LanguageCommenter()
        {
            blockCommenter = new BlockCommentDetector
            {
                StartDelimiter = "/*",
                EndDelimiter = "*/"
            };
            lineCommenter = new LineCommenter();
        }
    }
}
