using System;
using System.Collections.Generic;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Text.Utility;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    /// <summary>
    /// Tagger class responsible for dimming whole lines of a document.
    /// </summary>
    class DimmedTextTagger : TaggerBase<IClassificationTag>, ITagger<IClassificationTag>
    {
        private LineOffsetList _grayTextLineNumberCollection;

        /// <summary>
        /// Initializes a new instance of this class over the lines that the document's LineBreakPlan marks.
        /// </summary>
        public DimmedTextTagger(ICodeDocument document) : base(nameof(DimmedTextTagger), OrderingCache.GetFourOrderings(), document, true)
        {
            _grayTextLineNumberCollection = document.Properties[typeof(ColumnLineMarkDataExtrasProvider)] as LineOffsetList;
        }

        /// <summary>
        /// Returns an enumerable collection of the tags in the specified text snapshot ranges.
        /// </summary>
        /// <param name="snapshotRanges">The text snapshot ranges to iterate.</param>
        /// <param name="parameter">Optional tagger-specific configuration information.</param>
        /// <returns>An enumerable collection of the tags in the specified text snapshot ranges.</returns>
        public override IEnumerable<TagSnapshotRange<IClassificationTag>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter)
        {
            foreach (TextSnapshotRange snapshotRange in snapshotRanges)
            {
                ITextSnapshot textSnapshot = snapshotRange.Snapshot;
                // The starting line...
                int startLine = snapshotRange.StartPosition.Line;
                // The ending line...
                int endLine = (snapshotRange.EndPosition.Character == 0) ? snapshotRange.EndPosition.Line - 1 : snapshotRange.EndPosition.Line;
                int index = _grayTextLineNumberCollection.FindInsertionIndex(startLine);
                while (index >= 0 && index < _grayTextLineNumberCollection.Count)
                {
                    int lineNumber = _grayTextLineNumberCollection[index];
                    if (lineNumber > endLine)
                        break;

                    ILine line = textSnapshot.Lines[lineNumber];
                    yield return new TagSnapshotRange<IClassificationTag>(line.SnapshotRange, new ClassificationTag(MISAZAClassificationTypes.DimmedText));
                    index++;
                }
                textSnapshot = null;
            }
        }

        /// <summary>
        /// Forces tagger classifications to recalculate.
        /// </summary>
        public void RefreshTags()
        {
            this.OnTagsChanged(new TagsChangedEventArgs(this.Document.CurrentSnapshot.SnapshotRange));
        }
    }
}
