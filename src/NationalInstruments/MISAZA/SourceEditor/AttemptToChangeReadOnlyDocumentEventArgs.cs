/*
 * Carries a flag that a handler can set when an edit targets a read-only document.
 */
namespace NationalInstruments.MISAZA.SourceEditor {
    public class AttemptToChangeReadOnlyDocumentEventArgs {
        /// <summary>
        /// Stays false unless a handler sets it.
        /// </summary>
        private bool supressReadOnlyFlag;

        public bool SupressReadOnlyFlag {
            get { return this.supressReadOnlyFlag; }
            set { this.supressReadOnlyFlag = value; }
        }
    }
}
