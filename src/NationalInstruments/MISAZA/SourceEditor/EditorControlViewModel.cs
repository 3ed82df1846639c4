/*
 * Presents editor preferences as bindable properties and raises PropertyChanged when a preference
 * changes. Zoom-level notifications are held back while the editor is hidden and sent once it
 * becomes visible again. Editor events arriving here are forwarded to an EditorControlViewHandlers
 * built from the same control. Dispose must be called to remove the preference subscription made
 * in the constructor.
 */
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using App.Editor;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Provides a viewmodel for the Source Code Editor Control.
    /// </summary>
    public class EditorControlViewModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Every property below reads its value from here on each get, so a property only refreshes
        /// in the view when PropertyChanged is raised for it.
        /// </summary>
        private Preferences _preferences;

        private EditorControl _editorControl;

        private EditorControlViewHandlers _viewHandlers;

        #region Preferences notifications

        /// <summary>
        /// Preference keys whose notification is deferred while the editor is not visible; the list
        /// holds only the zoom level.
        /// </summary>
        private List<string> _preferencesRepaintProperties;

        /// <summary>
        /// A set, so a key that changes several times while hidden is notified only once; pending
        /// keys are raised in sorted order.
        /// </summary>
        private SortedSet<string> _pendingPreferenceUpdates = new SortedSet<string>();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        public EditorDocument Document { get; private set; }

        /// <summary>
        /// Subscribes to preference changes; the subscription keeps this view model reachable from
        /// the preferences object until Dispose removes it.
        /// </summary>
        public EditorControlViewModel(EditorControl control, EditorDocument document, Preferences preferences)
        {
            this._preferencesRepaintProperties = new List<string>()
                {
                    "TextView.ZoomLevel"
                };
            _preferences = preferences;

            this.Document = document;
            this._editorControl = control;
            this._viewHandlers = new EditorControlViewHandlers(control);
            this._preferences.preferencesValueChangedEvent += new Preferences.PreferencesValueChangedHandler(this.PreferenceValueChanged);
        }

        public void Dispose()
        {
            // Removing a freshly created delegate works because delegates compare equal when their
            // target and method match.
            this._preferences.preferencesValueChangedEvent -= new Preferences.PreferencesValueChangedHandler(this.PreferenceValueChanged);
        }

        #region Preferences changes

        /// <summary>
        /// For example, a zoom change while the editor is hidden is queued and raised later by
        /// IsVisibleChanged, whereas a line-number change, or any change while the editor is
        /// visible, is raised at once.
        /// </summary>
        void PreferenceValueChanged(string prefKey, object value)
        {
            if (!_editorControl.codeEditor.IsVisible && this._preferencesRepaintProperties.Contains(prefKey))
                _pendingPreferenceUpdates.Add(prefKey);
            else
                this.NotifyChanges(prefKey);
        }

        // the view-model property that reads each preference, so that a changed preference reaches its binding
        private static readonly Dictionary<string, string> _propertyNamesByPreference = new Dictionary<string, string>
        {
            { Preferences.IndentationGuideVisiblePropKey, nameof(ShowIndentationGuides) },
            { Preferences.LineNumberVisiblePropKey, nameof(ShowLineNumbers) },
            { Preferences.LineGlyphVisiblePropKey, nameof(ShowLineIcons) },
            { Preferences.OverTypeModePropKey, nameof(OverwriteMode) },
            { Preferences.HighlightingStylesRegPropKey, nameof(HighlightingStyleRegistry) },
            { Preferences.ZoomLevelPropKey, nameof(ZoomLevel) },
            { Preferences.WhitespaceVisiblePropKey, nameof(IsWhitespaceVisible) },
            { Preferences.OutliningMarginVisiblePropKey, nameof(IsOutliningMarginVisible) },
            { Preferences.WordWrapEnabledPropKey, nameof(IsWordWrapEnabled) },
            { Preferences.WordWrapGlyphsVisiblePropKey, nameof(AreWordWrapGlyphsVisible) },
            { Preferences.CaretColorPropKey, nameof(CaretColor) }
        };

        /// <summary>
        /// Keys missing from the table are raised with the key string itself as the property name.
        /// </summary>
        private void NotifyChanges(string prefKey)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(_propertyNamesByPreference.TryGetValue(prefKey, out string propertyName) ? propertyName : prefKey));
        }

        /// <summary>
        /// Clearing after the loop ensures each queued key is raised once per visibility change.
        /// </summary>
        private void NotifyPendingChanges()
        {
            foreach (var key in _pendingPreferenceUpdates)
            {
                this.NotifyChanges(key);
            }
            
            _pendingPreferenceUpdates.Clear();
        }
        #endregion

        #region Properties

        public bool ShowIndentationGuides => 
            _preferences.GetEditorPreference<bool>(Preferences.IndentationGuideVisiblePropKey);

        public bool ShowLineNumbers => 
            _preferences.GetEditorPreference<bool>(Preferences.LineNumberVisiblePropKey);
        public bool ShowLineIcons => 
            _preferences.GetEditorPreference<bool>(Preferences.LineGlyphVisiblePropKey);
        public bool OverwriteMode => 
            _preferences.GetEditorPreference<bool>(Preferences.OverTypeModePropKey);

        public IHighlightingStyleRegistry HighlightingStyleRegistry =>
            _preferences.GetEditorPreference<IHighlightingStyleRegistry>(Preferences.HighlightingStylesRegPropKey);

        /// <summary>
        /// The setter stores the value through the preferences object and sets the editor's zoom
        /// animation duration to the preference default; OnMouseLeave later restores it to
        /// Automatic.
        /// </summary>
        public double ZoomLevel
        {
            get => _preferences.GetEditorPreference<double>(Preferences.ZoomLevelPropKey);
            set
            {
                _preferences.SetEditorPreference(Preferences.ZoomLevelPropKey, value);
                _editorControl.codeEditor.ZoomAnimationDuration = _preferences.DefaultZoomActivationDuration;
            }
        }

        public bool IsWhitespaceVisible =>
            _preferences.GetEditorPreference<bool>(Preferences.WhitespaceVisiblePropKey);

        public bool IsOutliningMarginVisible =>
            _preferences.GetEditorPreference<bool>(Preferences.OutliningMarginVisiblePropKey);

        /// <summary>
        /// Maps the boolean preference to a wrap mode: true gives WordWrapMode.Word and false gives
        /// WordWrapMode.None.
        /// </summary>
        public WordWrapMode IsWordWrapEnabled =>
            _preferences.GetEditorPreference<bool>(Preferences.WordWrapEnabledPropKey) ? WordWrapMode.Word : WordWrapMode.None;

        public bool AreWordWrapGlyphsVisible =>
            _preferences.GetEditorPreference<bool>(Preferences.WordWrapGlyphsVisiblePropKey);

        /// <summary>
        /// A new brush is built on every read from the stored integer colour value.
        /// </summary>
        public System.Windows.Media.Brush CaretColor =>
            new System.Windows.Media.SolidColorBrush(TextUtilities.ToColor(_preferences.GetEditorPreference<int>(Preferences.CaretColorPropKey), false));
        
        #endregion

        #region Control events

        /// <summary>
        /// The preference is read on each event, so changing it takes effect on the next paste;
        /// when it is true, the handler leaves the caret where the editor puts it.
        /// </summary>
        public void OnPasteDragDrop(object sender, PasteDragDropEventArgs e)
        {
            this._viewHandlers.OnPasteDragDrop(e, _preferences.GetEditorPreference<bool>(Preferences.AutomaticallyMoveCursorAfterPastePropKey));
        }

        public void OnDragEnter(object sender, DragEventArgs e) => this._viewHandlers.OnDragEnter(e);

        public void OnDragOver(object sender, DragEventArgs e) => this._viewHandlers.OnDragOver(e);

        public void OnDragLeave(object sender, DragEventArgs e) => this._viewHandlers.OnDragLeave(e);

        public void OnDrop(object sender, DragEventArgs e) => this._viewHandlers.OnDrop(e);

        public void OnPreviewKeyDown(object sender, KeyEventArgs e) => this._viewHandlers.OnPreviewKeyDown(e);

        public void OnLoaded(object sender, RoutedEventArgs e) => this._viewHandlers.OnLoaded(e);

        /// <summary>
        /// Only the change to visible flushes pending notifications; becoming hidden does nothing,
        /// so later changes queue up.
        /// </summary>
        public void IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (((SyntaxEditor)sender).IsVisible)
                NotifyPendingChanges();
        }

        public void ViewSplitAdded(object sender, RoutedEventArgs e)
        {
            this._viewHandlers.OnViewSplitAdded();
        }

        public void UpperViewClosed(object sender, System.EventArgs e)
        {
            this._viewHandlers.OnUpperViewClosed();
        }

        /// <summary>
        /// Function help and autocompletion are refreshed only when view lines were removed or
        /// translated, and their position is updated only if lines were removed. For example, a
        /// layout pass that translated three lines and removed none calls OnLayoutUpdated(false).
        /// </summary>
        public void LayoutUpdated(object sender, TextViewTextAreaLayoutEventArgs e)
        {
            var removedViewLines = e.RemovedViewLines as System.Collections.IList;
            var translatedViewLines = e.TranslatedViewLines as System.Collections.IList;
            
            if ((removedViewLines.Count > 0) || (translatedViewLines.Count > 0))
                this._viewHandlers.OnLayoutUpdated(removedViewLines.Count > 0);
        }

        /// <summary>
        /// Closes the active function help and autocompletion sessions when requested.
        /// </summary>
        /// <param name="closeAllBrowseInfoSessions">Whether all browseinfo sessions are to be closed.</param>
        public void FunctionHelpClosed(bool closeAllBrowseInfoSessions)
        {
            // Passing false updates or closes the sessions without moving them.
            if (closeAllBrowseInfoSessions)
                this._viewHandlers.OnLayoutUpdated(false);
        }

        public void CompletionSessionCommited(object sender, System.EventArgs e)
        {
            this._viewHandlers.OnCompletionSessionCommited(sender, e);
        }

        public void OnMouseLeave(object sender, MouseEventArgs e) => ((SyntaxEditor)sender).ZoomAnimationDuration = System.Windows.Duration.Automatic;

        #endregion
    }
}
