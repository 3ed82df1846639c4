using ActiproSoftware.Text;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Immutable record of one diagnostic; every field is set once in the constructor, so an
    /// instance can be shared between the editor's marking and reporting code without copying.
    /// </summary>
    public class DiagnosticInfo
    {
        readonly TextRange range;
        readonly DiagSeverity severity;
        readonly string message;
        readonly int startOffset;
        readonly int endOffset;

        /// <summary>
        /// Internal, so only this assembly creates diagnostics; offsets are stored as given,
        /// unchecked.
        /// </summary>
        internal DiagnosticInfo(int startOffset, int endOffset, DiagSeverity severity, string message)
        {
            // The range and the raw offsets are both kept from the same two arguments, so Range
            // always spans exactly StartOffset to EndOffset; change them together.
            range = new TextRange(startOffset, endOffset);
            this.severity = severity;
            this.message = message;
            this.startOffset = startOffset;
            this.endOffset = endOffset;
        }

        /// <summary>
        /// Gets the text range for the diagnostic.
        /// </summary>
        public TextRange Range
        {
            get { return range; }
        }

        /// <summary>
        /// Gets the severity of the diagnostic.
        /// </summary>
        public DiagSeverity Severity
        {
            get { return severity; }
        }

        /// <summary>
        /// Gets the message reported for the diagnostic.
        /// </summary>
        public string Message
        {
            get { return message; }
        }

        /// <summary>
        /// Gets the start offset for the diagnostic region.
        /// </summary>
        public int StartOffset
        {
            get { return startOffset; }
        }

        /// <summary>
        /// Gets the end offset for the diagnostic region.
        /// </summary>
        public int EndOffset
        {
            get { return endOffset; }
        }
    }
}
