// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;

namespace ActiproSoftware.Text.Tagging.Implementation
{
    /// <summary>Manages the line indicators (bookmarks, breakpoints...) of a document.</summary>
    public class IndicatorManager
    {
        internal const TextRangeTrackingModes LineTrackingModes = (TextRangeTrackingModes)20;

        private readonly ICodeDocument document;

        public IndicatorManager(ICodeDocument document)
        {
            this.document = document;
            this.Bookmarks = new IndicatorTagCollection<BookmarkIndicatorTagger, BookmarkIndicatorTag>(document);
        }

        public IndicatorTagCollection<BookmarkIndicatorTagger, BookmarkIndicatorTag> Bookmarks { get; }

        public TagVersionRange<TTag> Add<TTagger, TTag>(ITextSnapshotLine line, TTag tag)
            where TTagger : CollectionTagger<TTag> where TTag : IIndicatorTag
        {
            return new IndicatorTagCollection<TTagger, TTag>(this.document).Add(line, tag);
        }

        public void Clear<TTagger, TTag>()
            where TTagger : CollectionTagger<TTag> where TTag : IIndicatorTag
        {
            new IndicatorTagCollection<TTagger, TTag>(this.document).Clear();
        }
    }

    /// <summary>Line indicators kept by the document's tagger of type <typeparamref name="TTagger"/>.</summary>
    public class IndicatorTagCollection<TTagger, TTag>
        where TTagger : CollectionTagger<TTag> where TTag : IIndicatorTag
    {
        private readonly ICodeDocument document;

        internal IndicatorTagCollection(ICodeDocument document)
        {
            this.document = document;
        }

        /// <summary>Adds a tag that tracks the given line.</summary>
        public TagVersionRange<TTag> Add(ITextSnapshotLine line, TTag tag)
        {
            TTagger tagger = this.GetTagger();
            if (tagger == null || line == null)
                return null;
            return tagger.Add(new TagVersionRange<TTag>(line.SnapshotRange.ToVersionRange(IndicatorManager.LineTrackingModes), tag));
        }

        /// <summary>Returns the tags whose tracked range now starts on the given line.</summary>
        public IEnumerable<TagVersionRange<TTag>> GetInstances(ITextSnapshotLine line)
        {
            var result = new List<TagVersionRange<TTag>>();
            TTagger tagger = this.GetTagger();
            if (tagger == null || line == null)
                return result;
            foreach (TagVersionRange<TTag> item in tagger.Items)
            {
                if (item.VersionRange == null || (object)item.VersionRange.Document != line.Snapshot.Document)
                    continue;
                TextSnapshotRange r = item.VersionRange.Translate(line.Snapshot);
                if (!r.IsDeleted && r.StartPosition.Line == line.Index)
                    result.Add(item);
            }
            return result;
        }

        public bool Remove(TTag tag)
        {
            TTagger tagger = this.GetTagger();
            return tagger != null && tagger.Remove(tag);
        }

        public void Clear()
        {
            this.GetTagger()?.Clear();
        }

        /// <summary>Finds the tagger in the document's Properties, else through the language's
        /// CodeDocumentTaggerProvider service, else creates it the way that provider would.</summary>
        private TTagger GetTagger()
        {
            if (this.document == null)
                return null;
            object value;
            if (this.document.Properties.TryGetValue(typeof(TTagger), out value) && value is TTagger tagger)
                return tagger;
            CodeDocumentTaggerProvider<TTagger> provider = this.document.Language?.GetService<CodeDocumentTaggerProvider<TTagger>>();
            if (provider != null)
                return provider.GetTagger<TTag>(this.document) as TTagger;
            return CodeDocumentTaggerProvider<TTagger>.GetOrCreate(this.document, typeof(TTagger));
        }
    }
}
