using ActiproSoftware.Text;
using ActiproSoftware.Text.Searching;
using ActiproSoftware.Windows.Controls.SyntaxEditor;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Runs the editor's find and replace requests on its document through a <see cref="DocumentSearchProvider"/>.
    /// </summary>
    public class TextSearchManager
    {
        private readonly DocumentSearchProvider m_searchProvider;

        public TextSearchManager(IEditorDocument document)
        {
            m_searchProvider = new DocumentSearchProvider { Document = document };
        }

        /// <summary>
        /// Sets the parameters of the next search. A search in the selection keeps the range of the selection
        /// it started from while <paramref name="selectedSearchStarted"/> is set, since each match is then selected.
        /// </summary>
        public void SetSearchParams(IEditorView view, bool wrap, bool matchCase, bool searchUp, bool selectedSearchStarted, bool inSelection,
            string findText, string replaceText, bool useRegex, bool wholeWord, int startOffset)
        {
            m_searchProvider.SearchOptions = new EditorSearchOptions
            {
                FindText = findText,
                ReplaceText = replaceText,
                MatchCase = matchCase,
                MatchWholeWord = wholeWord,
                UseRegularExpressions = useRegex,
                SearchUp = searchUp
            };
            m_searchProvider.CanWrap = wrap;
            m_searchProvider.StartOffset = startOffset;
            if (!inSelection || view == null)
                m_searchProvider.SearchRange = m_searchProvider.Document.CurrentSnapshot.TextRange;
            else if (!selectedSearchStarted)
                m_searchProvider.SearchRange = view.Selection.TextRange;
        }

        public ISearchResultSet FindNext()
        {
            return m_searchProvider.FindNext();
        }

        public ISearchResultSet FindAll()
        {
            return m_searchProvider.FindAll();
        }

        public ISearchResultSet ReplaceAll()
        {
            return m_searchProvider.ReplaceAll();
        }
    }
}
