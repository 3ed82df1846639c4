/*
 * Describes lines from StartLine onward moving by Delta, together with the snapshot-change
 * arguments of the edit, all fixed at construction.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    using ActiproSoftware.Text;

    public class LinesShiftedEventArgs
    {
        public LinesShiftedEventArgs(int startLine, int delta, TextSnapshotChangedEventArgs e)
        {
            this.StartLine = startLine;
            this.Delta = delta;
            this.TextSnapshotChangedEventArgs = e;
        }

        public int StartLine { get; private set; }

        /// <summary>
        /// Signed; its sign carries the direction of the shift.
        /// </summary>
        public int Delta { get; private set; }

        public TextSnapshotChangedEventArgs TextSnapshotChangedEventArgs { get; private set; }
    }
}
