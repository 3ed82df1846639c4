// Stand-in for the editor framework, written from the project's calls.
using System;
using ActiproSoftware.Text.Implementation;

namespace ActiproSoftware.Text;

/// <summary>A range of offsets within a particular snapshot (offsets are clamped to the snapshot).</summary>
public struct TextSnapshotRange : IEquatable<TextSnapshotRange>
{
    /// <summary>The sentinel for a range whose text no longer exists (it has no snapshot).</summary>
    public static readonly TextSnapshotRange Deleted = default;

    private readonly int start, end;

    public TextSnapshotRange(ITextSnapshot snapshot, int startOffset, int endOffset)
    {
        Snapshot = snapshot;
        int length = snapshot?.Length ?? 0;
        start = snapshot == null ? 0 : Math.Max(0, Math.Min(startOffset, length));
        end = snapshot == null ? 0 : Math.Max(0, Math.Min(endOffset, length));
    }

    /// <summary>A deleted text range gives <see cref="Deleted"/>.</summary>
    public TextSnapshotRange(ITextSnapshot snapshot, TextRange textRange)
        : this(textRange.IsDeleted ? null : snapshot, textRange.StartOffset, textRange.EndOffset) { }

    public ITextSnapshot Snapshot { get; }
    public int StartOffset => start;
    public int EndOffset => end;
    public int Length => Math.Abs(end - start);
    public bool IsDeleted => Snapshot == null;
    public bool IsZeroLength => start == end;
    public TextRange TextRange => IsDeleted ? TextRange.Deleted : new TextRange(start, end);
    public TextPosition StartPosition => IsDeleted ? default : Snapshot.OffsetToPosition(start);
    public TextPosition EndPosition => IsDeleted ? default : Snapshot.OffsetToPosition(end);
    public ITextSnapshotLine StartLine => IsDeleted ? null : Snapshot.Lines[StartPosition.Line];
    public ITextSnapshotLine EndLine => IsDeleted ? null : Snapshot.Lines[EndPosition.Line];
    public string Text => IsDeleted ? string.Empty : Snapshot.GetSubstring(TextRange);

    /// <summary>Whether the other range (moved to this snapshot) lies within this one, edges included.</summary>
    public bool Contains(TextSnapshotRange range)
    {
        TextRange a = TextRange, b = Align(range);
        return !IsDeleted && !range.IsDeleted && a.First <= b.First && b.Last <= a.Last;
    }

    /// <summary>Whether the ranges share at least one character.</summary>
    public bool OverlapsWith(TextSnapshotRange range) =>
        !IsDeleted && !range.IsDeleted && TextRange.OverlapsWith(Align(range));

    /// <summary>Whether the ranges share a character or touch.</summary>
    public bool IntersectsWith(TextSnapshotRange range) =>
        !IsDeleted && !range.IsDeleted && TextRange.IntersectsWith(Align(range));

    private TextRange Align(TextSnapshotRange range) =>
        range.Snapshot == Snapshot ? range.TextRange : range.TranslateTo(Snapshot, TextRangeTrackingModes.Default).TextRange;

    /// <summary>Maps the range onto another snapshot of the same document (forwards or backwards).</summary>
    public TextSnapshotRange TranslateTo(ITextSnapshot snapshot, TextRangeTrackingModes trackingModes)
    {
        if (IsDeleted || snapshot == null)
            return Deleted;
        return snapshot == Snapshot ? this : TextVersion.Translate(Snapshot, TextRange, snapshot, trackingModes);
    }

    /// <summary>A range that follows the text through later and earlier versions.</summary>
    public ITextVersionRange ToVersionRange(TextRangeTrackingModes trackingModes) =>
        IsDeleted ? null : Snapshot.Version.CreateRange(TextRange, trackingModes);

    public bool Equals(TextSnapshotRange other) => Snapshot == other.Snapshot && start == other.start && end == other.end;
    public override bool Equals(object obj) => obj is TextSnapshotRange r && Equals(r);
    public override int GetHashCode() => HashCode.Combine(Snapshot, start, end);
    public override string ToString() => IsDeleted ? "Deleted" : TextRange.ToString();

    public static bool operator ==(TextSnapshotRange a, TextSnapshotRange b) => a.Equals(b);
    public static bool operator !=(TextSnapshotRange a, TextSnapshotRange b) => !a.Equals(b);
    public static explicit operator TextRange(TextSnapshotRange range) => range.TextRange;
}
