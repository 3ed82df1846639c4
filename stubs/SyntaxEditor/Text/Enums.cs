// Stand-in for the editor framework, written from the project's calls.
using System;

namespace ActiproSoftware.Text;

/// <summary>How a tracked range reacts to edits at or over its edges.</summary>
[Flags]
public enum TextRangeTrackingModes
{
    /// <summary>Text inserted at an edge stays outside the range; an empty range moves past inserted text.</summary>
    Default = 0,
    /// <summary>Text inserted at the start edge becomes part of the range.</summary>
    ExpandFirstEdge = 1,
    /// <summary>Text inserted at the end edge becomes part of the range.</summary>
    ExpandLastEdge = 2,
    ExpandBothEdges = 3,
    /// <summary>An empty range at an insertion point grows to cover the inserted text.</summary>
    IncludeStartIfGrowing = 4,
    /// <summary>An empty range at an insertion point grows to cover the inserted text.</summary>
    IncludeEndIfGrowing = 8,
    /// <summary>A range whose whole text (or, when empty, its position) lies in a deleted span becomes Deleted.</summary>
    DeleteWhenZeroLength = 16,
}

/// <summary>The line terminator written when saving.</summary>
public enum LineTerminator
{
    CarriageReturnNewline,
    Newline,
    CarriageReturn,
}

/// <summary>How the offsets given to an <see cref="ITextChange"/> are read.</summary>
public enum TextChangeOffsetDelta
{
    /// <summary>Each offset is taken as given, in the text as changed by the earlier operations.</summary>
    Default,
    /// <summary>Offsets are in the original snapshot, ascending; each is shifted by the earlier operations' length change.</summary>
    SequentialOnly,
}

/// <summary>The kind of a text change.</summary>
public interface ITextChangeType
{
    string Key { get; }
}

/// <summary>The text change kinds.</summary>
public static class TextChangeTypes
{
    public static readonly ITextChangeType Custom = new ChangeType(nameof(Custom));
    public static readonly ITextChangeType CommentLines = new ChangeType(nameof(CommentLines));
    public static readonly ITextChangeType UncommentLines = new ChangeType(nameof(UncommentLines));
    public static readonly ITextChangeType ConvertSpacesToTabs = new ChangeType(nameof(ConvertSpacesToTabs));
    public static readonly ITextChangeType ConvertTabsToSpaces = new ChangeType(nameof(ConvertTabsToSpaces));
    public static readonly ITextChangeType OpenLine = new ChangeType(nameof(OpenLine));
    internal static readonly ITextChangeType SetText = new ChangeType(nameof(SetText));
    internal static readonly ITextChangeType Replace = new ChangeType(nameof(Replace));
    internal static readonly ITextChangeType ReplaceAll = new ChangeType(nameof(ReplaceAll));

    private sealed class ChangeType : ITextChangeType
    {
        public ChangeType(string key) => Key = key;
        public string Key { get; }
        public override string ToString() => Key;
    }
}
