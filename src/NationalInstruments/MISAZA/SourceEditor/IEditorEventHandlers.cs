using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using ActiproSoftware.Windows.Controls.SyntaxEditor;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Implemented by the host: receives the events of an editor view (see Editor.CreateView).
    /// </summary>
    public interface IEditorEventHandlers
    {
        #region Pop-ups

        /// <summary>The user edited the value in the data tooltip: set the expression to the new value.</summary>
        void DataTooltipSendValueToDebugger(string expression, string newValue);

        void OnDataTooltipClose();

        /// <summary>A link of the function prototype tip (FunctionPrototypeData.ParamAssistLink or HelpLink) was clicked.</summary>
        void FunctionPrototypeRequestNavigate(object sender, RequestNavigateEventArgs e);

        void FunctionHelpWebBrowserNavigating(object sender, NavigatingCancelEventArgs e);

        #endregion

        #region Editor events

        void IsDocumentModifiedChanged(object sender, RoutedEventArgs e);

        void DocumentTextChanged(object sender, EditorSnapshotChangedEventArgs e);

        void ViewSelectionChanged(object sender, EditorViewSelectionEventArgs e);

        void GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e);

        void LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e);

        void ContextMenuOpening(object sender, ContextMenuEventArgs e);

        void PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e);

        void MouseMove(object sender, MouseEventArgs e);

        void PreviewMouseWheel(object sender, MouseWheelEventArgs e);

        void ActiveViewChanged(object sender, EditorViewChangedEventArgs e);

        void ViewSearch(object sender, EditorViewSearchEventArgs e);

        void ViewIsIncrementalSearchActiveChanged(object sender, TextViewEventArgs e);

        void DocumentTabSizeChanged(object sender, EventArgs e);

        /// <summary>A text change went past the allowed number of lines or line length.</summary>
        void LineLimitsExceeded(LineLimitsExceededEventArgs e);

        /// <summary>A text change was tried on the read-only document; set SupressReadOnlyFlag to let it through.</summary>
        void AttemptToChangeReadOnlyDocument(AttemptToChangeReadOnlyDocumentEventArgs e);

        void LinesDeleted(LinesDeletedEventArgs e);

        void LinesShifted(LinesShiftedEventArgs e);

        #endregion

        #region Drag and drop, keys

        /// <summary>keyState holds the MK_* flags; effects gets the DROPEFFECT flags.</summary>
        void OnDragEnter(IDataObject data, int keyState, out int effects);

        void OnDragOver(int keyState, out int effects);

        void OnDragLeave();

        void OnDrop(IDataObject data, int keyState, out int effects);

        /// <summary>A key is about to go to the editor; set e.Handled to keep it from the editor.</summary>
        void PreviewKeyDown(int virtualKey, bool alt, bool ctrl, bool shift, bool windows, KeyEventArgs e);

        #endregion
    }
}
