/*
 * Extends the syntax editor's completion session so that document text changes are batched. The
 * first change starts a 20 ms dispatcher timer, and later text and selection changes only
 * overwrite the pending arguments. When the timer ticks, or on a Tab or Enter press, the latest
 * saved text change and then the latest selection change are replayed to the base session.
 * PopulateCompletionData fills the item list and builds a shared icon cache keyed by item type on
 * first use, and optional radio-button filters group item types into five categories. A commit
 * handler passed to Open is attached to Committed when the session opens and detached when it
 * closes.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.RegularExpressions;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CompletionSelection = ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.CompletionSelection;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// An <see cref="CompletionSession" /> for autocompletion.
    /// </summary>
    public class AutoCompletionSession : CompletionSession
    {
        /// <summary>
        /// Non-null only while a deferred update is pending, because the tick sets it back to null;
        /// its presence is what makes selection changes queue instead of passing straight through.
        /// </summary>
        private UpdateTimer                     m_dispatcher;
        /// <summary>
        /// Stored by Open, subscribed in OnOpened, then unsubscribed and cleared in OnClosed.
        /// </summary>
        private EventHandler                    m_commitHandler;
        /// <summary>
        /// Type lists captured by the filter predicates; they are filled only when the constructor
        /// is given showFilters true.
        /// </summary>
        private List<CompletionObjectType>      m_functionFilterTypes = new List<CompletionObjectType>();
        private List<CompletionObjectType>      m_macroFilterTypes = new List<CompletionObjectType>();
        private List<CompletionObjectType>      m_variableFilterTypes = new List<CompletionObjectType>();
        private List<CompletionObjectType>      m_typedefFilterTypes = new List<CompletionObjectType>();
        private List<CompletionObjectType>      m_miscFilterTypes = new List<CompletionObjectType>();
        /// <summary>
        /// Static, so it is shared by every session; it is filled once with an entry for every enum
        /// value, so lookups by a defined type always find a provider.
        /// </summary>
        private static Dictionary<CompletionObjectType, IImageSourceProvider> s_imageSourceProviders = new Dictionary<CompletionObjectType, IImageSourceProvider>();

        /// <summary>
        /// A <see cref="DispatcherTimer"/> that holds the pending editor updates.
        /// </summary>
        private class UpdateTimer : DispatcherTimer
        {
            /// <summary>
            /// Taken from the first text change only; later changes before the tick do not replace
            /// it.
            /// </summary>
            public SyntaxEditor                   Editor;
            public IEditorView                    View;
            /// <summary>
            /// Each of these two argument fields is overwritten by later events, so a tick replays
            /// only the most recent text change and the most recent selection change.
            /// </summary>
            public EditorSnapshotChangedEventArgs SnapshotArgs;
            public EditorViewSelectionEventArgs   SelectionArgs;
        }

        /// <summary>
        /// Creates a new instance of the AutocompletionSession class.
        /// </summary>
        public AutoCompletionSession(bool showFilters)
        {
            // Sets the character class pattern that decides which typed characters keep the
            // session going.
            AllowedCharacters     = new CharClass("A-Z&#95;&#9a;-&#9a;&#9c;-&#9d;&#9f;-&#ff;a-z0-9$#");
            // The newline is the only configured commit character.
            CommitCharacters      = new CharClass('\n');
            // The parameter assist subclass turns this back off.
            CanFilterUnmatchedItems = true;
            CanCommitWithoutPopup = false;

            if (showFilters)
            {
                InitializeFilters();
            }
        }

        /// <summary>
        /// Populates the data list with the provided completion items.
        /// </summary>
        /// <param name="completionItems">.</param>
        public void PopulateCompletionData( ICollection<CompletionData> completionItems )
        {
            // The icon cache is built only on the first call from any session.
            if (s_imageSourceProviders.Count == 0)
            {
                foreach (CompletionObjectType item in Enum.GetValues(typeof(CompletionObjectType)))
                {
                    IImageSourceProvider provider;
                    if (item == CompletionObjectType.Snippet)
                    {
                        provider = new CommonImageSourceProvider(CommonImage.SnippetColorized);
                    }
                    else
                    {
                        // Icon resources are looked up by the prefix plus the enum name, for
                        // example Function gives "CVFunction".
                        provider = new DirectImageSourceProvider(Manager.Instance.ResourceManager.GetImageResource("CV" + item.ToString()));
                    }

                    s_imageSourceProviders[item] = provider;
                }
            }

            // Clearing first means each call replaces the list rather than appending to it.
            Items.Clear();

            foreach (CompletionData item in completionItems)
            {
                Items.Add(item);
                // Indexing throws if an item carries a type value that is not a defined enum
                // member, since only defined values were cached.
                item.ImageSourceProvider = s_imageSourceProviders[item.Type];
            }

        }

        /// <summary>
        /// Sets the selected autcompletion item to the default selection state.
        /// </summary>
        public void SetDefaultSelection()
        {
            // Does nothing when there is no selection; only a Partial selection is promoted to
            // Selected, keeping the same item.
            if (Selection != null)
            {
                if (Selection.State == CompletionSelectionState.Partial)
                {
                    Selection = new CompletionSelection(Selection.Item, CompletionSelectionState.Selected);
                }
            }
        }

        /// <summary>
        /// Opens the session with the provided parameters and add the provided <see cref="EventHandler"/> to the <see cref="Committed" /> anonymous EventHandler.
        /// </summary>
        /// <param name="view">The view.</param>
        public void Open( IEditorView view, EventHandler commitHandler )
        {
            // OnOpened reads this field to subscribe the handler, so it has to be set before the
            // base Open.
            m_commitHandler = commitHandler;
            base.Open( view );
        }

        /// <summary>
        /// Initializes the autocompletion filters.
        /// </summary>
        private void InitializeFilters()
        {
            // Filter buttons get no icon.
            ImageSource emptyProvider = null;

            m_functionFilterTypes.Add(CompletionObjectType.Function);
            m_macroFilterTypes.Add(CompletionObjectType.Macro);
            m_variableFilterTypes.Add(CompletionObjectType.Variable);
            // Variables and parameters share one filter.
            m_variableFilterTypes.Add(CompletionObjectType.Parameter);
            m_typedefFilterTypes.Add(CompletionObjectType.Enum);
            m_typedefFilterTypes.Add(CompletionObjectType.Struct);
            m_typedefFilterTypes.Add(CompletionObjectType.Typedef);
            m_typedefFilterTypes.Add(CompletionObjectType.Union);
            m_miscFilterTypes.Add(CompletionObjectType.EnumMember);
            m_miscFilterTypes.Add(CompletionObjectType.StructOrUnionField);
            m_miscFilterTypes.Add(CompletionObjectType.Snippet);
            m_miscFilterTypes.Add(CompletionObjectType.Unknown);

            // Button labels come from the message manager and are cast to string.
            AddNewCompletionFilter((string)Manager.Instance.MessagesManager.AutoCompleteFilterFunctions, m_functionFilterTypes, emptyProvider);

            AddNewCompletionFilter((string)Manager.Instance.MessagesManager.AutoCompleteFilterMacros, m_macroFilterTypes, emptyProvider);

            AddNewCompletionFilter((string)Manager.Instance.MessagesManager.AutoCompleteFilterVariables, m_variableFilterTypes, emptyProvider);

            AddNewCompletionFilter((string)Manager.Instance.MessagesManager.AutoCompleteFilterTypedefs, m_typedefFilterTypes, emptyProvider);

            AddNewCompletionFilter((string)Manager.Instance.MessagesManager.AutoCompleteFilterMiscellaneous, m_miscFilterTypes, emptyProvider);
        }

        /// <summary>
        /// Adds a new completion filter to the session.
        /// </summary>
        /// <param name="filterDisplayText">The text of the filter button.</param>
        /// <param name="objectTypes">Completion items with these types pass the filter.</param>
        /// <param name="imageSource">The icon for the filter button.</param>
        private void AddNewCompletionFilter( string filterDisplayText, List<CompletionObjectType> objectTypes, ImageSource imageSource )
        {
            Filters.Add( new CompletionFilter( filterDisplayText, (session, item) =>
            {
                // Items with null Text pass every filter; for CompletionData this happens only
                // when both DisplayText and Identifier are null.
                if (item.Text == null)
                    return true;

                foreach (CompletionObjectType objectType in objectTypes)
                {
                    // The cast assumes every item is a CompletionData; any other item type throws
                    // InvalidCastException here.
                    if (((CompletionData)item).Type == objectType)
                        return true;
                }

                return false;
            } )
            {
                // All filters share one radio-button group, so only one category is active at a
                // time.
                DisplayMode = CompletionFilterDisplayMode.RadioButton,
                GroupName = "AutoCompleteFilterGroupName",
                ToolTip = filterDisplayText,
                Content = filterDisplayText
            }
            );
        }

        /// <summary>
        /// Defers the handling of a document text change until the update timer ticks.
        /// </summary>
        protected override void OnDocumentTextChanged( SyntaxEditor editor, EditorSnapshotChangedEventArgs e )
        {
            if (e == null)
            {
                throw new System.ArgumentNullException("e");
            }

            // Three keystrokes within 20 ms create one timer and lead to one base call, made with
            // the third keystroke's arguments.
            if (m_dispatcher == null)
            {
                m_dispatcher = new UpdateTimer();

                m_dispatcher.Interval = new TimeSpan(0, 0, 0, 0, 20);

                m_dispatcher.Editor = editor;
                m_dispatcher.Tick += new EventHandler( DispatcherTimer_Tick );

                m_dispatcher.Start();
            }
            m_dispatcher.SnapshotArgs = e;
        }

        /// <summary>
        /// Defers the handling of a selection change while a text change is pending.
        /// </summary>
        protected override void OnViewSelectionChanged( IEditorView view, EditorViewSelectionEventArgs e )
        {
            // While a text change is pending, the selection change is held so it is applied after
            // that text change; otherwise it goes to the base at once.
            if (m_dispatcher != null)
            {
                m_dispatcher.SelectionArgs = e;
                m_dispatcher.View = view;
            }
            else
            {
                base.OnViewSelectionChanged(view, e);
            }
        }

        /// <summary>
        /// Applies the pending updates before Tab or Enter is handled.
        /// </summary>
        protected override void OnViewKeyDown(IEditorView view, KeyEventArgs e)
        {
            // Pending updates are flushed before the base handles the key, so a commit acts on the
            // current text rather than on a stale item list.
            switch (e.Key)
            {
                case Key.Tab:
                    // Tab flushes only with no modifiers, while Enter flushes with no modifiers or
                    // with Ctrl; the key itself always reaches the base afterwards.
                    if (System.Windows.Input.Keyboard.Modifiers == ModifierKeys.None)
                    {
                        DispatcherTimer_Tick( this, EventArgs.Empty );
                    }
                    break;
                case Key.Enter:
                    switch (System.Windows.Input.Keyboard.Modifiers)
                    {
                        case ModifierKeys.None:
                        case ModifierKeys.Control:
                            DispatcherTimer_Tick(this, EventArgs.Empty);
                            break;
                    }
                    break;
            }

            base.OnViewKeyDown(view, e);
        }

        /// <summary>
        /// Called after the completion session has been opened.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnOpened( EventArgs e )
        {
            if (m_commitHandler != null)
            {
                // The handler is attached just before the base opened logic runs.
                Committed += m_commitHandler;
            }

            base.OnOpened( e );
        }

        /// <summary>
        /// Called after the completion session has been closed.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnClosed( System.ComponentModel.CancelEventArgs e )
        {
            // The base close logic runs first, and then the handler is detached and forgotten so
            // that a later session open does not subscribe it twice.
            base.OnClosed( e );

            if (m_commitHandler != null)
            {
                Committed -= m_commitHandler;
            }

            m_commitHandler = null;
        }

        /// <summary>
        /// Stops the update timer and applies the pending text and selection changes.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Called directly from OnViewKeyDown as well as by the timer, so with nothing pending
            // it does nothing.
            if (m_dispatcher != null)
            {
                // The timer is stopped and the field cleared before replaying, so any text change
                // raised during the base calls starts a fresh timer instead of changing this one.
                m_dispatcher.Stop();
                UpdateTimer savedDispatcher = m_dispatcher;
                m_dispatcher = null;

                // The text change is replayed before the selection change, matching the order in
                // which the editor reports them.
                if (savedDispatcher.SnapshotArgs != null)
                    base.OnDocumentTextChanged(savedDispatcher.Editor, savedDispatcher.SnapshotArgs);

                if (savedDispatcher.SelectionArgs != null)
                    base.OnViewSelectionChanged(savedDispatcher.View, savedDispatcher.SelectionArgs);
            }
        }
    }
}
