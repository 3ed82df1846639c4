// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>Base of the language services that open parameter-info sessions.</summary>
    public abstract class ParameterInfoProviderBase
    {
        protected ParameterInfoProviderBase()
        {
        }

        public abstract bool RequestSession(IEditorView view);
    }

    /// <summary>Base of the language services that open quick-info sessions for a context found at an offset.</summary>
    public abstract class QuickInfoProviderBase
    {
        protected QuickInfoProviderBase()
        {
        }

        protected virtual IEnumerable<Type> ContextTypes => Type.EmptyTypes;

        public virtual object GetContext(IEditorView view, int offset) => null;

        /// <summary>Opens a session for the context; canTrackMouse only matters to a mouse-tracking UI.</summary>
        public bool RequestSession(IEditorView view, object context, bool canTrackMouse) => view != null && RequestSession(view, context);

        protected abstract bool RequestSession(IEditorView view, object context);
    }

    /// <summary>Quick info for squiggles; the stand-in has no tip UI, so it opens nothing.</summary>
    public class SquiggleTagQuickInfoProvider : QuickInfoProviderBase
    {
        protected override bool RequestSession(IEditorView view, object context) => false;
    }

    /// <summary>Quick info for collapsed outlining regions; the stand-in has no tip UI, so it opens nothing.</summary>
    public class CollapsedRegionQuickInfoProvider : QuickInfoProviderBase
    {
        protected override bool RequestSession(IEditorView view, object context) => false;
    }

    /// <summary>Quick info for indicator-margin glyphs; the stand-in has no tip UI, so it opens nothing.</summary>
    public class IndicatorQuickInfoProvider : QuickInfoProviderBase
    {
        protected override bool RequestSession(IEditorView view, object context) => false;
    }
}
