// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ActiproSoftware.Text.Parsing;
using ActiproSoftware.Text.Searching;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining.Implementation;

namespace ActiproSoftware.Text.Implementation;

/// <summary>An in-memory document: a chain of immutable snapshots, edited through text changes.</summary>
public class CodeDocument : ICodeDocument
{
    private TextSnapshot current;
    private ISyntaxLanguage language = new SyntaxLanguage("PlainText");
    private int tabSize = 4;
    private ITextSnapshot parsedSnapshot;
    private IParseData parseData;
    private bool isModified;

    public CodeDocument()
    {
        current = new TextSnapshot(this, new TextVersion(this, 0), string.Empty, null);
        UndoHistory = new UndoHistory(this);
    }

    public ITextSnapshot CurrentSnapshot => current;
    public string Text => current.Text;
    public PropertyDictionary Properties { get; } = new PropertyDictionary();
    public UndoHistory UndoHistory { get; }
    /// <summary>Set by every applied change; IsModifiedChanged reports each change of the flag, whatever sets it.</summary>
    public bool IsModified
    {
        get => isModified;
        set
        {
            if (value == isModified)
                return;
            isModified = value;
            IsModifiedChanged?.Invoke(this, EventArgs.Empty);
        }
    }
    /// <summary>While set, no change is applied.</summary>
    public bool IsReadOnly { get; set; }
    public bool AutoConvertTabsToSpaces { get; set; }

    public event EventHandler TabSizeChanged;
    public event EventHandler IsModifiedChanged;
    public event EventHandler LanguageChanged;
    /// <summary>Raised before a change is committed; handlers may cancel it or apply another change.</summary>
    public event EventHandler<TextSnapshotChangingEventArgs> TextChanging;
    public event EventHandler<TextSnapshotChangedEventArgs> TextChanged;

    /// <summary>At least 1; raises TabSizeChanged when it changes.</summary>
    public int TabSize
    {
        get => tabSize;
        set
        {
            value = Math.Max(1, value);
            if (value == tabSize)
                return;
            tabSize = value;
            TabSizeChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The language; never null (setting null restores a plain language without services). Raises LanguageChanged.</summary>
    public ISyntaxLanguage Language
    {
        get => language;
        set
        {
            language = value ?? new SyntaxLanguage("PlainText");
            parsedSnapshot = null;
            parseData = null;
            LanguageChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The language parser's result for the current snapshot (parsed on first read), or null without a parser.</summary>
    public IParseData ParseData
    {
        // This stub parses synchronously on the first read after each change and ignores any
        // ambient dispatcher, unlike the editor framework, which parses after text changes (on a
        // worker thread when a dispatcher is set) and stores the result, so reading ParseData
        // there never starts a parse.
        get
        {
            if (parsedSnapshot == current)
                return parseData;
            IParser parser = language.GetService<IParser>();
            if (parser == null)
                return null;
            ITextSnapshot snapshot = current;
            IParseData data = parser.Parse(new ParseRequest(snapshot));
            parsedSnapshot = snapshot;
            return parseData = data;
        }
    }

    public void SetText(string text) => Edit(TextChangeTypes.SetText, null, c => c.Add(0, int.MaxValue, text, false, false));

    public bool AppendText(ITextChangeType type, string text) => AppendText(type, text, null);
    public bool AppendText(ITextChangeType type, string text, ITextChangeOptions options) =>
        Edit(type, options, c => c.AppendText(text));

    public bool InsertText(ITextChangeType type, int offset, string text) => InsertText(type, offset, text, null);
    public bool InsertText(ITextChangeType type, int offset, string text, ITextChangeOptions options) =>
        Edit(type, options, c => c.InsertText(offset, text));

    public bool DeleteText(ITextChangeType type, TextRange textRange) => DeleteText(type, textRange, null);
    public bool DeleteText(ITextChangeType type, TextRange textRange, ITextChangeOptions options) =>
        Edit(type, options, c => c.DeleteText(textRange));

    public bool ReplaceText(ITextChangeType type, TextRange textRange, string text) => ReplaceText(type, textRange, text, null);
    public bool ReplaceText(ITextChangeType type, TextRange textRange, string text, ITextChangeOptions options) =>
        Edit(type, options, c => c.ReplaceText(textRange, text));

    private bool Edit(ITextChangeType type, ITextChangeOptions options, Action<TextChange> build)
    {
        var change = new TextChange(current, type, options);
        build(change);
        return change.Apply();
    }

    /// <summary>Writes the lines joined by the given terminator.</summary>
    public void SaveFile(string path, Encoding encoding, LineTerminator lineTerminator)
    {
        string terminator = lineTerminator == LineTerminator.CarriageReturnNewline ? "\r\n"
            : lineTerminator == LineTerminator.CarriageReturn ? "\r" : "\n";
        string text = current.Text;
        File.WriteAllText(path, terminator == "\n" ? text : text.Replace("\n", terminator), encoding ?? new UTF8Encoding(false));
    }

    public ISearchResultSet ReplaceNext(EditorSearchOptions options, int startOffset, bool canWrap) =>
        TextSearcher.ReplaceNext(this, options, startOffset, canWrap);

    public ISearchResultSet ReplaceAll(EditorSearchOptions options, IEnumerable<TextRange> ranges) =>
        TextSearcher.ReplaceAll(this, options, ranges);

    /// <summary>The change pipeline: TextChanging (cancellable, reentrant), commit, undo recording, TextChanged.</summary>
    internal bool Apply(TextChange change)
    {
        if (change.Frozen || change.Source != current || IsReadOnly)
            return false;
        TextSnapshot old = current, next;
        bool applied = false;
        change.Frozen = true;
        try
        {
            change.Build();
            next = new TextSnapshot(this, new TextVersion(this, old.TextVersion.Number + 1), change.NewText, change.NewLineStarts);
            var e = new TextSnapshotChangingEventArgs(old, next, change);
            TextChanging?.Invoke(this, e);
            // A handler may have cancelled the change or applied another one in its place.
            if (e.Cancel || current != old)
                return false;
            old.TextVersion.Link(next.TextVersion, change.TrackOps());
            current = next;
            change.AppliedSnapshot = next;
            IsModified = true;
            if (!change.IsUndo && !change.IsRedo)
                UndoHistory.Record(change);
            applied = true;
        }
        finally
        {
            if (!applied)
                change.Frozen = false;
        }
        TextChanged?.Invoke(this, new TextSnapshotChangedEventArgs(old, next, change));
        return true;
    }

    private sealed class ParseRequest : IParseRequest
    {
        public ParseRequest(ITextSnapshot snapshot) => Snapshot = snapshot;
        public ITextSnapshot Snapshot { get; }
    }
}

/// <summary>A document shown by the editor, with lazily created indicator and outlining managers.</summary>
public class EditorDocument : CodeDocument, IEditorDocument
{
    private IndicatorManager indicatorManager;
    private IOutliningManager outliningManager;

    public IndicatorManager IndicatorManager => indicatorManager ??= new IndicatorManager(this);
    public IOutliningManager OutliningManager => outliningManager ??= new OutliningManager(this);
}
