// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ActiproSoftware.Text.Lexing.Implementation
{
    /// <summary>Base class for lexers whose definition can be changed in batches.</summary>
    public abstract class MergableLexerBase : ILexer
    {
        public IDisposable CreateChangeBatch()
        {
            return new ChangeBatch();
        }

        private sealed class ChangeBatch : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }

    /// <summary>A lexer built from lexical states. The language definition is not available, so it starts empty.</summary>
    public class DynamicLexer : MergableLexerBase
    {
        public DynamicLexerCollection<DynamicLexicalState> LexicalStates { get; } =
            new DynamicLexerCollection<DynamicLexicalState>(key => new DynamicLexicalState(key));
    }

    /// <summary>Items keyed by string; looking up an absent key adds a new empty item with that key.</summary>
    public class DynamicLexerCollection<T> : IEnumerable<T>
    {
        private readonly List<KeyValuePair<string, T>> items = new List<KeyValuePair<string, T>>();
        private readonly Func<string, T> create;

        internal DynamicLexerCollection(Func<string, T> create)
        {
            this.create = create;
        }

        public T this[string key]
        {
            get
            {
                foreach (KeyValuePair<string, T> pair in this.items)
                {
                    if (pair.Key == key)
                        return pair.Value;
                }
                T item = this.create(key);
                this.items.Add(new KeyValuePair<string, T>(key, item));
                return item;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            foreach (KeyValuePair<string, T> pair in this.items)
                yield return pair.Value;
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    /// <summary>A lexical state.</summary>
    public class DynamicLexicalState
    {
        internal DynamicLexicalState(string key)
        {
            this.Key = key;
        }

        public string Key { get; }

        public string DefaultTokenKey { get; set; }

        public int DefaultTokenId { get; set; }

        public DynamicLexerCollection<DynamicLexicalPatternGroup> LexicalPatternGroups { get; } =
            new DynamicLexerCollection<DynamicLexicalPatternGroup>(key => new DynamicLexicalPatternGroup(key));

        public List<DynamicLexicalScope> LexicalScopes { get; } = new List<DynamicLexicalScope>();
    }

    /// <summary>A lexical scope delimited by a start and an end pattern group.</summary>
    public class DynamicLexicalScope
    {
        public DynamicLexicalPatternGroup StartLexicalPatternGroup { get; set; }

        public DynamicLexicalPatternGroup EndLexicalPatternGroup { get; set; }
    }

    /// <summary>A group of lexical patterns producing one token kind.</summary>
    public class DynamicLexicalPatternGroup
    {
        internal DynamicLexicalPatternGroup(string key)
        {
            this.Key = key;
        }

        public string Key { get; }

        public string TokenKey { get; set; }

        public int TokenId { get; set; }

        public List<DynamicLexicalPattern> Patterns { get; } = new List<DynamicLexicalPattern>();
    }

    /// <summary>A lexical pattern.</summary>
    public class DynamicLexicalPattern
    {
        public DynamicLexicalPattern(string pattern)
        {
            this.Pattern = pattern;
        }

        public string Pattern { get; }
    }
}
