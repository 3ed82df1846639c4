// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace ActiproSoftware.Text.Implementation;

/// <summary>Options of a text change.</summary>
public class TextChangeOptions : ITextChangeOptions
{
    public TextChangeOffsetDelta OffsetDelta { get; set; }
    public bool CanMergeIntoPreviousChange { get; set; }
    public object CustomData { get; set; }
    public bool RetainSelection { get; set; }
}

/// <summary>A change being built on a snapshot. Operations are sequential (see <see cref="TextChangeOffsetDelta"/>).</summary>
internal sealed class TextChange : ITextChange
{
    private readonly TextSnapshot snapshot;
    private readonly List<ITextChangeOperation> operations = new List<ITextChangeOperation>();
    private readonly ReadOnlyCollection<ITextChangeOperation> readOnlyOperations;
    private readonly object customData;
    private readonly bool hasCustomData;
    private int length;

    internal TextChange(TextSnapshot snapshot, ITextChangeType type, ITextChangeOptions options)
    {
        this.snapshot = snapshot;
        Type = type ?? TextChangeTypes.Custom;
        Options = options;
        length = snapshot.Length;
        readOnlyOperations = operations.AsReadOnly();
    }

    /// <summary>An undo or redo change, which carries the original change's custom data.</summary>
    internal TextChange(TextSnapshot snapshot, ITextChangeType type, object customData, bool isUndo) : this(snapshot, type, null)
    {
        this.customData = customData;
        hasCustomData = true;
        IsUndo = isUndo;
        IsRedo = !isUndo;
    }

    public ITextChangeType Type { get; }
    public ITextSnapshot Snapshot => snapshot;
    internal TextSnapshot Source => snapshot;
    internal ITextChangeOptions Options { get; }
    public IList<ITextChangeOperation> Operations => readOnlyOperations;
    public bool IsUndo { get; }
    public bool IsRedo { get; }
    public object CustomData => hasCustomData ? customData : Options?.CustomData;

    /// <summary>Set while the change is being applied and after it was applied; no operations are added then.</summary>
    internal bool Frozen { get; set; }
    internal ITextSnapshot AppliedSnapshot { get; set; }
    internal string NewText { get; private set; }
    internal int[] NewLineStarts { get; private set; }

    public void AppendText(string text) => Add(length, 0, text, false, false);
    public void InsertText(int offset, string text) => Add(offset, 0, text, true, false);
    public void DeleteText(int offset, int length) => Add(offset, length, null, true, false);
    public void DeleteText(TextRange textRange) => DeleteText(textRange.First, textRange.Last - textRange.First);
    public void ReplaceText(int offset, int length, string text) => Add(offset, length, text, true, true);
    public void ReplaceText(TextRange textRange, string text) => ReplaceText(textRange.First, textRange.Last - textRange.First, text);
    public bool Apply() => snapshot.Owner.Apply(this);

    /// <summary>Adds an operation; offsets are clamped to the text as changed by the earlier operations.</summary>
    internal void Add(int offset, int deleteLength, string text, bool shift, bool replacement, bool programmatic = false)
    {
        if (Frozen)
            return;
        text = TextSnapshot.Normalize(text);
        if (shift && Options?.OffsetDelta == TextChangeOffsetDelta.SequentialOnly)
            offset += length - snapshot.Length;
        offset = Math.Max(0, Math.Min(offset, length));
        deleteLength = Math.Max(0, Math.Min(deleteLength, length - offset));
        operations.Add(new TextChangeOperation(this, offset, deleteLength, text, replacement, programmatic));
        length += text.Length - deleteLength;
        NewText = null;
    }

