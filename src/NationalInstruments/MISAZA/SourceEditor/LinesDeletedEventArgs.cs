/*
 * Describes a deleted range of lines and keeps the snapshot-change arguments it came from, so
 * handlers can read the underlying text change; all values are fixed by the constructor.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    using ActiproSoftware.Text;

    public class LinesDeletedEventArgs
    {
        public LinesDeletedEventArgs(int startLine, int endLine, bool startAndEndLineAreFullyMerged, TextSnapshotChangedEventArgs e)
        {
            this.StartLine = startLine;
            this.EndLine = endLine;
            this.StartAndEndLineAreFullyMerged = startAndEndLineAreFullyMerged;
            this.TextSnapshotChangedEventArgs = e;
        }

        public int StartLine { get; private set; }

        public int EndLine { get; private set; }

        /// <summary>
        /// Passed through as given; this type does not compute whether the two lines merged.
        /// </summary>
        public bool StartAndEndLineAreFullyMerged { get; private set; }

        public TextSnapshotChangedEventArgs TextSnapshotChangedEventArgs { get; private set; }
    }
}
