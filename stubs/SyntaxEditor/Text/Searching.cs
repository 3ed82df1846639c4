// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ActiproSoftware.Text.Implementation;

namespace ActiproSoftware.Text.Searching;

/// <summary>What to find and how.</summary>
public class EditorSearchOptions
{
    public string FindText { get; set; }
    public string ReplaceText { get; set; }
    public bool MatchCase { get; set; }
    /// <summary>A match must not be preceded or followed by a letter, digit or underscore.</summary>
    public bool MatchWholeWord { get; set; }
    public bool UseRegularExpressions { get; set; }
    public bool SearchUp { get; set; }
}

/// <summary>The results of a search or replace.</summary>
public interface ISearchResultSet
{
    IList<ISearchResult> Results { get; }
}

/// <summary>One found (and possibly replaced) range.</summary>
public interface ISearchResult
{
    /// <summary>The match, in the snapshot that was searched.</summary>
    TextSnapshotRange FindSnapshotRange { get; }
    /// <summary>The replacement text, in the snapshot after the replace; Deleted when nothing was replaced.</summary>
    TextSnapshotRange ReplaceSnapshotRange { get; }
}

internal sealed class SearchResult : ISearchResult
{
    public SearchResult(TextSnapshotRange find, TextSnapshotRange replace)
    {
        FindSnapshotRange = find;
        ReplaceSnapshotRange = replace;
    }

    public TextSnapshotRange FindSnapshotRange { get; }
    public TextSnapshotRange ReplaceSnapshotRange { get; }
}

internal sealed class SearchResultSet : ISearchResultSet
{
    public IList<ISearchResult> Results { get; } = new List<ISearchResult>();
}

/// <summary>Find and replace computed with .NET regular expressions.</summary>
internal static class TextSearcher
{
    internal static ISearchResultSet FindNext(TextSnapshot snapshot, EditorSearchOptions options, int startOffset, bool canWrap, TextRange searchRange)
    {
        var set = new SearchResultSet();
        Match m = FindMatch(snapshot, options, startOffset, canWrap, searchRange);
        if (m != null)
            set.Results.Add(new SearchResult(new TextSnapshotRange(snapshot, m.Index, m.Index + m.Length), TextSnapshotRange.Deleted));
        return set;
    }

    internal static ISearchResultSet FindAll(TextSnapshot snapshot, EditorSearchOptions options, TextRange searchRange)
    {
        var set = new SearchResultSet();
        Regex regex = CreateRegex(options);
        if (regex != null)
            foreach (Match m in Matches(regex, snapshot, searchRange))
                set.Results.Add(new SearchResult(new TextSnapshotRange(snapshot, m.Index, m.Index + m.Length), TextSnapshotRange.Deleted));
        return set;
    }

    internal static ISearchResultSet ReplaceNext(CodeDocument document, EditorSearchOptions options, int startOffset, bool canWrap)
    {
        var snapshot = (TextSnapshot)document.CurrentSnapshot;
        Match m = FindMatch(snapshot, options, startOffset, canWrap, TextRange.Deleted);
        return m == null ? new SearchResultSet() : Replace(snapshot, options, new List<Match> { m }, TextChangeTypes.Replace);
    }

    internal static ISearchResultSet ReplaceAll(CodeDocument document, EditorSearchOptions options, IEnumerable<TextRange> ranges)
    {
        var snapshot = (TextSnapshot)document.CurrentSnapshot;
        Regex regex = CreateRegex(options);
        if (regex == null)
            return new SearchResultSet();
        List<TextRange> list = ranges?.ToList() ?? new List<TextRange>();
        if (list.Count == 0)
            list.Add(TextRange.Deleted);
        var matches = new List<Match>();
        int end = 0;
        foreach (Match m in list.SelectMany(r => Matches(regex, snapshot, r)).OrderBy(m => m.Index))
            if (m.Index >= end)
            {
                matches.Add(m);
                end = m.Index + m.Length;
            }
        return Replace(snapshot, options, matches, TextChangeTypes.ReplaceAll);
    }

    /// <summary>Replaces the ascending, non-overlapping matches in one change (one undo unit).</summary>
    private static ISearchResultSet Replace(TextSnapshot snapshot, EditorSearchOptions options, List<Match> matches, ITextChangeType type)
    {
        var set = new SearchResultSet();
        if (matches.Count == 0)
            return set;
        var change = new TextChange(snapshot, type, null);
        int shift = 0;
        foreach (Match m in matches)
        {
            string text = options.UseRegularExpressions ? m.Result(options.ReplaceText ?? string.Empty) : options.ReplaceText;
            change.Add(m.Index + shift, m.Length, text, false, true);
            shift += change.Operations[change.Operations.Count - 1].InsertionLength - m.Length;
        }
        bool applied = change.Apply();
        shift = 0;
        for (int i = 0; i < matches.Count; i++)
        {
            Match m = matches[i];
            int inserted = change.Operations[i].InsertionLength;
            set.Results.Add(new SearchResult(new TextSnapshotRange(snapshot, m.Index, m.Index + m.Length),
                applied ? new TextSnapshotRange(change.AppliedSnapshot, m.Index + shift, m.Index + shift + inserted) : TextSnapshotRange.Deleted));
            shift += inserted - m.Length;
        }
        return set;
    }

    /// <summary>The next match from startOffset (or the previous one when searching up), wrapping when allowed.</summary>
    private static Match FindMatch(TextSnapshot snapshot, EditorSearchOptions options, int startOffset, bool canWrap, TextRange searchRange)
    {
        Regex regex = CreateRegex(options);
        if (regex == null)
            return null;
        List<Match> all = Matches(regex, snapshot, searchRange).ToList();
        if (options.SearchUp)
            return all.LastOrDefault(m => m.Index + m.Length <= startOffset) ?? (canWrap ? all.LastOrDefault() : null);
        return all.FirstOrDefault(m => m.Index >= startOffset) ?? (canWrap ? all.FirstOrDefault() : null);
    }

    /// <summary>Non-empty matches lying wholly in the range (a deleted or empty range means the whole snapshot).</summary>
    private static IEnumerable<Match> Matches(Regex regex, TextSnapshot snapshot, TextRange range)
    {
        bool whole = range.IsDeleted || range.IsZeroLength;
        int start = whole ? 0 : snapshot.Clamp(range.First), end = whole ? snapshot.Length : snapshot.Clamp(range.Last);
        for (Match m = regex.Match(snapshot.Text, start); m.Success && m.Index < end; m = m.NextMatch())
            if (m.Length > 0 && m.Index + m.Length <= end)
                yield return m;
    }

    private static Regex CreateRegex(EditorSearchOptions options)
    {
        if (string.IsNullOrEmpty(options?.FindText))
            return null;
        string pattern = options.UseRegularExpressions ? options.FindText : Regex.Escape(TextSnapshot.Normalize(options.FindText));
        if (options.MatchWholeWord)
            pattern = @"(?<![\p{L}\p{Nd}_])(?:" + pattern + @")(?![\p{L}\p{Nd}_])";
        try
        {
            return new Regex(pattern, RegexOptions.Multiline | RegexOptions.CultureInvariant
                | (options.MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase));
        }
        catch (ArgumentException)
        {
            return null;
        }
    }
}
