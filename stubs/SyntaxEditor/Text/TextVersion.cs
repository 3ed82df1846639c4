// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;

namespace ActiproSoftware.Text.Implementation;

/// <summary>An edit as seen by range tracking: at Start, Deleted characters became Inserted characters.</summary>
internal struct TrackOp
{
    public int Start, Deleted, Inserted;
}

/// <summary>A snapshot's version: its number and the edits that led to the next version.</summary>
internal sealed class TextVersion : ITextVersion
{
    internal TextVersion(CodeDocument document, int number)
    {
        Document = document;
        Number = number;
    }

    public int Number { get; }
    internal CodeDocument Document { get; }
    internal TextVersion Next { get; private set; }
    internal TrackOp[] ToNext { get; private set; }

    internal void Link(TextVersion next, TrackOp[] ops)
    {
        ToNext = ops;
        Next = next;
    }

    public ITextVersionRange CreateRange(TextRange textRange, TextRangeTrackingModes trackingModes = TextRangeTrackingModes.Default) =>
        new TextVersionRange(this, textRange, trackingModes);

    public override string ToString() => "v" + Number;

    /// <summary>Maps a range of this version onto the snapshot's version, forwards or backwards.</summary>
    internal TextSnapshotRange Translate(TextRange range, ITextSnapshot snapshot, TextRangeTrackingModes modes)
    {
        if (range.IsDeleted || !(snapshot?.Version is TextVersion target) || target.Document != Document)
            return TextSnapshotRange.Deleted;
        int start = range.First, end = range.Last;
        return MapTo(target, ref start, ref end, modes) ? new TextSnapshotRange(snapshot, start, end) : TextSnapshotRange.Deleted;
    }

    /// <summary>Moves [start, end] from this version to the target; false when the range is deleted on the way.</summary>
    internal bool MapTo(TextVersion target, ref int start, ref int end, TextRangeTrackingModes modes)
    {
        if (target.Number >= Number)
        {
            for (TextVersion v = this; v != target && v?.ToNext != null; v = v.Next)
                foreach (TrackOp op in v.ToNext)
                    if (!Map(op.Start, op.Deleted, op.Inserted, ref start, ref end, modes))
                        return false;
            return true;
        }
        var path = new List<TextVersion>();
        for (TextVersion v = target; v != this && v?.ToNext != null; v = v.Next)
            path.Add(v);
        if (path.Count == 0 || path[path.Count - 1].Next != this)
            return true;
        for (int i = path.Count - 1; i >= 0; i--)
            for (int j = path[i].ToNext.Length - 1; j >= 0; j--)
            {
                TrackOp op = path[i].ToNext[j];
                if (!Map(op.Start, op.Inserted, op.Deleted, ref start, ref end, modes))
                    return false;
            }
        return true;
    }

    /// <summary>Whether the version is part of the document's history (not a discarded would-be version).</summary>
    internal bool IsLinked => Next != null || Document.CurrentSnapshot.Version == this;

    internal static TextSnapshotRange Translate(ITextSnapshot from, TextRange range, ITextSnapshot to, TextRangeTrackingModes modes) =>
        from?.Version is TextVersion v ? v.Translate(range, to, modes) : TextSnapshotRange.Deleted;

    /// <summary>Moves [start, end] through one edit; false when the range is deleted by it.</summary>
    private static bool Map(int s, int d, int i, ref int start, ref int end, TextRangeTrackingModes modes)
    {
        int e = s + d;
        if ((modes & TextRangeTrackingModes.DeleteWhenZeroLength) != 0 && d > 0 && s <= start && end <= e)
            return false;
        const TextRangeTrackingModes growFlags = TextRangeTrackingModes.ExpandBothEdges
            | TextRangeTrackingModes.IncludeStartIfGrowing | TextRangeTrackingModes.IncludeEndIfGrowing;
        bool growing = start == end && (modes & growFlags) != 0;
        bool first = growing || (modes & TextRangeTrackingModes.ExpandFirstEdge) != 0;
        bool last = growing || (modes & TextRangeTrackingModes.ExpandLastEdge) != 0;
        start = start < s ? start : start < e ? s : start == e ? (first ? s : s + i) : start + i - d;
        end = end < s ? end : end == s ? (last ? s + i : s) : end <= e ? s + i : end + i - d;
        if (start > end)
            end = start;
        return true;
    }
}

/// <summary>A range of one version that follows the text into other versions (forward results are cached).</summary>
internal sealed class TextVersionRange : ITextVersionRange
{
    private readonly TextVersion version;
    private readonly TextRange range;
    private readonly TextRangeTrackingModes modes;
    private TextVersion at;
    private int start, end;
    private bool deleted;

    internal TextVersionRange(TextVersion version, TextRange range, TextRangeTrackingModes modes)
    {
        this.version = version;
        this.range = range;
        this.modes = modes;
    }

    public ITextDocument Document => version.Document;

    public TextSnapshotRange Translate(ITextSnapshot snapshot)
    {
        if (range.IsDeleted || !(snapshot?.Version is TextVersion target) || target.Document != version.Document)
            return TextSnapshotRange.Deleted;
        if (target.Number < version.Number || !target.IsLinked)
            return version.Translate(range, snapshot, modes);
        if (at == null || target.Number < at.Number)
        {
            at = version;
            start = range.First;
            end = range.Last;
            deleted = false;
        }
        deleted = deleted || !at.MapTo(target, ref start, ref end, modes);
        at = target;
        return deleted ? TextSnapshotRange.Deleted : new TextSnapshotRange(snapshot, start, end);
    }

    public override string ToString() => range + "@" + version;
}
