// Stand-in for the editor framework, written from the project's calls.
using System;

namespace ActiproSoftware.Text;

/// <summary>A zero-based line and character position.</summary>
public struct TextPosition : IEquatable<TextPosition>
{
    public TextPosition(int line, int character)
    {
        Line = line;
        Character = character;
    }

    /// <summary>The flag is accepted for compatibility; positions are never validated.</summary>
    public TextPosition(int line, int character, bool validate) : this(line, character) { }

    public int Line { get; }
    public int Character { get; }

    internal static int Compare(TextPosition a, TextPosition b) =>
        a.Line != b.Line ? a.Line.CompareTo(b.Line) : a.Character.CompareTo(b.Character);

    public bool Equals(TextPosition other) => Line == other.Line && Character == other.Character;
    public override bool Equals(object obj) => obj is TextPosition p && Equals(p);
    public override int GetHashCode() => HashCode.Combine(Line, Character);
    public override string ToString() => "(" + Line + "," + Character + ")";

    public static bool operator ==(TextPosition a, TextPosition b) => a.Equals(b);
    public static bool operator !=(TextPosition a, TextPosition b) => !a.Equals(b);
    public static bool operator <(TextPosition a, TextPosition b) => Compare(a, b) < 0;
    public static bool operator >(TextPosition a, TextPosition b) => Compare(a, b) > 0;
    public static bool operator <=(TextPosition a, TextPosition b) => Compare(a, b) <= 0;
    public static bool operator >=(TextPosition a, TextPosition b) => Compare(a, b) >= 0;
}

/// <summary>A range between two positions; the start may lie after the end.</summary>
public struct TextPositionRange : IEquatable<TextPositionRange>
{
    public TextPositionRange(TextPosition position) : this(position, position) { }

    public TextPositionRange(TextPosition startPosition, TextPosition endPosition)
    {
        StartPosition = startPosition;
        EndPosition = endPosition;
    }

    public TextPositionRange(int startLine, int startCharacter, int endLine, int endCharacter)
        : this(new TextPosition(startLine, startCharacter), new TextPosition(endLine, endCharacter)) { }

    public TextPosition StartPosition { get; }
    public TextPosition EndPosition { get; }
    public bool IsZeroLength => StartPosition == EndPosition;

    /// <summary>The same range with the start before the end.</summary>
    public TextPositionRange NormalizedTextPositionRange =>
        StartPosition <= EndPosition ? this : new TextPositionRange(EndPosition, StartPosition);

    public bool Equals(TextPositionRange other) => StartPosition == other.StartPosition && EndPosition == other.EndPosition;
    public override bool Equals(object obj) => obj is TextPositionRange r && Equals(r);
    public override int GetHashCode() => HashCode.Combine(StartPosition, EndPosition);
    public override string ToString() => StartPosition + "-" + EndPosition;

    public static bool operator ==(TextPositionRange a, TextPositionRange b) => a.Equals(b);
    public static bool operator !=(TextPositionRange a, TextPositionRange b) => !a.Equals(b);
}