    /// <summary>Computes the new text and each operation's deleted text and positions.</summary>
    internal void Build()
    {
        if (NewText != null)
            return;
        string source = snapshot.Text;
        var builder = new StringBuilder(length);
        int read = 0, shift = 0;
        bool ascending = true;
        foreach (TextChangeOperation op in operations)
        {
            int start = op.StartOffset - shift;
            if (start < read)
            {
                ascending = false;
                break;
            }
            builder.Append(source, read, start - read).Append(op.InsertedText);
            read = start + op.DeletionLength;
            shift += op.InsertionLength - op.DeletionLength;
        }
        if (ascending)
        {
            // Each operation lies after the previous ones, so the text before it is already final.
            string text = builder.Append(source, read, source.Length - read).ToString();
            int[] starts = TextSnapshot.ComputeLineStarts(text);
            shift = 0;
            foreach (TextChangeOperation op in operations)
            {
                op.SetResult(source.Substring(op.StartOffset - shift, op.DeletionLength), PositionOf(starts, op.StartOffset));
                shift += op.InsertionLength - op.DeletionLength;
            }
            NewLineStarts = starts;
            NewText = text;
        }
        else
        {
            builder.Clear().Append(source);
            foreach (TextChangeOperation op in operations)
            {
                string before = builder.ToString(0, op.StartOffset);
                int line = Count(before, '\n');
                op.SetResult(builder.ToString(op.StartOffset, op.DeletionLength),
                    new TextPosition(line, before.Length - before.LastIndexOf('\n') - 1));
                builder.Remove(op.StartOffset, op.DeletionLength).Insert(op.StartOffset, op.InsertedText);
            }
            string text = builder.ToString();
            NewLineStarts = TextSnapshot.ComputeLineStarts(text);
            NewText = text;
        }
    }

    /// <summary>The operations as edits for range tracking, with text common to both sides trimmed.</summary>
    internal TrackOp[] TrackOps()
    {
        var list = new List<TrackOp>(operations.Count);
        foreach (TextChangeOperation op in operations)
        {
            string deleted = op.DeletedText, inserted = op.InsertedText;
            int max = Math.Min(deleted.Length, inserted.Length), p = 0, q = 0;
            while (p < max && deleted[p] == inserted[p])
                p++;
            while (q < max - p && deleted[deleted.Length - 1 - q] == inserted[inserted.Length - 1 - q])
                q++;
            if (deleted.Length > p + q || inserted.Length > p + q)
                list.Add(new TrackOp { Start = op.StartOffset + p, Deleted = deleted.Length - p - q, Inserted = inserted.Length - p - q });
        }
        return list.ToArray();
    }

    private static TextPosition PositionOf(int[] starts, int offset)
    {
        int i = Array.BinarySearch(starts, offset);
        int line = i >= 0 ? i : ~i - 1;
        return new TextPosition(line, offset - starts[line]);
    }

    internal static int Count(string text, char c)
    {
        int n = 0;
        foreach (char ch in text)
            if (ch == c)
                n++;
        return n;
    }

    internal static TextPosition Advance(TextPosition position, string text)
    {
        int lines = Count(text, '\n');
        return lines == 0
            ? new TextPosition(position.Line, position.Character + text.Length)
            : new TextPosition(position.Line + lines, text.Length - text.LastIndexOf('\n') - 1);
    }
}

/// <summary>One operation of a <see cref="TextChange"/>.</summary>
internal sealed class TextChangeOperation : ITextChangeOperation
{
    private readonly TextChange change;
    private string deletedText;
    private TextPosition startPosition, deletionEndPosition, insertionEndPosition;

    internal TextChangeOperation(TextChange change, int offset, int deletionLength, string insertedText, bool replacement, bool programmatic)
    {
        this.change = change;
        StartOffset = offset;
        DeletionLength = deletionLength;
        InsertedText = insertedText;
        IsTextReplacement = replacement;
        IsProgrammaticTextReplacement = replacement && programmatic;
    }

    internal void SetResult(string deleted, TextPosition start)
    {
        deletedText = deleted;
        startPosition = start;
        deletionEndPosition = TextChange.Advance(start, deleted);
        insertionEndPosition = TextChange.Advance(start, InsertedText);
    }

    public int StartOffset { get; }
    public int DeletionLength { get; }
    public int InsertionLength => InsertedText.Length;
    public string InsertedText { get; }
    public bool HasDeletion => DeletionLength > 0;
    public bool HasInsertion => InsertedText.Length > 0;
    public bool IsTextReplacement { get; }
    public bool IsProgrammaticTextReplacement { get; }
    public string DeletedText => Built().deletedText;
    public TextPosition StartPosition => Built().startPosition;
    public TextPosition DeletionEndPosition => Built().deletionEndPosition;
    public TextPosition InsertionEndPosition => Built().insertionEndPosition;
    public int LinesDeleted => TextChange.Count(DeletedText, '\n');
    public int LinesInserted => TextChange.Count(InsertedText, '\n');
    public int LinesDelta => LinesInserted - LinesDeleted;

    private TextChangeOperation Built()
    {
        change.Build();
        return this;
    }

    public override string ToString() => "@" + StartOffset + " -" + DeletionLength + " +" + InsertionLength;
}
