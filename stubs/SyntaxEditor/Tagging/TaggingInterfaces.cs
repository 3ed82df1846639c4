// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

namespace ActiproSoftware.Text.Tagging
{
    /// <summary>A tag attached to a range of text.</summary>
    public interface ITag
    {
    }

    /// <summary>Provides tags of type <typeparamref name="T"/> for text ranges.</summary>
    public interface ITagger<T> where T : ITag
    {
        event EventHandler<TagsChangedEventArgs> TagsChanged;

        IEnumerable<TagSnapshotRange<T>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter);
    }

    /// <summary>Merges the tags of several taggers.</summary>
    public interface ITagAggregator<T> : IDisposable where T : ITag
    {
        event EventHandler<TagsChangedEventArgs> TagsChanged;

        IEnumerable<TagSnapshotRange<T>> GetTags(IEnumerable<TextSnapshotRange> snapshotRanges);
    }

    /// <summary>A tag that classifies text.</summary>
    public interface IClassificationTag : ITag
    {
        IClassificationType ClassificationType { get; }
    }

    /// <summary>A tag shown as a squiggle line.</summary>
    public interface ISquiggleTag : ITag
    {
        IClassificationType ClassificationType { get; }

        IContentProvider ContentProvider { get; }
    }

    /// <summary>A tag shown in the indicator margin.</summary>
    public interface IIndicatorTag : ITag
    {
    }
}
