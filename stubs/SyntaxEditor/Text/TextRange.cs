// Stand-in for the editor framework, written from the project's calls.
using System;

namespace ActiproSoftware.Text;

/// <summary>A range of offsets; the start may lie after the end. Predicates use the normalised range.</summary>
public struct TextRange : IEquatable<TextRange>
{
    /// <summary>The sentinel for a range that no longer exists.</summary>
    public static readonly TextRange Deleted = new TextRange(-1, -1);

    public TextRange(int startOffset, int endOffset)
    {
        StartOffset = startOffset;
        EndOffset = endOffset;
    }

    public int StartOffset { get; }
    public int EndOffset { get; }
    public int Length => Math.Abs(EndOffset - StartOffset);
    public bool IsZeroLength => StartOffset == EndOffset;
    public bool IsDeleted => StartOffset < 0 || EndOffset < 0;
    internal int First => Math.Min(StartOffset, EndOffset);
    internal int Last => Math.Max(StartOffset, EndOffset);

    /// <summary>Whether the offset lies in the range, both edges included.</summary>
    public bool IntersectsWith(int offset) => First <= offset && offset <= Last;

    /// <summary>Whether the ranges share a character or touch.</summary>
    public bool IntersectsWith(TextRange range) => First <= range.Last && range.First <= Last;

    /// <summary>Whether the ranges share at least one character.</summary>
    public bool OverlapsWith(TextRange range) => First < range.Last && range.First < Last;

    /// <summary>The smallest range covering both ranges.</summary>
    public static TextRange Union(TextRange a, TextRange b) =>
        new TextRange(Math.Min(a.First, b.First), Math.Max(a.Last, b.Last));

    public bool Equals(TextRange other) => StartOffset == other.StartOffset && EndOffset == other.EndOffset;
    public override bool Equals(object obj) => obj is TextRange r && Equals(r);
    public override int GetHashCode() => HashCode.Combine(StartOffset, EndOffset);
    public override string ToString() => "[" + StartOffset + "-" + EndOffset + ")";

    public static bool operator ==(TextRange a, TextRange b) => a.Equals(b);
    public static bool operator !=(TextRange a, TextRange b) => !a.Equals(b);
}

/// <summary>An offset within a particular snapshot.</summary>
public struct TextSnapshotOffset : IEquatable<TextSnapshotOffset>
{
    public TextSnapshotOffset(ITextSnapshot snapshot, int offset)
    {
        Snapshot = snapshot;
        Offset = snapshot == null ? offset : Math.Max(0, Math.Min(offset, snapshot.Length));
    }

    public ITextSnapshot Snapshot { get; }
    public int Offset { get; }
    public bool IsDeleted => Snapshot == null;

    public bool Equals(TextSnapshotOffset other) => Snapshot == other.Snapshot && Offset == other.Offset;
    public override bool Equals(object obj) => obj is TextSnapshotOffset o && Equals(o);
    public override int GetHashCode() => HashCode.Combine(Snapshot, Offset);

    public static bool operator ==(TextSnapshotOffset a, TextSnapshotOffset b) => a.Equals(b);
    public static bool operator !=(TextSnapshotOffset a, TextSnapshotOffset b) => !a.Equals(b);
}
