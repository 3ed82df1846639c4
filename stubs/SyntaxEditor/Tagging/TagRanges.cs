// Stand-in for the editor framework, written from the project's calls.
using System;

namespace ActiproSoftware.Text.Tagging
{
    /// <summary>A tag with its snapshot range.</summary>
    public class TagSnapshotRange<T> where T : ITag
    {
        public TagSnapshotRange(TextSnapshotRange snapshotRange, T tag)
        {
            this.SnapshotRange = snapshotRange;
            this.Tag = tag;
        }

        public TextSnapshotRange SnapshotRange { get; }

        public T Tag { get; }
    }

    /// <summary>A tag with its tracked version range.</summary>
    public class TagVersionRange<T> where T : ITag
    {
        public TagVersionRange(ITextVersionRange versionRange, T tag)
        {
            this.VersionRange = versionRange;
            this.Tag = tag;
        }

        public ITextVersionRange VersionRange { get; }

        public T Tag { get; }
    }

    /// <summary>Data for the TagsChanged event.</summary>
    public class TagsChangedEventArgs : EventArgs
    {
        public TagsChangedEventArgs(TextSnapshotRange snapshotRange)
        {
            this.SnapshotRange = snapshotRange;
        }

        public TextSnapshotRange SnapshotRange { get; }
    }
}
