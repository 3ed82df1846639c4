// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Text;
using ActiproSoftware.Text.Lexing;
using ActiproSoftware.Text.Parsing;
using ActiproSoftware.Text.Searching;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;

namespace ActiproSoftware.Text;

/// <summary>An object that covers a range of offsets.</summary>
public interface ITextRangeProvider
{
    TextRange TextRange { get; }
}

/// <summary>A line of text.</summary>
public interface ILine
{
    TextSnapshotRange SnapshotRange { get; }
}

/// <summary>A line of a snapshot. Offsets exclude the terminator unless named otherwise.</summary>
public interface ITextSnapshotLine : ILine
{
    int Index { get; }
    string Text { get; }
    int Length { get; }
    int StartOffset { get; }
    int EndOffset { get; }
    int EndOffsetIncludingLineTerminator { get; }
    /// <summary>The offset of the first non-whitespace character, or EndOffset for a blank line.</summary>
    int FirstNonWhitespaceCharacterOffset { get; }
    ITextSnapshot Snapshot { get; }
    TextRange TextRange { get; }
    bool IsLineStart(int offset);
    bool IsLineEnd(int offset);
}

/// <summary>The version of a snapshot within its document.</summary>
public interface ITextVersion
{
    int Number { get; }
    ITextVersionRange CreateRange(TextRange textRange, TextRangeTrackingModes trackingModes = TextRangeTrackingModes.Default);
}

/// <summary>A range that can be translated to any snapshot of its document.</summary>
public interface ITextVersionRange
{
    ITextDocument Document { get; }
    TextSnapshotRange Translate(ITextSnapshot snapshot);
}

/// <summary>An immutable version of a document's text (lines end with "\n").</summary>
public interface ITextSnapshot : ITextRangeProvider
{
    ITextDocument Document { get; }
    ITextVersion Version { get; }
    string Text { get; }
    int Length { get; }
    bool HasContent { get; }
    /// <summary>The lines; the collection also implements <see cref="System.Collections.ICollection"/>.</summary>
    IReadOnlyList<ITextSnapshotLine> Lines { get; }
    TextSnapshotRange SnapshotRange { get; }
    ITextSnapshotReader GetReader(int offset);
    ITextSnapshotReader GetReader(TextPosition position);
    int PositionToOffset(TextPosition position);
    TextPosition OffsetToPosition(int offset);
    string GetSubstring(int offset, int length);
    string GetSubstring(TextRange textRange);
    TextRange PositionRangeToTextRange(TextPositionRange positionRange);
    TextPositionRange TextRangeToPositionRange(TextRange textRange);
    ITextChange CreateTextChange(ITextChangeType type);
    ITextChange CreateTextChange(ITextChangeType type, ITextChangeOptions options);
    ISearchResultSet FindNext(EditorSearchOptions options, int startOffset, bool canWrap, TextRange searchRange);
    ISearchResultSet FindAll(EditorSearchOptions options, TextRange searchRange);
}

/// <summary>A character reader; reads past either end return '\0'.</summary>
public interface ITextBufferReader
{
    int Offset { get; set; }
    bool IsAtStart { get; }
    char Read();
    char ReadReverse();
    char Peek();
}

/// <summary>A reader over a snapshot. There is no lexer, so there are no tokens.</summary>
public interface ITextSnapshotReader
{
    int Offset { get; set; }
    TextPosition Position { get; }
    int Length { get; }
    ITextSnapshot Snapshot { get; }
    ITextSnapshotLine SnapshotLine { get; }
    char Character { get; }
    IToken Token { get; }
    TextSnapshotReaderOptions Options { get; }
    ITextBufferReader BufferReader { get; }
    bool IsAtSnapshotLineStart { get; }
    bool IsAtSnapshotStart { get; }
    bool IsAtSnapshotEnd { get; }
    char ReadCharacter();
    char ReadCharacterReverse();
    char PeekCharacter();
    char PeekCharacterReverse();
    string PeekText(int length);
    string PeekTextReverse(int length);
    bool GoToNextSnapshotLineStart();
    bool GoToPreviousSnapshotLineEnd();
    bool GoToCurrentSnapshotLineStart();
    bool GoToCurrentSnapshotLineEnd();
    bool GoToNextToken(Predicate<IToken> predicate);
    bool GoToNextTokenWithId(int id);
}

/// <summary>Reader settings.</summary>
public class TextSnapshotReaderOptions
{
    public int DefaultTokenLoadBufferLength { get; set; } = 1000;
    public int InitialTokenLoadBufferLength { get; set; } = 1000;
}

/// <summary>Options of a text change.</summary>
public interface ITextChangeOptions
{
    TextChangeOffsetDelta OffsetDelta { get; set; }
    bool CanMergeIntoPreviousChange { get; set; }
    object CustomData { get; set; }
    bool RetainSelection { get; set; }
}

