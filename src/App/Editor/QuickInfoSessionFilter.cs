/*
 * A squiggle-tag quick-info provider that opens no session while a DataTooltipQuickInfoSession is
 * the open quick-info session. Otherwise the base provider decides.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    class QuickInfoSessionFilter : SquiggleTagQuickInfoProvider
    {
        protected override bool RequestSession(IEditorView view, object context)
        {
            // The as-cast gives null when the quick-info session is absent or of another type, and
            // in either case the base provider decides.
            DataTooltipQuickInfoSession dataTooltipQuickInfoSession = view.SyntaxEditor.IntelliPrompt.Sessions[IntelliPromptSessionTypes.QuickInfo] as DataTooltipQuickInfoSession;
            return dataTooltipQuickInfoSession == null && base.RequestSession(view, context);
        }
    }
}
