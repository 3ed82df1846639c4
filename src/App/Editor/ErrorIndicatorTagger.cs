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
    /// Base tagger class responsible for tagging documents with indicator lines.
    /// </summary>
    abstract class IndicatorTaggerBase : TaggerBase<IIndicatorTag>
    {
        private ErrorIndicatorLineList _errorIndicatorLineCollection;
        private ErrorIndicatorLineElement _errorIndicatorLineSearchToken;

        /// <summary>
        /// Gets whether the tagger is enabled.
        /// </summary>
        protected abstract bool IsEnabled { get; }

        /// <summary>
        /// Returns true if the line element should be included in tagging.
        /// </summary>
        protected abstract bool ShouldIndicate(ErrorIndicatorLineElement lineElement);

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public IndicatorTaggerBase(string key, IEnumerable<Ordering> orderings, ICodeDocument document, bool ignoreViewAggregation)
            : base(key, orderings, document, ignoreViewAggregation)
        {
            _errorIndicatorLineCollection = document.Properties[Constants.KeyErrorIndicatorLineElementCollection] as ErrorIndicatorLineList;
            _errorIndicatorLineSearchToken = new ErrorIndicatorLineElement(0);
        }

        /// <summary>
        /// Returns an enumerable collection of the tags in the specified text snapshot ranges.
        /// </summary>
        /// <param name="snapshotRanges">The text snapshot ranges to iterate.</param>
        /// <param name="parameter">Optional tagger-specific configuration information.</param>
        /// <returns>An enumerable collection of the tags in the specified text snapshot ranges.</returns>
        public override IEnumerable<TagSnapshotRange<IIndicatorTag>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter)
        {
            if (IsEnabled && _errorIndicatorLineCollection.Count > 0)
            {
                foreach (TextSnapshotRange snapshotRange in snapshotRanges)
                {
                    ITextSnapshot textSnapshot = snapshotRange.Snapshot;
                    int startLine = snapshotRange.StartPosition.Line;
                    int endLine = snapshotRange.EndPosition.Character == 0 && snapshotRange.StartPosition.Line != snapshotRange.EndPosition.Line ? snapshotRange.EndPosition.Line - 1 : snapshotRange.EndPosition.Line;
                    _errorIndicatorLineSearchToken.Line = startLine;
                    int index = _errorIndicatorLineCollection.FindInsertionIndex(_errorIndicatorLineSearchToken);
                    while (index >= 0 && index < _errorIndicatorLineCollection.Count)
                    {
                        int lineNumber = _errorIndicatorLineCollection[index].Line;
                        if (lineNumber > endLine)
                            break;

                        if (ShouldIndicate(_errorIndicatorLineCollection[index]))
                        {
                            ILine line = textSnapshot.Lines[lineNumber];
                            yield return new TagSnapshotRange<IIndicatorTag>(line.SnapshotRange, _errorIndicatorLineCollection[index].Tag);
                        }
                        index++;
                    }
                    textSnapshot = null;
                }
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

    /// <summary>
    /// Tagger class responsible for tagging documents with error indicator lines.
    /// </summary>
    class ErrorIndicatorTagger : IndicatorTaggerBase
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public ErrorIndicatorTagger(ICodeDocument document) : base(nameof(ErrorIndicatorTagger), OrderingCache.GetEightOrderings(), document, true)
        {
        }

        /// <summary>
        /// Returns true; this tagger is always enabled.
        /// </summary>
        protected override bool IsEnabled
        {
            get { return true; }
        }

        /// <summary>
        /// Returns true if the line element should be included in tagging.
        /// </summary>
        protected override bool ShouldIndicate(ErrorIndicatorLineElement lineElement)
        {
            return lineElement.Severity != ErrorIndicatorSeverity.Warning;
        }
    }

    /// <summary>
    /// Tagger class responsible for tagging documents with warning indicator lines.
    /// </summary>
    class WarningIndicatorTagger : IndicatorTaggerBase, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of this class, following the preference that shows the marks.
        /// </summary>
        public WarningIndicatorTagger(ICodeDocument document) : base(nameof(WarningIndicatorTagger), OrderingCache.GetNineOrderings(), document, true)
        {
            Manager.Instance.Preferences.preferencesValueChangedEvent += new Preferences.PreferencesValueChangedHandler(Preferences_PreferencesValueChanged);
        }

        /// <summary>
        /// Event handler invoked when a preferences value has changed.
        /// </summary>
        private void Preferences_PreferencesValueChanged(string preferenceName, object value)
        {
            if (preferenceName == Preferences.PreferenceShowIndicatorMarks)
                RefreshTags();
        }

        /// <summary>
        /// Closes this object and performs cleanup.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Called when the object has closed.
        /// </summary>
        protected override void OnClosed()
        {
            Manager.Instance.Preferences.preferencesValueChangedEvent -= new Preferences.PreferencesValueChangedHandler(Preferences_PreferencesValueChanged);
            base.OnClosed();
        }

        /// <summary>
        /// Returns true if the tagger is enabled.
        /// </summary>
        protected override bool IsEnabled
        {
            get { return Manager.Instance.Preferences.GetEditorPreference<bool>(Preferences.PreferenceShowIndicatorMarks); }
        }

        /// <summary>
        /// Returns true if the line element should be included in tagging.
        /// </summary>
        protected override bool ShouldIndicate(ErrorIndicatorLineElement lineElement)
        {
            return lineElement.Severity != ErrorIndicatorSeverity.Error;
        }
    }
}
