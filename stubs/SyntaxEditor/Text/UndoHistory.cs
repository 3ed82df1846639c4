// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using ActiproSoftware.Text.Implementation;

namespace ActiproSoftware.Text;

/// <summary>
/// The undo and redo stacks of a document. Undo and redo are applied as normal changes (IsUndo / IsRedo),
/// carrying the original change's custom data.
/// </summary>
public class UndoHistory
{
    private readonly CodeDocument document;
    private bool canMerge;

    internal UndoHistory(CodeDocument document) => this.document = document;

    public UndoHistoryStack UndoStack { get; } = new UndoHistoryStack();
    public UndoHistoryStack RedoStack { get; } = new UndoHistoryStack();
    public bool CanUndo => UndoStack.Count > 0;
    public bool CanRedo => RedoStack.Count > 0;

    /// <summary>The selection recorded with the latest undo unit.</summary>
    internal TextPositionRange? SelectionPositionRange { get; private set; }

    public bool Undo() => Step(UndoStack, RedoStack, true);
    public bool Redo() => Step(RedoStack, UndoStack, false);

    /// <summary>Empties the undo stack and, when asked, the redo stack.</summary>
    public void Clear(bool includeRedoStack)
    {
        UndoStack.Clear();
        if (includeRedoStack)
            RedoStack.Clear();
        canMerge = false;
    }

    public void ApplySelectionPositionRange(TextPositionRange positionRange) => SelectionPositionRange = positionRange;

    /// <summary>Records an applied normal change; a mergeable change joins the previous unit.</summary>
    internal void Record(TextChange change)
    {
        if (change.Operations.Count == 0)
            return;
        RedoStack.Clear();
        var entry = new UndoEntry(change);
        if (canMerge && change.Options != null && change.Options.CanMergeIntoPreviousChange && UndoStack.Count > 0)
            UndoStack.Peek().Add(entry);
        else
            UndoStack.Push(new UndoUnit(entry));
        canMerge = UndoStack.Count > 0;
    }

    private bool Step(UndoHistoryStack from, UndoHistoryStack to, bool undo)
    {
        if (from.Count == 0)
            return false;
        UndoUnit unit = from.Peek();
        var change = new TextChange((TextSnapshot)document.CurrentSnapshot, unit.Type, unit.CustomData, undo);
        if (undo)
        {
            for (int i = unit.Entries.Count - 1; i >= 0; i--)
                for (int j = unit.Entries[i].Ops.Length - 1; j >= 0; j--)
                {
                    UndoOp op = unit.Entries[i].Ops[j];
                    change.Add(op.Start, op.Inserted.Length, op.Deleted, false, true, true);
                }
        }
        else
        {
            foreach (UndoEntry entry in unit.Entries)
                foreach (UndoOp op in entry.Ops)
                    change.Add(op.Start, op.Deleted.Length, op.Inserted, false, true, true);
        }
        if (!change.Apply())
            return false;
        from.Pop();
        to.Push(unit);
        canMerge = false;
        return true;
    }

    internal struct UndoOp
    {
        public int Start;
        public string Deleted, Inserted;
    }

    internal sealed class UndoEntry
    {
        public UndoEntry(TextChange change)
        {
            Type = change.Type;
            CustomData = change.CustomData;
            Ops = new UndoOp[change.Operations.Count];
            for (int i = 0; i < Ops.Length; i++)
            {
                ITextChangeOperation op = change.Operations[i];
                Ops[i] = new UndoOp { Start = op.StartOffset, Deleted = op.DeletedText, Inserted = op.InsertedText };
            }
        }

        public ITextChangeType Type { get; }
        public object CustomData { get; }
        public UndoOp[] Ops { get; }
    }

    internal sealed class UndoUnit
    {
        public UndoUnit(UndoEntry first) => Entries.Add(first);
        public List<UndoEntry> Entries { get; } = new List<UndoEntry>();
        public ITextChangeType Type => Entries[0].Type;

        /// <summary>The first non-null custom data of the merged changes.</summary>
        public object CustomData => Entries.Find(e => e.CustomData != null)?.CustomData;

        public void Add(UndoEntry entry) => Entries.Add(entry);
    }
}

/// <summary>A stack of undo units, limited to <see cref="Capacity"/> (the oldest units are dropped).</summary>
public class UndoHistoryStack
{
    private readonly List<UndoHistory.UndoUnit> units = new List<UndoHistory.UndoUnit>();
    private int capacity = 100;

    internal UndoHistoryStack() { }

    public int Count => units.Count;

    public int Capacity
    {
        get => capacity;
        set
        {
            capacity = Math.Max(0, value);
            Trim();
        }
    }

    internal UndoHistory.UndoUnit Peek() => units[units.Count - 1];
    internal void Clear() => units.Clear();

    internal void Push(UndoHistory.UndoUnit unit)
    {
        units.Add(unit);
        Trim();
    }

    internal void Pop() => units.RemoveAt(units.Count - 1);

    private void Trim()
    {
        if (units.Count > capacity)
            units.RemoveRange(0, units.Count - capacity);
    }
}
