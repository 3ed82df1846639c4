/*
 * Carries two flags reporting whether a line-count limit and a line-length limit were exceeded,
 * set once in the constructor.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    public class LineLimitsExceededEventArgs
    {
        public LineLimitsExceededEventArgs(bool numLinesExceeded, bool lineLengthExceeded)
        {
            this.NumLinesExceeded = numLinesExceeded;
            this.LineLengthExcdeeded = lineLengthExceeded;
        }

        public bool NumLinesExceeded { get; private set; }

        public bool LineLengthExcdeeded { get; private set; }
    }
}
