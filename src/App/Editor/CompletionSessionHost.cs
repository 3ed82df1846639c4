/*
 * Keeps one auto-completion session and one parameter-assist session for reuse, and opens
 * whichever the caller asks for with the given completion data.
 */
namespace App.Editor {
    using ActiproSoftware.Windows.Controls.SyntaxEditor;
    using NationalInstruments.MISAZA.SourceEditor;
    using System;
    using System.Collections.Generic;

    class CompletionSessionHost {
        AutoCompletionSession autoSession = new AutoCompletionSession(true);
        ParamAssistCompletionSession paramAssistSession = new ParamAssistCompletionSession();

        public void ShowCompletion(IEditorView view, bool canCommitWithoutPopup, ICollection<CompletionData> completionData, bool useAutoCompletion, EventHandler handler) {
            // The parameter-assist session can be held in an AutoCompletionSession variable, so
            // both kinds go through the same setup steps below.
            AutoCompletionSession session = useAutoCompletion ? AutoCompletionSession : paramAssistSession;

            session.CanCommitWithoutPopup = canCommitWithoutPopup;
            session.PopulateCompletionData(completionData);
            // Data is filled in before the popup opens, and the default selection is applied only
            // after opening.
            session.Open(view, handler);
            session.SetDefaultSelection();
        }

        public AutoCompletionSession AutoCompletionSession { get { return autoSession; } }
        public ParamAssistCompletionSession ParamAssistCompletionSession { get { return paramAssistSession; } }
    }
}
