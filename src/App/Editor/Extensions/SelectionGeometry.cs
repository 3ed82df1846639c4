/*
 * Turns a text range in an editor view into a polygon outlining its selection. GetSelectionOutline
 * trims the range ends and gets one rectangle per line with selected text from
 * CollectSelectionRects, plus zero-width connectors across skipped lines. It then walks the right
 * edges downward and the left edges back upward. Character coordinates that are not finite are
 * pinned just above or below the viewport by a CaretDirection state passed by reference through
 * ClampCoordinate. BoundingRect gives the box around such a point list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;

namespace App.Editor.Extensions
{
    internal static class SelectionGeometry
    {
        /// <summary>
        /// North maps to Center, which NextDirection answers with North, so once the state reaches
        /// North it stays there.
        /// </summary>
        private static TextFlow GetTextFlow(this CaretDirection direction)
        {
            switch (direction)
            {
                case CaretDirection.West:
                    return TextFlow.North;
                default:
                    return TextFlow.Center;
                case CaretDirection.Center:
                    return TextFlow.West;
                case CaretDirection.East:
                    return TextFlow.South;
                case CaretDirection.South:
                    return TextFlow.East;
                case CaretDirection.North:
                    return TextFlow.Center;
            }
        }

        /// <summary>
        /// An empty sequence gives default(Rect); otherwise the box spans the extreme X and Y
        /// values, e.g. (1,5) and (4,2) give Rect(1,2,3,3).
        /// </summary>
        public static Rect BoundingRect(this IEnumerable<Point> points)
        {
            if (!points.Any()) return default(Rect);
            var maxX = double.MinValue;
            double maxY = double.MinValue;
            double minX = double.MaxValue;
            double minY = double.MaxValue;
            foreach (var point in points)
            {
                maxX = point.X > maxX ? point.X : maxX;
                minX = (point.X < minX) ? point.X : minX;
                maxY = (point.Y > maxY) ? point.Y : maxY;
                minY = (point.Y < minY) ? point.Y : minY;
            }

            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        public static IEnumerable<Point> GetSelectionOutline(this IEditorView view, TextSnapshotRange range, bool wholeLines)
        {
            // A multi-line range ending at the start of a line is shortened by one, so that line,
            // which holds no selected text, gets no rectangle; the next step moves a start sitting
            // at a line end forward the same way.
            if (range.EndLine.IsLineStart(range.EndOffset) && range.StartLine.Index != range.EndLine.Index)
                range = new TextSnapshotRange(range.Snapshot, range.StartOffset, range.EndOffset - 1);
            if (range.StartLine.IsLineEnd(range.StartOffset) && range.StartLine.Index != range.EndLine.Index)
                range = new TextSnapshotRange(range.Snapshot, range.StartOffset + 1, range.EndOffset);
            var rects = new List<Rect>();
            // With a length mismatch no outline is returned; with equal length but another
            // snapshot object no rectangles are collected, so the fallback below is used.
            if (range.Snapshot.Length != view.CurrentSnapshot.Length) return new List<Point>();
            if (range.Snapshot == view.CurrentSnapshot)
                CollectSelectionRects(view, range, wholeLines, rects);
            // Fallback: a zero-width bar at the start character and, for a multi-line range,
            // another at the end character's left, running from the first bar's bottom to the end
            // line's bottom, so a thin shape is still outlined.
            if (!rects.Any())
            {
                var characterBounds = view.GetCharacterBounds(range.StartOffset);
                rects.Add(new Rect(characterBounds.Left, characterBounds.Top, 0.0,
                    characterBounds.Height));
                if (range.StartLine != range.EndLine)
                {
                    var endCharacterBounds = view.GetCharacterBounds(range.EndOffset);
                    rects.Add(new Rect(endCharacterBounds.Left, characterBounds.Bottom, 0.0,
                        endCharacterBounds.Bottom - characterBounds.Bottom));
                }
            }

            var outline = new List<Point>();
            // Right edges top to bottom, then left edges bottom to top, close the walk around the
            // stacked rectangles, each corner converted from text-area to view coordinates.
            foreach (var item in rects)
            {
                outline.Add(view.TransformFromTextArea(item.TopRight));
                outline.Add(view.TransformFromTextArea(item.BottomRight));
            }

            using (var enumerator = Enumerable.Reverse(rects).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var rect = enumerator.Current;
                    outline.Add(view.TransformFromTextArea(rect.BottomLeft));
                    outline.Add(view.TransformFromTextArea(rect.TopLeft));
                }
            }

            return outline;
        }

        /// <summary>
        /// Each line with a non-empty per-line selection gets a rectangle from the top-left of its
        /// first character to the bottom-right of its last (end - 1); after skipped lines a
        /// zero-width connector spans the gap from the previous rectangle's bottom.
        /// </summary>
        public static void CollectSelectionRects(IEditorView view, TextSnapshotRange range, bool wholeLines, ICollection<Rect> rects)
        {
            var previousLeft = -1.0;
            var previousRight = -1.0;
            var previousBottom = -1.0;
            var skipped = false;
            var textAreaViewportBounds = view.TextAreaViewportBounds;
            CaretDirection direction;
            // Starting past the visible text gives East, which pins non-finite coordinates below
            // the viewport; otherwise Center pins them above until the first finite coordinate
            // switches the state to North, which pins them below.
            if (range.StartOffset > EditorViewExtensions.GetVisibleTextEnd(view))
            {
                direction = CaretDirection.East;
            }
            else
            {
                direction = CaretDirection.Center;
            }

            for (var i = range.StartLine.Index; i <= range.EndLine.Index; ++i)
            {
                ITextSnapshotLine textSnapshotLine = range.Snapshot.Lines[i];
                var start = GetLineSelectionStart(range, textSnapshotLine, wholeLines);
                var end = GetLineSelectionEnd(range, textSnapshotLine, wholeLines);
                if (start == end)
                {
                    skipped = true;
                    continue;
                }

                var characterBounds = view.GetCharacterBounds(start);
                var left = characterBounds.Left;
                TextFlow flow = GetTextFlow(direction);
                var startPosition = new Point(left, ClampCoordinate(characterBounds.Top, textAreaViewportBounds, ref direction, flow));
                characterBounds = view.GetCharacterBounds(end - 1);
                var right = characterBounds.Right;
                flow = GetTextFlow(direction);
                var endPosition = new Point(right, ClampCoordinate(characterBounds.Bottom, textAreaViewportBounds, ref direction, flow));
                if (skipped)
                {
                    skipped = false;
                    // The negative initial values mean no rectangle exists yet, so a gap before
                    // the first outlined line gets no connector.
                    if (previousLeft >= 0.0 && previousRight >= 0.0)
                    {
                        // The connector x lies where the two spans overlap, or at the nearer edge:
                        // previous 10..50 with current 30..80 gives 50, with current 60..90 gives
                        // 50; previous 40..70 with current 0..20 gives 40.
                        var connectorX = left < previousRight ? right <= previousLeft ? previousLeft : Math.Min(right, previousRight) : previousRight;
                        rects.Add(new Rect(connectorX, previousBottom, 0.0, startPosition.Y - previousBottom));
                    }
                }

                rects.Add(new Rect(startPosition, endPosition));
                previousLeft = left;
                previousRight = right;
                previousBottom = endPosition.Y;
            }
        }

        /// <summary>
        /// On the range's last line the end is the range end; elsewhere it is the line end for
        /// whole lines, or is found by stepping a reader back from the line end over whitespace,
        /// dropping trailing blanks. The result is kept at or after the line start.
        /// </summary>
        private static int GetLineSelectionEnd(TextSnapshotRange range, ITextSnapshotLine line, bool wholeLines)
        {
            int end;
            if (line.TextRange.IntersectsWith(range.EndOffset))
            {
                end = range.EndOffset;
            }
            else
            {
                if (wholeLines)
                {
                    end = line.EndOffset;
                }
                else
                {
                    ITextBufferReader bufferReader = line.Snapshot.GetReader(line.EndOffset)
                        .BufferReader;
                    TextReaderExtensions.ReadReverseWhile(bufferReader,
                        (reader, character) => char.IsWhiteSpace(character) && reader.Offset >= line.StartOffset);
                    end = bufferReader.Offset;
                }
            }

            return Math.Max(end, line.StartOffset);
        }

        /// <summary>
        /// Off the first line, whole-line outlines and lines with only whitespace start at the line
        /// start; other lines start at their first non-whitespace character so indentation is not
        /// outlined.
        /// </summary>
        private static int GetLineSelectionStart(TextSnapshotRange range, ITextSnapshotLine line, bool wholeLines)
        {
            int result;
            if (line.TextRange.IntersectsWith(range.StartOffset))
            {
                result = range.StartOffset;
            }
            else if (wholeLines || line.FirstNonWhitespaceCharacterOffset == line.EndOffset)
            {
                result = line.StartOffset;
            }
            else
            {
                result = line.FirstNonWhitespaceCharacterOffset;
            }

            return result;
        }

        /// <summary>
        /// A non-finite value becomes one unit above the viewport in the Center state and one unit
        /// below it otherwise; a finite value is returned unchanged and advances any non-North
        /// state, which NextDirection sends to North.
        /// </summary>
        private static double ClampCoordinate(double value, Rect viewport, ref CaretDirection direction, TextFlow flow)
        {
            if (double.IsInfinity(value) || double.IsNaN(value) || double.IsNegativeInfinity(value) ||
                double.IsPositiveInfinity(value))
            {
                if (direction == CaretDirection.North) direction = NextDirection(direction, flow);
                switch (direction)
                {
                    case CaretDirection.Center:
                        return viewport.Top - 1.0;
                    default:
                        return viewport.Bottom + 1.0;
                }
            }

            if (direction != CaretDirection.North) direction = NextDirection(direction, flow);
            return value;
        }

        private static CaretDirection NextDirection(this CaretDirection direction, TextFlow flow)
        {
            switch (direction)
            {
                case CaretDirection.Center:
                    return CaretDirection.North;
                case CaretDirection.North:
                {
                    if (flow == TextFlow.Center)
                    {
                        return CaretDirection.North;
                    }

                    if (flow == TextFlow.North)
                    {
                        return CaretDirection.South;
                    }

                    if (flow == TextFlow.East)
                    {
                        return CaretDirection.West;
                    }

                    if (flow == TextFlow.South)
                    {
                        return CaretDirection.Center;
                    }

                    if (flow == TextFlow.West)
                    {
                        return CaretDirection.East;
                    }

                    break;
                }
                case CaretDirection.East:
                    return CaretDirection.North;
                case CaretDirection.South:
                    return CaretDirection.North;
                case CaretDirection.West:
                    return CaretDirection.North;
            }

            throw new ArgumentException("", "");
        }


        /// <summary>
        /// Center: no finite coordinate seen yet; East: range starts past the visible text; North:
        /// a finite coordinate has been seen.
        /// </summary>
        private enum CaretDirection
        {
            Center,
            North,
            East,
            South,
            West
        }

        private enum TextFlow
        {
            Center,
            North,
            East,
            South,
            West
        }
    }
}
