/*
 * Supplies the example host's IEditorEventHandlers, the object Program passes to
 * Editor.CreateView. The only state it keeps is the window and the title that window had at
 * construction. The modified-flag handler always rebuilds the title from that saved text, so
 * repeated toggles never stack markers. The drag answers are constants, and the other handlers
 * leave each event to the editor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using NationalInstruments.MISAZA.SourceEditor;

namespace Example
{
    // The host's part of the editor's events: it marks the window title while the text is modified,
    // answers the copy effect to drags and drops (it inserts no dropped text itself) and lets every other
    // event take the editor's default course.
    internal class HostEventHandlers : IEditorEventHandlers
    {
        /// <summary>
        /// The value of DROPEFFECT_COPY among the Win32 drop-effect flags that the effects
        /// parameters carry.
        /// </summary>
        private const int DropEffectCopy = 1;
        private readonly Window m_window;
        /// <summary>
        /// This is read once, before any marker is added. If other code changes the title later,
        /// that change is replaced the next time the modified flag changes.
        /// </summary>
        private readonly string m_title;

        public HostEventHandlers(Window window)
        {
            m_window = window;
            m_title = window.Title;
        }

        /// <summary>
        /// The sender must be the SyntaxEditor, or the cast throws. With Program's title, a
        /// modified document shows "Source editor example *", and an unmodified one shows the plain
        /// title again.
        /// </summary>
        public void IsDocumentModifiedChanged(object sender, RoutedEventArgs e) =>
            m_window.Title = ((SyntaxEditor)sender).Document.IsModified ? m_title + " *" : m_title;

        /// <summary>
        /// keyState is never read, so holding Ctrl or Shift never changes the answer. Enter, over
        /// and drop all report copy.
        /// </summary>
        public void OnDragEnter(IDataObject data, int keyState, out int effects) => effects = DropEffectCopy;
        public void OnDragOver(int keyState, out int effects) => effects = DropEffectCopy;
        public void OnDrop(IDataObject data, int keyState, out int effects) => effects = DropEffectCopy;

        /// <summary>
        /// These empty bodies set nothing on their arguments. No event is marked handled, every key
        /// in PreviewKeyDown reaches the editor, and a change to the read-only document stays
        /// blocked because SupressReadOnlyFlag is never set.
        /// </summary>
        public void DataTooltipSendValueToDebugger(string expression, string newValue) { }
        public void OnDataTooltipClose() { }
        public void FunctionPrototypeRequestNavigate(object sender, RequestNavigateEventArgs e) { }
        public void FunctionHelpWebBrowserNavigating(object sender, NavigatingCancelEventArgs e) { }
        public void DocumentTextChanged(object sender, EditorSnapshotChangedEventArgs e) { }
        public void ViewSelectionChanged(object sender, EditorViewSelectionEventArgs e) { }
        public void GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) { }
        public void LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) { }
        public void ContextMenuOpening(object sender, ContextMenuEventArgs e) { }
        public void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) { }
        public void MouseMove(object sender, MouseEventArgs e) { }
        public void PreviewMouseWheel(object sender, MouseWheelEventArgs e) { }
        public void ActiveViewChanged(object sender, EditorViewChangedEventArgs e) { }
        public void ViewSearch(object sender, EditorViewSearchEventArgs e) { }
        public void ViewIsIncrementalSearchActiveChanged(object sender, TextViewEventArgs e) { }
        public void DocumentTabSizeChanged(object sender, EventArgs e) { }
        public void LineLimitsExceeded(LineLimitsExceededEventArgs e) { }
        public void AttemptToChangeReadOnlyDocument(AttemptToChangeReadOnlyDocumentEventArgs e) { }
        public void LinesDeleted(LinesDeletedEventArgs e) { }
        public void LinesShifted(LinesShiftedEventArgs e) { }
        public void OnDragLeave() { }
        public void PreviewKeyDown(int virtualKey, bool alt, bool ctrl, bool shift, bool windows, KeyEventArgs e) { }
    }
}
