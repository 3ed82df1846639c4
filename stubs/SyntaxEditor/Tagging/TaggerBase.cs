// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using ActiproSoftware.Text.Utility;

namespace ActiproSoftware.Text.Tagging.Implementation
{
    /// <summary>Base class for taggers of a code document.</summary>
    public abstract class TaggerBase<T> : ITagger<T> where T : ITag
    {
        protected TaggerBase(string key, IEnumerable<Ordering> orderings, ICodeDocument document, bool isForLanguage)
        {
            this.Key = key;
            this.Orderings = orderings ?? Array.Empty<Ordering>();
            this.Document = document;
        }

        public string Key { get; }

        public IEnumerable<Ordering> Orderings { get; }

        public ICodeDocument Document { get; }

        public event EventHandler<TagsChangedEventArgs> TagsChanged;

        public abstract IEnumerable<TagSnapshotRange<T>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter);

        protected virtual void OnTagsChanged(TagsChangedEventArgs e)
        {
            this.TagsChanged?.Invoke(this, e);
        }

        public void Close()
        {
            this.OnClosed();
        }

        protected virtual void OnClosed()
        {
        }
    }
}
