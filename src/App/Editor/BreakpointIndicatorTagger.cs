using ActiproSoftware.Text;
using ActiproSoftware.Text.Tagging.Implementation;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    // tags the lines that hold breakpoints; the document's indicator manager adds and clears the tags
    internal class BreakpointIndicatorTagger : CollectionTagger<BreakpointIndicatorTag>
    {
        public BreakpointIndicatorTagger(ICodeDocument document) : base(nameof(BreakpointIndicatorTagger), OrderingCache.GetNineteenOrderings(), document, true)
        {
        }
    }
}
