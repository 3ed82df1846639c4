/*
 * Repaints the editor synchronously: after invalidating it, an empty delegate is invoked at Render
 * priority, which blocks until the dispatcher has processed pending work at that priority,
 * including the repaint.
 */
using System;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

namespace App.Editor
{
    internal class RefreshEditorAction : EditActionBase
    {
        public override void Execute(IEditorView view)
        {
            SyntaxEditor syntaxEditor = view.SyntaxEditor;
            syntaxEditor.InvalidateVisual();
            syntaxEditor.Dispatcher.Invoke(new Action(delegate ()
            {
            }), DispatcherPriority.Render, null);
        }
    }
}
