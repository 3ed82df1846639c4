// Stand-in for the editor framework, written from the project's calls.
using System.Collections;
using System.Collections.Generic;

namespace ActiproSoftware.Text
{
    /// <summary>Sorted text snapshot ranges with overlapping and touching ranges merged.</summary>
    public class NormalizedTextSnapshotRangeCollection : IReadOnlyList<TextSnapshotRange>
    {
        private readonly List<TextSnapshotRange> ranges = new List<TextSnapshotRange>();

        public NormalizedTextSnapshotRangeCollection(TextSnapshotRange range)
            : this(new[] { range })
        {
        }

        public NormalizedTextSnapshotRangeCollection(IEnumerable<TextSnapshotRange> ranges)
        {
            if (ranges == null)
                return;
            ITextSnapshot snapshot = null;
            var items = new List<TextSnapshotRange>();
            foreach (TextSnapshotRange r in ranges)
            {
                if (r.IsDeleted || r.Snapshot == null)
                    continue;
                if (snapshot == null)
                    snapshot = r.Snapshot;
                items.Add(r.Snapshot == snapshot ? r : r.TranslateTo(snapshot, TextRangeTrackingModes.Default));
            }
            items.Sort((a, b) => a.StartOffset != b.StartOffset ? a.StartOffset.CompareTo(b.StartOffset) : a.EndOffset.CompareTo(b.EndOffset));
            foreach (TextSnapshotRange r in items)
            {
                int last = this.ranges.Count - 1;
                if (last >= 0 && r.StartOffset <= this.ranges[last].EndOffset)
                {
                    if (r.EndOffset > this.ranges[last].EndOffset)
                        this.ranges[last] = new TextSnapshotRange(snapshot, this.ranges[last].StartOffset, r.EndOffset);
                }
                else
                {
                    this.ranges.Add(r);
                }
            }
        }

        public int Count => this.ranges.Count;

        public TextSnapshotRange this[int index] => this.ranges[index];

        public IEnumerator<TextSnapshotRange> GetEnumerator() => this.ranges.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.ranges.GetEnumerator();
    }
}
