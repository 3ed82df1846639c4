using System;
using System.Collections.Generic;
using NationalInstruments.MISAZA.SourceEditor;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;

namespace App.Editor
{
    // applies the editor preferences (undo levels, tab settings, outlining) to a document and keeps them up to date
    
    internal class EditorPreferenceBinder : IDisposable
    {
        delegate void SettingAction();

        private Preferences MISAZAPrefs;
        private EditorDocument editorDoc;
        private Dictionary<string, SettingAction> settingChangeHandlers = new Dictionary<string, SettingAction>();

        public EditorPreferenceBinder(EditorDocument doc, Preferences prefs)
        {
            this.MISAZAPrefs = prefs;
            this.editorDoc = doc;

            // doing this here means that we don't have to duplicate this initialization code in each 
            // file handler that uses it
            InitializeChangedHandlers();
            UpdateAllPreferences();
            // watch for changes so we can update any live views
            MISAZAPrefs.preferencesValueChangedEvent += this.PreferenceChanged;
        }

        public void Dispose()
        {
            // stop watching for changes
            MISAZAPrefs.preferencesValueChangedEvent -= this.PreferenceChanged;
        }

        private void InitializeChangedHandlers()
        {
            settingChangeHandlers.Add(Constants.UndoLevelsPref, UndoSettingChanged);
            settingChangeHandlers.Add(Constants.TabStopLengthPref, TabStopChanged);
            settingChangeHandlers.Add(Constants.AlwaysSpacesInsteadOfTabsPref, TabModeChanged);
            settingChangeHandlers.Add(Constants.EnableCodeOutlinerPref, EnableOutlineChanged);
        }

        // translate the two-argument change event into the handler registered for that preference
        void PreferenceChanged(string preferenceName, object value)
        {
            if (settingChangeHandlers.ContainsKey(preferenceName))
                settingChangeHandlers[preferenceName]();
        }

        #region update document options methods

        // set all the module properties based on the current preferences
        void UpdateAllPreferences()
        {
            foreach (KeyValuePair<string, SettingAction> kvp in settingChangeHandlers)
                kvp.Value();
        }

        void UndoSettingChanged()
        {
            int assignUndoLevel = MISAZAPrefs.GetEditorPreference<int>(Constants.UndoLevelsPref);

            editorDoc.UndoHistory.RedoStack.Capacity = assignUndoLevel;
            editorDoc.UndoHistory.UndoStack.Capacity = assignUndoLevel;
        }

        void TabStopChanged()
        {
            editorDoc.TabSize = MISAZAPrefs.GetEditorPreference<int>(Constants.TabStopLengthPref);
        }

        void TabModeChanged()
        {
            editorDoc.AutoConvertTabsToSpaces = MISAZAPrefs.GetEditorPreference<bool>(Constants.AlwaysSpacesInsteadOfTabsPref);
        }

        void EnableOutlineChanged()
        {
            IOutliningManager outliningManager = editorDoc.OutliningManager;

            if (outliningManager == null)
                return;

            bool outlineEnabled =  MISAZAPrefs.GetEditorPreference<bool>(Constants.EnableCodeOutlinerPref);
            bool currentState = outliningManager.ActiveMode != OutliningMode.None;

            if (outlineEnabled == currentState)
                return; // no need to update

            outliningManager.ActiveMode = outlineEnabled ? OutliningMode.Automatic : OutliningMode.None;
        }


        #endregion
    }
}
