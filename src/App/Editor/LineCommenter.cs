/*
 * Adds or removes a line-comment prefix on each line touched by a range, as one text change per
 * call. Comment and Uncomment both first call PrepareTextChange, which creates the change and
 * works out the line span. They then queue an insert or delete per line and apply the change once
 * at the end.
 */
using System;
using ActiproSoftware.Text;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    internal class LineCommenter : ILineCommenter
    {
        private string commentPrefix;

        private string commentDelimiter;

        public LineCommenter()
        {
            commentPrefix = "";
            commentDelimiter = "";
        }

        /// <summary>
        /// Smallest tab-expanded column of the first non-whitespace character over the non-empty
        /// lines in the span, or 0 when every line is empty; for example, lines indented 8 and 4
        /// columns give 4.
        /// </summary>
        private int GetMinimumIndentColumn(ITextSnapshot snapshot, int firstLine, int lastLine)
        {
            int minColumn = int.MaxValue;
            int nonEmptyLineCount = 0;
            for (int i = firstLine; i <= lastLine; i++)
            {
                ITextSnapshotLine line = snapshot.Lines[i];
                if (line.Length != 0)
                {
                    nonEmptyLineCount++;
                    int expandedColumnOfFirstNonWhiteSpaceCharacter = line
                        .GetExpandedColumnOfFirstNonWhiteSpaceCharacter();
                    if (expandedColumnOfFirstNonWhiteSpaceCharacter < minColumn)
                        minColumn = expandedColumnOfFirstNonWhiteSpaceCharacter;
                }
            }

            return nonEmptyLineCount <= 0 ? 0 : minColumn;
        }

        private void PrepareTextChange(TextSnapshotRange range, ITextChangeOptions options, ITextChangeType changeType, out ITextChange textChange,
            out TextPosition startPosition, out TextPosition endPosition)
        {
            if (options == null)
            {
                throw new ArgumentNullException("");
            }

            options.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
            textChange = range.Snapshot.CreateTextChange(changeType, options);
            startPosition = range.StartPosition;
            endPosition = range.EndPosition;
            if (startPosition.Line < endPosition.Line && endPosition.Character == 0)
            {
                endPosition = new TextPosition(endPosition.Line - 1, 0);
            }
        }

        public void Comment(TextSnapshotRange snapshotRange, ITextChangeOptions options)
        {
            ITextChange textChange;
            TextPosition startPosition;
            TextPosition endPosition;
            PrepareTextChange(snapshotRange, options, TextChangeTypes.CommentLines, out textChange,
                out startPosition, out endPosition);
            int indentColumn = GetMinimumIndentColumn(snapshotRange.Snapshot,
                startPosition.Line,
                endPosition.Line);
            int tabSize = snapshotRange.Snapshot.Document.TabSize;

            // Every non-empty line gets the prefix at the same shared column, converted per line
            // to a character index with the document tab size, so lines indented with tabs and
            // with spaces line up; empty lines are left alone.
            for (int i = startPosition.Line; i <= endPosition.Line; i++)
            {
                ITextSnapshotLine line = snapshotRange.Snapshot.Lines[i];
                if (line.Length == 0)
                {
                    continue;
                }

                int charIndex = TextUtilities.GetCharIndexAtColumn(line.Text, indentColumn, tabSize);
                TextPosition position = new TextPosition(i, charIndex);

                textChange.InsertText(line.Snapshot.PositionToOffset(position), commentPrefix);
            }

            textChange.Apply();
        }

        public void Uncomment(TextSnapshotRange snapshotRange, ITextChangeOptions options)
        {
            ITextChange textChange;
            TextPosition startPosition;
            TextPosition endPosition;
            PrepareTextChange(snapshotRange, options, TextChangeTypes.UncommentLines, out textChange,
                out startPosition, out endPosition);
            ITextSnapshotReader reader = textChange.Snapshot.GetReader(snapshotRange.StartOffset);
            for (int i = startPosition.Line; i <= endPosition.Line; ++i)
            {
                ITextSnapshotLine line = snapshotRange.Snapshot.Lines[i];
                int firstNonWhitespaceCharacterOffset = line.FirstNonWhitespaceCharacterOffset;
                // Empty and whitespace-only lines have nothing to uncomment and are skipped.
                if (firstNonWhitespaceCharacterOffset >= line.EndOffset)
                {
                    continue;
                }

                reader.Offset = firstNonWhitespaceCharacterOffset;
                int length = 0;
                // At the first non-whitespace character, a delimiter match removes the delimiter's
                // length unless the next character is '/' or '*', in which case the prefix's
                // length is removed; otherwise a prefix match removes the prefix's length, and a
                // line matching neither is left unchanged.
                if (reader.PeekText(commentDelimiter.Length) == commentDelimiter)
                {
                    reader.Offset += commentDelimiter.Length;
                    char c = reader.PeekCharacter();
                    length = c != '/' && c != '*' ? commentDelimiter.Length : commentPrefix.Length;
                }
                else if (reader.PeekText(commentPrefix.Length) == commentPrefix)
                {
                    length = commentPrefix.Length;
                }

                if (length > 0)
                {
                    textChange.DeleteText(firstNonWhitespaceCharacterOffset, length);
                }
            }

            textChange.Apply();
        }
    }
}
