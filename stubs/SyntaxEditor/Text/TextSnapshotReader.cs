// Stand-in for the editor framework, written from the project's calls.
using System;
using ActiproSoftware.Text.Lexing;

namespace ActiproSoftware.Text.Implementation;

/// <summary>A character reader over a snapshot; it is also its own buffer reader.</summary>
internal sealed class TextSnapshotReader : ITextSnapshotReader, ITextBufferReader
{
    private readonly TextSnapshot snapshot;
    private readonly string text;
    private int offset;

    internal TextSnapshotReader(TextSnapshot snapshot, int offset)
    {
        this.snapshot = snapshot;
        text = snapshot.Text;
        Offset = offset;
    }

    public int Offset
    {
        get => offset;
        set => offset = snapshot.Clamp(value);
    }

    public TextPosition Position => snapshot.OffsetToPosition(offset);
    public int Length => text.Length;
    public ITextSnapshot Snapshot => snapshot;
    public ITextSnapshotLine SnapshotLine => snapshot.Lines[snapshot.LineIndexOf(offset)];
    public char Character => offset < text.Length ? text[offset] : '\0';
    public IToken Token => null;
    public TextSnapshotReaderOptions Options { get; } = new TextSnapshotReaderOptions();
    public ITextBufferReader BufferReader => this;
    public bool IsAtSnapshotLineStart => offset == 0 || text[offset - 1] == '\n';
    public bool IsAtSnapshotStart => offset == 0;
    public bool IsAtSnapshotEnd => offset >= text.Length;
    public bool IsAtStart => offset == 0;

    public char ReadCharacter() => offset < text.Length ? text[offset++] : '\0';
    public char ReadCharacterReverse() => offset > 0 ? text[--offset] : '\0';
    public char PeekCharacter() => Character;
    public char PeekCharacterReverse() => offset > 0 ? text[offset - 1] : '\0';
    public char Read() => ReadCharacter();
    public char ReadReverse() => ReadCharacterReverse();
    public char Peek() => Character;

    public string PeekText(int length) => text.Substring(offset, Math.Max(0, Math.Min(length, text.Length - offset)));

    public string PeekTextReverse(int length)
    {
        int n = Math.Max(0, Math.Min(length, offset));
        return text.Substring(offset - n, n);
    }

    /// <summary>Moves to the start of the next line, or to the end of the snapshot on the last line (false).</summary>
    public bool GoToNextSnapshotLineStart()
    {
        int next = text.IndexOf('\n', offset);
        offset = next < 0 ? text.Length : next + 1;
        return next >= 0;
    }

    /// <summary>Moves to the end of the previous line, or to the snapshot start on the first line (false).</summary>
    public bool GoToPreviousSnapshotLineEnd()
    {
        int line = snapshot.LineIndexOf(offset);
        offset = line > 0 ? snapshot.LineEnd(line - 1) : 0;
        return line > 0;
    }

    public bool GoToCurrentSnapshotLineStart()
    {
        offset = snapshot.Lines[snapshot.LineIndexOf(offset)].StartOffset;
        return true;
    }

    public bool GoToCurrentSnapshotLineEnd()
    {
        offset = snapshot.LineEnd(snapshot.LineIndexOf(offset));
        return true;
    }

    /// <summary>There is no lexer, so there is never a next token.</summary>
    public bool GoToNextToken(Predicate<IToken> predicate) => false;

    public bool GoToNextTokenWithId(int id) => false;
}
