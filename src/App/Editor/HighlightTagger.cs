using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    /// <summary>
    /// Tagger class responsible for highlighting the occurrences of a word, or the ranges the host found for it.
    /// </summary>
    internal class HighlightTagger : CollectionTagger<IClassificationTag>
    {
        public HighlightTagger(ICodeDocument document) : base(nameof(HighlightTagger), OrderingCache.GetMixedEighteenOrderings(), document, true)
        {
        }

        /// <summary>
        /// Highlights every whole-word occurrence of the word; an empty word removes the highlights.
        /// </summary>
        public void SetWordHighlight(string wordToHighlight)
        {
            ITextSnapshot snapshot = Document.CurrentSnapshot;
            using (CreateBatch())
            {
                Clear();
                if (string.IsNullOrEmpty(wordToHighlight))
                    return;
                foreach (Match match in Regex.Matches(snapshot.Text, @"(?<![\w$])" + Regex.Escape(wordToHighlight) + @"(?![\w$])"))
                    Add(new TextSnapshotRange(snapshot, match.Index, match.Index + match.Length), new ClassificationTag(MISAZAClassificationTypes.WordHighlight));
            }
        }

        /// <summary>
        /// Highlights the ranges found for the word, given per line as column ranges on that line.
        /// </summary>
        public void SetSemanticHighlight(SemanticHighlightRangesCollection semanticRanges, string wordToHighlight)
        {
            ITextSnapshot snapshot = Document.CurrentSnapshot;
            using (CreateBatch())
            {
                Clear();
                foreach (KeyValuePair<int, List<TextRange>> lineRanges in semanticRanges.Where(lineRanges => lineRanges.Key < snapshot.Lines.Count))
                {
                    int lineStart = snapshot.Lines[lineRanges.Key].StartOffset;
                    foreach (TextRange range in lineRanges.Value)
                        Add(new TextSnapshotRange(snapshot, lineStart + range.StartOffset, lineStart + range.EndOffset), new ClassificationTag(MISAZAClassificationTypes.SemanticHighlight));
                }
            }
        }

        /// <summary>
        /// Returns whether a highlight covers the position.
        /// </summary>
        public bool IsPositionHighlighted(TextPosition position)
        {
            ITextSnapshot snapshot = Document.CurrentSnapshot;
            int offset = snapshot.PositionToOffset(position);
            return GetTags(new NormalizedTextSnapshotRangeCollection(new TextSnapshotRange(snapshot, offset, offset)), null).Any();
        }
    }
}
