// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using ActiproSoftware.Text.Implementation;

namespace ActiproSoftware.Text.Tagging.Implementation
{
    /// <summary>
    /// Merges the tags of every tagger of <typeparamref name="T"/> stored in a document's Properties. The taggers of
    /// that tag type that the document's language provides are created with the aggregator, so it hears their changes
    /// from the first one on.
    /// </summary>
    public class TagAggregator<T> : ITagAggregator<T> where T : ITag
    {
        private readonly ICodeDocument document;
        private readonly List<ITagger<T>> taggers = new List<ITagger<T>>();
        private bool disposed;

        public TagAggregator(ICodeDocument document)
        {
            this.document = document;
            if (document != null)
            {
                foreach (IDocumentTaggerProvider provider in SyntaxLanguage.GetServices<IDocumentTaggerProvider>(document.Language))
                {
                    if (typeof(ITagger<T>).IsAssignableFrom(provider.TaggerType))
                        provider.GetOrCreateTagger(document);
                }
            }
            this.FindTaggers();
        }

        public event EventHandler<TagsChangedEventArgs> TagsChanged;

        public IEnumerable<TagSnapshotRange<T>> GetTags(IEnumerable<TextSnapshotRange> snapshotRanges)
        {
            var ranges = new NormalizedTextSnapshotRangeCollection(snapshotRanges);
            if (ranges.Count == 0)
                yield break;
            this.FindTaggers();
            foreach (ITagger<T> tagger in this.taggers.ToArray())
            {
                IEnumerable<TagSnapshotRange<T>> tags = tagger.GetTags(ranges, null);
                if (tags == null)
                    continue;
                foreach (TagSnapshotRange<T> tag in tags)
                    yield return tag;
            }
        }

        public void Dispose()
        {
            this.disposed = true;
            foreach (ITagger<T> tagger in this.taggers)
                tagger.TagsChanged -= this.OnTaggerTagsChanged;
            this.taggers.Clear();
        }

        private void FindTaggers()
        {
            if (this.disposed || this.document?.Properties == null)
                return;
            foreach (object key in this.document.Properties.Keys)
            {
                if (this.document.Properties[key] is ITagger<T> tagger && !this.taggers.Contains(tagger))
                {
                    this.taggers.Add(tagger);
                    tagger.TagsChanged += this.OnTaggerTagsChanged;
                }
            }
        }

        private void OnTaggerTagsChanged(object sender, TagsChangedEventArgs e)
        {
            this.TagsChanged?.Invoke(this, e);
        }
    }
}
