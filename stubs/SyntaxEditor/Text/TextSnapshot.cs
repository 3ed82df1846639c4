// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using ActiproSoftware.Text.Searching;

namespace ActiproSoftware.Text.Implementation;

/// <summary>An immutable text with its line index.</summary>
internal sealed class TextSnapshot : ITextSnapshot
{
    private readonly int[] lineStarts;
    private readonly LineCollection lines;

    internal TextSnapshot(CodeDocument document, TextVersion version, string text, int[] lineStarts)
    {
        Owner = document;
        TextVersion = version;
        Text = text;
        this.lineStarts = lineStarts ?? ComputeLineStarts(text);
        lines = new LineCollection(this, this.lineStarts);
    }

    internal CodeDocument Owner { get; }
    internal TextVersion TextVersion { get; }
    public ITextDocument Document => Owner;
    public ITextVersion Version => TextVersion;
    public string Text { get; }
    public int Length => Text.Length;
    public bool HasContent => Text.Length > 0;
    public IReadOnlyList<ITextSnapshotLine> Lines => lines;
    public TextRange TextRange => new TextRange(0, Text.Length);
    public TextSnapshotRange SnapshotRange => new TextSnapshotRange(this, 0, Text.Length);

    public ITextSnapshotReader GetReader(int offset) => new TextSnapshotReader(this, offset);
    public ITextSnapshotReader GetReader(TextPosition position) => GetReader(PositionToOffset(position));

    /// <summary>Clamps: a line past the end gives Length, a character past the line end gives the line end.</summary>
    public int PositionToOffset(TextPosition position)
    {
        if (position.Line < 0)
            return 0;
        if (position.Line >= lineStarts.Length)
            return Text.Length;
        int start = lineStarts[position.Line];
        return start + Math.Max(0, Math.Min(position.Character, LineEnd(position.Line) - start));
    }

    public TextPosition OffsetToPosition(int offset)
    {
        offset = Clamp(offset);
        int line = LineIndexOf(offset);
        return new TextPosition(line, offset - lineStarts[line]);
    }

    public string GetSubstring(int offset, int length)
    {
        offset = Clamp(offset);
        return Text.Substring(offset, Math.Max(0, Math.Min(length, Text.Length - offset)));
    }

    public string GetSubstring(TextRange textRange) => GetSubstring(textRange.First, textRange.Last - textRange.First);

    public TextRange PositionRangeToTextRange(TextPositionRange positionRange) =>
        new TextRange(PositionToOffset(positionRange.StartPosition), PositionToOffset(positionRange.EndPosition));

    public TextPositionRange TextRangeToPositionRange(TextRange textRange) =>
        new TextPositionRange(OffsetToPosition(textRange.StartOffset), OffsetToPosition(textRange.EndOffset));

    public ITextChange CreateTextChange(ITextChangeType type) => CreateTextChange(type, null);
    public ITextChange CreateTextChange(ITextChangeType type, ITextChangeOptions options) => new TextChange(this, type, options);

    public ISearchResultSet FindNext(EditorSearchOptions options, int startOffset, bool canWrap, TextRange searchRange) =>
        TextSearcher.FindNext(this, options, startOffset, canWrap, searchRange);

    public ISearchResultSet FindAll(EditorSearchOptions options, TextRange searchRange) =>
        TextSearcher.FindAll(this, options, searchRange);

    public override string ToString() => Text;

    internal int Clamp(int offset) => Math.Max(0, Math.Min(offset, Text.Length));

    internal int LineIndexOf(int offset)
    {
        int i = Array.BinarySearch(lineStarts, Clamp(offset));
        return i >= 0 ? i : ~i - 1;
    }

    /// <summary>The end of a line, excluding its terminator.</summary>
    internal int LineEnd(int index) => index + 1 < lineStarts.Length ? lineStarts[index + 1] - 1 : Text.Length;

    internal static int[] ComputeLineStarts(string text)
    {
        var starts = new List<int> { 0 };
        for (int i = text.IndexOf('\n'); i >= 0; i = text.IndexOf('\n', i + 1))
            starts.Add(i + 1);
        return starts.ToArray();
    }

    /// <summary>"\r\n" and "\r" become "\n".</summary>
    internal static string Normalize(string text) =>
        string.IsNullOrEmpty(text) ? string.Empty : text.IndexOf('\r') < 0 ? text : text.Replace("\r\n", "\n").Replace('\r', '\n');

    private sealed class LineCollection : IReadOnlyList<ITextSnapshotLine>, ICollection
    {
        private readonly TextSnapshot snapshot;
        private readonly int[] starts;
        private ITextSnapshotLine[] cache;

        public LineCollection(TextSnapshot snapshot, int[] starts)
        {
            this.snapshot = snapshot;
            this.starts = starts;
        }

        public int Count => starts.Length;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;

        public ITextSnapshotLine this[int index]
        {
            get
            {
                if (index < 0 || index >= starts.Length)
                    throw new ArgumentOutOfRangeException(nameof(index), index, "No such line.");
                cache ??= new ITextSnapshotLine[starts.Length];
                return cache[index] ??= new TextSnapshotLine(snapshot, index, starts[index], snapshot.LineEnd(index),
                    index + 1 < starts.Length ? starts[index + 1] : snapshot.Length);
            }
        }

        public IEnumerator<ITextSnapshotLine> GetEnumerator()
        {
            for (int i = 0; i < starts.Length; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        void ICollection.CopyTo(Array array, int index)
        {
            for (int i = 0; i < starts.Length; i++)
                array.SetValue(this[i], index + i);
        }
    }
}

/// <summary>A line of a snapshot.</summary>
internal sealed class TextSnapshotLine : ITextSnapshotLine
{
    private readonly TextSnapshot snapshot;
    private int firstNonWhitespace = -1;

    internal TextSnapshotLine(TextSnapshot snapshot, int index, int start, int end, int endIncludingTerminator)
    {
        this.snapshot = snapshot;
        Index = index;
        StartOffset = start;
        EndOffset = end;
        EndOffsetIncludingLineTerminator = endIncludingTerminator;
    }

    public int Index { get; }
    public int StartOffset { get; }
    public int EndOffset { get; }
    public int EndOffsetIncludingLineTerminator { get; }
    public int Length => EndOffset - StartOffset;
    public string Text => snapshot.Text.Substring(StartOffset, Length);
    public ITextSnapshot Snapshot => snapshot;
    public TextRange TextRange => new TextRange(StartOffset, EndOffset);
    public TextSnapshotRange SnapshotRange => new TextSnapshotRange(snapshot, StartOffset, EndOffset);
    public bool IsLineStart(int offset) => offset == StartOffset;
    public bool IsLineEnd(int offset) => offset == EndOffset;

    public int FirstNonWhitespaceCharacterOffset
    {
        get
        {
            if (firstNonWhitespace < 0)
            {
                int i = StartOffset;
                while (i < EndOffset && char.IsWhiteSpace(snapshot.Text[i]))
                    i++;
                firstNonWhitespace = i;
            }
            return firstNonWhitespace;
        }
    }

    public override string ToString() => Text;
}
