/*
 * Process-wide singleton, created on first access of Instance, that owns the editor list,
 * preferences, resource manager and a dynamically typed messages manager. Its constructor installs
 * a threaded parse request dispatcher, makes sure a WPF Application exists, and registers the dark
 * theme catalog while turning native themes off. Editors are created and destroyed only through
 * it, so its list is the set that InvalidateEditorViews redraws after a language changes its
 * lexer.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    using ActiproSoftware.Text;
    using ActiproSoftware.Text.Implementation;
    using ActiproSoftware.Text.Lexing;
    using ActiproSoftware.Text.Parsing;
    using ActiproSoftware.Text.Parsing.Implementation;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
    using ActiproSoftware.Windows.Themes;
    using System;
    using System.Collections.Generic;
    using System.Windows;

    public class Manager
    {
        private static Manager inst;

        private readonly List<Editor> editors = new List<Editor>();
        private readonly Preferences preferences = new Preferences();
        private readonly ResourceManager resourceManager = new ResourceManager();
        /// <summary>
        /// Typed as dynamic for callers; InitializeMessages casts it back to MessagesManager to
        /// call it.
        /// </summary>
        private readonly dynamic messagesManager = new MessagesManager();

        private Manager()
        {
            // Create and initialize the parse request dispatcher for each threaded use
            AmbientParseRequestDispatcherProvider.Dispatcher = new ThreadedParseRequestDispatcher();

            // Initialize the application
            if (Application.Current == null)
                new Application();

            // Register the MISAZA skin catalog - keyed by resource spec so
            // that we can turn off native themes completely.
            ThemeManager.RegisterThemeCatalog("CVIDARKMODE", new CustomThemeCatalog());
            ThemeManager.AreNativeThemesEnabled = false;
        }

        #region Properties

        public static Manager Instance
        {
            get
            {
                if (inst == null)
                    inst = new Manager();
                return inst;
            }
        }

        public List<Editor> Editors
        {
            get
            {
                return this.editors;
            }
        }

        public Preferences Preferences
        {
            get
            {
                return this.preferences;
            }
        }

        public ResourceManager ResourceManager
        {
            get
            {
                return this.resourceManager;
            }
        }

        public dynamic MessagesManager
        {
            get
            {
                return this.messagesManager;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Each new editor is added to the list so it takes part in view invalidation.
        /// </summary>
        public Editor CreateEditor()
        {
            Editor editor = new Editor(this);
            this.editors.Add(editor);
            return editor;
        }

        public void DestroyEditor(Editor editor)
        {
            // The editor is destroyed before it leaves the list.
            editor.Destroy();
            this.editors.Remove(editor);
        }

        public void DisposeParseRequestsDispatcher()
        {
            IParseRequestDispatcher dispatcher = AmbientParseRequestDispatcherProvider.Dispatcher;
            // The ambient dispatcher is cleared before disposal so nothing obtains a disposed
            // dispatcher; a second call finds null and does nothing.
            if (dispatcher != null)
            {
                AmbientParseRequestDispatcherProvider.Dispatcher = null;
                dispatcher.Dispose();
            }
        }

        public void InitializeMessages(List<string> messageList)
        {
            (this.MessagesManager as MessagesManager).InitializeMessages(messageList);
        }

        internal void InvalidateEditorViews(ISyntaxLanguage language)
        {
            foreach (Editor editor in this.editors)
            {
                // Compares the document's language with the caller's language instance and skips
                // editors without a view or with a hidden view.
                if (editor.Document.Language.Equals(language) && editor.View != null && editor.View.IsVisible)
                    editor.View.SyntaxEditor.InvalidateViews();
            }
        }
        #endregion
    }
}
