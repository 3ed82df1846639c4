using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using System.Windows;
using System.Windows.Input;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public class EditorControlViewHandlers
    {
        #region Fields

        private EditorControl _editorControl;

        private TextPosition _lastCursorPosition;

        #endregion

        #region Constructor

        public EditorControlViewHandlers(EditorControl control) => this._editorControl = control;

        #endregion

        #region Pasting/Drag&Drop Code

        /// <summary>
        /// Called at the start and at the end of a paste or drag/drop operation in the document.
        /// Unless the caret should move to the end of the pasted text, the caret is put back
        /// to the position it had before the operation.
        /// </summary>
        /// <param name="e">A PasteDragDropEventArgs that contains the event data.</param>
        /// <param name="MoveToEndOfPastedText">Whether to move the caret to the end of text</param>
        public void OnPasteDragDrop(PasteDragDropEventArgs e, bool MoveToEndOfPastedText)
        {
            if (MoveToEndOfPastedText)
            {
                return;
            }

            IEditorView activeView = ((SyntaxEditor)e.Source).ActiveView;
            if (e.Action == PasteDragDropAction.BeginPasteDragDrop)
            {
                this._lastCursorPosition = activeView.Selection.FirstPosition;
                return;
            }
            if (e.Action != PasteDragDropAction.EndPasteDragDrop)
            {
                return;
            }
            // Put the caret back to the position saved before the operation
            activeView.Selection.SelectRange(new TextPositionRange(this._lastCursorPosition));
        }

        /// <summary>
        /// Handles the DragEnter event.
        /// Updates the drag and drop effected based on the current key state.
        /// </summary>
        /// <param name="e">The DragEventArgs.</param>
        public void OnDragEnter(DragEventArgs e)
        {
            if (!CanHandleCurrentDataFormat(e))
                return;

            int effects = (int)e.Effects;
            int keyState = (int)e.KeyStates;
            this._editorControl.EditorEventHandlers.OnDragEnter(e.Data, keyState, out effects);
            e.Effects = (DragDropEffects)effects;
            e.Handled = true;
        }

        /// <summary>
        /// Handles the DragOver event.
        /// Updates the drag and drop effected based on the current key state.
        /// </summary>
        /// <param name="e">The DragEventArgs.</param>
        public void OnDragOver(DragEventArgs e)
        {
            if (!CanHandleCurrentDataFormat(e))
                return;

            int effects = (int)e.Effects;
            int keyState = (int)e.KeyStates;
            this._editorControl.EditorEventHandlers.OnDragOver(keyState, out effects);
            e.Effects = (DragDropEffects)effects;
            e.Handled = true;
        }

        /// <summary>
        /// Handles the DragLeave event.
        /// </summary>
        /// <param name="e">The DragEventArgs.</param>
        public void OnDragLeave(DragEventArgs e)
        {
            if (!CanHandleCurrentDataFormat(e))
                return;

            this._editorControl.EditorEventHandlers.OnDragLeave();
            e.Handled = true;
        }

        /// <summary>
        /// Handles the Drop event.
        /// Updates the drag and drop effected based on the current key state.
        /// </summary>
        /// <param name="e">The DragEventArgs.</param>
        public void OnDrop(DragEventArgs e)
        {
            if (!CanHandleCurrentDataFormat(e))
                return;

            int effects = (int)e.Effects;
            int keyState = (int)e.KeyStates;
            this._editorControl.EditorEventHandlers.OnDrop(e.Data, keyState, out effects);
            e.Effects = (DragDropEffects)effects;
            e.Handled = true;
        }

        /// <summary>
        /// Checks if the MIME format can be handled by the editor.
        /// </summary>
        /// <param name="e">The DragEventArgs.</param>
        /// <returns>A value indicating whether the drag/drop MIME format can be handled.</returns>
        private bool CanHandleCurrentDataFormat(DragEventArgs e)
        {
            string[] formats = e.Data.GetFormats();
            return
                System.Array.IndexOf<string>(formats, CommonMIMETypes.TienFPSForDragDrop) < 0 &&
                System.Array.IndexOf<string>(formats, CommonMIMETypes.TienMessageForDrag) < 0;
        }

        #endregion

        #region Key handling

        public void OnPreviewKeyDown(KeyEventArgs e)
        {
            Key key = e.Key != Key.System ? e.Key : e.SystemKey;
            int virtualKey = KeyboardInputTranslator.KeyToVirtualKey(key);
            ModifierKeysFlags modifierKeysFlags = KeyboardInputTranslator.ModifierKeysToVirtualKeys(e.KeyboardDevice.Modifiers);
            this._editorControl.EditorEventHandlers.PreviewKeyDown(virtualKey, modifierKeysFlags.AltKeyPressed, modifierKeysFlags.CtrlKeyPressed, modifierKeysFlags.ShiftKeyPressed, modifierKeysFlags.WindowsKeyPressed, e);
        }

        #endregion

        #region Control events

        /// <summary>
        /// Called after a split view has been added.
        /// </summary>
        public void OnViewSplitAdded() => this._editorControl.RegisterEventHandlersForUpperView();

        /// <summary>
        /// Called after the upper view has been closed.
        /// </summary>
        public void OnUpperViewClosed() => this._editorControl.UnregisterEventHandlersForUpperView();

        /// <summary>
        /// Updates or closes the function help and autocompletion sessions.
        /// </summary>
        /// <param name="updatePosition">Whether the position of the browseinfo session needs to be updated.</param>
        public void OnLayoutUpdated(bool updatePosition)
        {
            this._editorControl.UpdateOrClosePrototypeSession(updatePosition);
            this._editorControl.UpdateOrCloseAutocompletionSession(updatePosition);
        }

        /// <summary>
        /// Called after a completion session is commited.
        /// </summary>
        /// <param name="sender">The object that is sending the event.</param>
        /// <param name="e">The data pertaining to the event.</param>
        public void OnCompletionSessionCommited(object sender, System.EventArgs e)
        {
            AutoCompletionSession completionSession = sender as AutoCompletionSession;
            if (completionSession.Selection == null)
                return;
            CompletionData selectedItem = completionSession.Selection.Item as CompletionData;
            if (selectedItem == null || selectedItem.Type != CompletionObjectType.Snippet)
                return;
            CodeSnippetSessionProvider service = this._editorControl.codeEditor.Document.Language.GetService<CodeSnippetSessionProvider>();
            if (service == null)
                return;
            service.CheckForShortcut(this._editorControl.codeEditor.ActiveView);
        }

        /// <summary>
        /// Runs the actions that were queued until the control is loaded.
        /// </summary>
        /// <param name="e">The data pertaining to the event.</param>
        public void OnLoaded(RoutedEventArgs e)
        {
            foreach (System.Action action in this._editorControl.PostLoadedActions)
                action.Invoke();
            this._editorControl.PostLoadedActions.Clear();
        }

        #endregion
    }
}