/// <summary>One operation of a text change, in the text as changed by the operations before it.</summary>
public interface ITextChangeOperation
{
    int StartOffset { get; }
    TextPosition StartPosition { get; }
    int DeletionLength { get; }
    int InsertionLength { get; }
    /// <summary>The end of the deleted text, in the text before this operation.</summary>
    TextPosition DeletionEndPosition { get; }
    /// <summary>The end of the inserted text, in the text after this operation.</summary>
    TextPosition InsertionEndPosition { get; }
    string DeletedText { get; }
    string InsertedText { get; }
    bool HasDeletion { get; }
    bool HasInsertion { get; }
    /// <summary>Whether the operation was added as a replacement.</summary>
    bool IsTextReplacement { get; }
    /// <summary>Whether the replacement replays an earlier change (undo or redo).</summary>
    bool IsProgrammaticTextReplacement { get; }
    int LinesDeleted { get; }
    int LinesInserted { get; }
    int LinesDelta { get; }
}

/// <summary>A set of operations applied to a snapshot as one change.</summary>
public interface ITextChange
{
    ITextChangeType Type { get; }
    ITextSnapshot Snapshot { get; }
    IList<ITextChangeOperation> Operations { get; }
    bool IsUndo { get; }
    bool IsRedo { get; }
    object CustomData { get; }
    void AppendText(string text);
    void InsertText(int offset, string text);
    void DeleteText(int offset, int length);
    void DeleteText(TextRange textRange);
    void ReplaceText(int offset, int length, string text);
    void ReplaceText(TextRange textRange, string text);
    /// <summary>Applies the change; false when it was cancelled or its snapshot is no longer current.</summary>
    bool Apply();
}

/// <summary>A text document.</summary>
public interface ITextDocument
{
    ITextSnapshot CurrentSnapshot { get; }
    string Text { get; }
    bool IsModified { get; set; }
    bool IsReadOnly { get; set; }
    int TabSize { get; set; }
    bool AutoConvertTabsToSpaces { get; set; }
    UndoHistory UndoHistory { get; }
    event EventHandler TabSizeChanged;
    event EventHandler IsModifiedChanged;
    event EventHandler<TextSnapshotChangingEventArgs> TextChanging;
    event EventHandler<TextSnapshotChangedEventArgs> TextChanged;
    void SetText(string text);
    bool AppendText(ITextChangeType type, string text);
    bool AppendText(ITextChangeType type, string text, ITextChangeOptions options);
    bool InsertText(ITextChangeType type, int offset, string text);
    bool InsertText(ITextChangeType type, int offset, string text, ITextChangeOptions options);
    bool DeleteText(ITextChangeType type, TextRange textRange);
    bool DeleteText(ITextChangeType type, TextRange textRange, ITextChangeOptions options);
    bool ReplaceText(ITextChangeType type, TextRange textRange, string text);
    bool ReplaceText(ITextChangeType type, TextRange textRange, string text, ITextChangeOptions options);
    void SaveFile(string path, Encoding encoding, LineTerminator lineTerminator);
    ISearchResultSet ReplaceNext(EditorSearchOptions options, int startOffset, bool canWrap);
    ISearchResultSet ReplaceAll(EditorSearchOptions options, IEnumerable<TextRange> ranges);
}

/// <summary>A document with a language, properties and parse data.</summary>
public interface ICodeDocument : ITextDocument
{
    PropertyDictionary Properties { get; }
    ISyntaxLanguage Language { get; set; }
    IParseData ParseData { get; }
    event EventHandler LanguageChanged;
}

/// <summary>A document shown by the editor.</summary>
public interface IEditorDocument : ICodeDocument
{
    IndicatorManager IndicatorManager { get; }
    IOutliningManager OutliningManager { get; }
}

/// <summary>A language: a key and a registry of services.</summary>
public interface ISyntaxLanguage
{
    string Key { get; }
    T GetService<T>() where T : class;
}

/// <summary>Comments and uncomments text.</summary>
public interface ILineCommenter
{
    void Comment(TextSnapshotRange snapshotRange, ITextChangeOptions options);
    void Uncomment(TextSnapshotRange snapshotRange, ITextChangeOptions options);
}

/// <summary>A classification (for example keyword or comment), identified by its key.</summary>
public interface IClassificationType
{
    string Key { get; }
}

/// <summary>Decides which characters belong to words.</summary>
public interface IWordBreakFinder
{
    bool IsWordCharacter(char c);
}

/// <summary>Data of the TextChanged event.</summary>
public class TextSnapshotChangedEventArgs : EventArgs
{
    public TextSnapshotChangedEventArgs(ITextSnapshot oldSnapshot, ITextSnapshot newSnapshot, ITextChange textChange)
    {
        OldSnapshot = oldSnapshot;
        NewSnapshot = newSnapshot;
        TextChange = textChange;
    }

    public ITextSnapshot OldSnapshot { get; }
    public ITextSnapshot NewSnapshot { get; }
    public ITextChange TextChange { get; }
}

/// <summary>Data of the TextChanging event; NewSnapshot is the would-be snapshot. Set Cancel to refuse the change.</summary>
public class TextSnapshotChangingEventArgs : EventArgs
{
    public TextSnapshotChangingEventArgs(ITextSnapshot oldSnapshot, ITextSnapshot newSnapshot, ITextChange textChange)
    {
        OldSnapshot = oldSnapshot;
        NewSnapshot = newSnapshot;
        TextChange = textChange;
    }

    public ITextSnapshot OldSnapshot { get; }
    public ITextSnapshot NewSnapshot { get; }
    public ITextChange TextChange { get; }
    public bool Cancel { get; set; }
}
