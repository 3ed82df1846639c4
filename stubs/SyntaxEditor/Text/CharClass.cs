// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;

namespace ActiproSoftware.Text.RegularExpressions;

/// <summary>A set of characters made of single characters and ranges.</summary>
public class CharClass
{
    private readonly List<KeyValuePair<char, char>> ranges = new List<KeyValuePair<char, char>>();

    public CharClass() { }

    public CharClass(char c) => Add(c);

    /// <summary>Reads single characters and "a-b" ranges; a reversed range is taken with its ends swapped.</summary>
    public CharClass(string pattern)
    {
        pattern ??= string.Empty;
        for (int i = 0; i < pattern.Length; i++)
        {
            if (i + 2 < pattern.Length && pattern[i + 1] == '-')
            {
                Add(pattern[i], pattern[i + 2]);
                i += 2;
            }
            else
                Add(pattern[i]);
        }
    }

    public void Add(char c) => Add(c, c);

    public void Add(char from, char to) =>
        ranges.Add(from <= to ? new KeyValuePair<char, char>(from, to) : new KeyValuePair<char, char>(to, from));

    public bool Contains(char c) => ranges.Exists(r => r.Key <= c && c <= r.Value);
}
