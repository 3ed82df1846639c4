/*
 * Supplies outlining regions from the parse result's data and refreshes them whenever parse data
 * changes.
 */
namespace App.Editor {
    using ActiproSoftware.Text;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;

    class CodeOutliner : IOutliner {
        public AutomaticOutliningUpdateTrigger UpdateTrigger => AutomaticOutliningUpdateTrigger.ParseDataChanged;

        public IOutliningSource GetOutliningSource(ITextSnapshot snapshot) {
            if (snapshot.Document is ICodeDocument document && (document.ParseData as ParseResult)?.Data is SnapshotSource source) {
                // Parse data may belong to an older snapshot, so the source is translated to the
                // requested one first.
                source.TranslateTo(snapshot);
                return source;
            } else
                return null;
        }
    }
}
