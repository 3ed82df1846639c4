// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ActiproSoftware.Text.Analysis;
using ActiproSoftware.Text.Lexing;
using ActiproSoftware.Text.Lexing.Implementation;
using ActiproSoftware.Text.RegularExpressions;
using ActiproSoftware.Windows.Controls.SyntaxEditor;

namespace ActiproSoftware.Text.Implementation;

/// <summary>A language: a key and a registry of services keyed by type.</summary>
public class SyntaxLanguage : ISyntaxLanguage
{
    private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

    public SyntaxLanguage(string key) => Key = key;

    public string Key { get; }

    /// <summary>The service registered under <typeparamref name="T"/>, or null.</summary>
    public T GetService<T>() where T : class => services.TryGetValue(typeof(T), out object service) ? service as T : null;

    /// <summary>Registers the service under <typeparamref name="T"/>, replacing any earlier one (null removes it).</summary>
    public void RegisterService<T>(T service) where T : class
    {
        if (service == null)
            services.Remove(typeof(T));
        else
            services[typeof(T)] = service;
    }

    public bool UnregisterService<T>() where T : class => services.Remove(typeof(T));

    /// <summary>The language's services that are a <typeparamref name="T"/>, whatever type they are registered under.</summary>
    internal static IEnumerable<T> GetServices<T>(ISyntaxLanguage language) where T : class =>
        language is SyntaxLanguage syntaxLanguage ? syntaxLanguage.services.Values.OfType<T>().ToList() : new List<T>();

    public void RegisterLineCommenter(ILineCommenter commenter) => RegisterService(commenter);
    public void RegisterWordBreakFinder(IWordBreakFinder finder) => RegisterService(finder);
    public void RegisterIndentProvider(IIndentProvider provider) => RegisterService(provider);
    public void UnregisterIndentProvider() => UnregisterService<IIndentProvider>();
    public void RegisterStructureMatcher(IStructureMatcher matcher) => RegisterService(matcher);

    public override string ToString() => Key;
}

/// <summary>A classification identified by its key.</summary>
public class ClassificationType : IClassificationType
{
    public ClassificationType(string key) => Key = key;
    public string Key { get; }
    public override string ToString() => Key;
}

/// <summary>Words are letters, digits, underscores and the additional characters.</summary>
public class DefaultWordBreakFinder : IWordBreakFinder
{
    public CharClass WordContainsAdditionalCharacters { get; } = new CharClass();

    public virtual bool IsWordCharacter(char c) =>
        char.IsLetterOrDigit(c) || c == '_' || WordContainsAdditionalCharacters.Contains(c);
}

/// <summary>
/// Loads a language definition. The definition format is not available to this stand-in: nothing is read
/// from the stream, and the language gets an empty <see cref="DynamicLexer"/> as its <see cref="ILexer"/>.
/// </summary>
public class SyntaxLanguageDefinitionSerializer
{
    public void InitializeFromStream(ISyntaxLanguage language, Stream stream) =>
        (language as SyntaxLanguage)?.RegisterService<ILexer>(new DynamicLexer());
}

/// <summary>Comments a range by wrapping it in block delimiters, and uncomments the block comment around a range.</summary>
public class RangeLineCommenter : ILineCommenter
{
    public string StartDelimiter { get; set; }
    public string EndDelimiter { get; set; }

    private bool HasDelimiters => !string.IsNullOrEmpty(StartDelimiter) && !string.IsNullOrEmpty(EndDelimiter);

    public void Comment(TextSnapshotRange snapshotRange, ITextChangeOptions options)
    {
        if (snapshotRange.IsDeleted || !HasDelimiters)
            return;
        TextRange range = snapshotRange.TextRange;
        ITextChange change = snapshotRange.Snapshot.CreateTextChange(TextChangeTypes.CommentLines, options);
        change.InsertText(range.First, StartDelimiter);
        change.InsertText(Later(options, range.Last, StartDelimiter.Length), EndDelimiter);
        change.Apply();
    }

    public void Uncomment(TextSnapshotRange snapshotRange, ITextChangeOptions options)
    {
        TextRange? found = FindCommentTextRange(snapshotRange);
        if (found == null)
            return;
        TextRange range = found.Value;
        ITextChange change = snapshotRange.Snapshot.CreateTextChange(TextChangeTypes.UncommentLines, options);
        change.DeleteText(range.StartOffset, StartDelimiter.Length);
        change.DeleteText(Later(options, range.EndOffset - EndDelimiter.Length, -StartDelimiter.Length), EndDelimiter.Length);
        change.Apply();
    }

    /// <summary>An offset of the original snapshot for an operation that follows one changing the length by delta.</summary>
    private static int Later(ITextChangeOptions options, int offset, int delta) =>
        options?.OffsetDelta == TextChangeOffsetDelta.SequentialOnly ? offset : offset + delta;

    /// <summary>
    /// The block comment, from the start of StartDelimiter to the end of EndDelimiter, that the range contains
    /// (ignoring surrounding whitespace) or that encloses the range; null when there is none.
    /// </summary>
    protected TextRange? FindCommentTextRange(TextSnapshotRange snapshotRange)
    {
        if (snapshotRange.IsDeleted || !HasDelimiters)
            return null;
        string text = snapshotRange.Snapshot.Text, start = StartDelimiter, end = EndDelimiter;
        int a = snapshotRange.TextRange.First, b = snapshotRange.TextRange.Last, first = a, last = b;
        while (first < last && char.IsWhiteSpace(text[first]))
            first++;
        while (last > first && char.IsWhiteSpace(text[last - 1]))
            last--;
        if (last - first >= start.Length + end.Length
            && string.CompareOrdinal(text, first, start, 0, start.Length) == 0
            && text.IndexOf(end, first + start.Length, StringComparison.Ordinal) == last - end.Length)
            return new TextRange(first, last);
        if (text.Length == 0)
            return null;
        int open = text.LastIndexOf(start, Math.Min(a + start.Length - 1, text.Length - 1), StringComparison.Ordinal);
        if (open < 0)
            return null;
        int close = text.IndexOf(end, open + start.Length, StringComparison.Ordinal);
        return close >= 0 && b <= close + end.Length ? new TextRange(open, close + end.Length) : (TextRange?)null;
    }
}
