/*
 * Adapts ISearchOperations to an editor document. Each call forwards the current option values and
 * public fields: find operations go to the document's current snapshot and replace operations go
 * to the document itself. Callers must set Document, SearchOptions and the range fields before
 * calling; a null Document throws NullReferenceException.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Searching;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using App.Editor;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public class DocumentSearchProvider : ISearchOperations
    {
        public int StartOffset;
        public TextRange SearchRange;
        public bool CanWrap;

        private EditorSearchOptions m_SearchOptions = null;
        public EditorSearchOptions SearchOptions
        {
            get { return m_SearchOptions; }
            set { m_SearchOptions = value; }
        }

        private IEditorDocument m_Document = null;
        public IEditorDocument Document
        {
            get { return m_Document; }
            set { m_Document = value; }
        }

        /// <summary>
        /// The search uses the snapshot current at call time, so it reflects the text as of this
        /// call. StartOffset and CanWrap control where the search begins and whether it wraps past
        /// the end.
        /// </summary>
        public ISearchResultSet FindNext()
        {
            return Document.CurrentSnapshot.FindNext(SearchOptions,
                StartOffset,
                CanWrap,
                SearchRange);
        }

        public ISearchResultSet FindAll()
        {
            return Document.CurrentSnapshot.FindAll(SearchOptions, SearchRange);
        }

        /// <summary>
        /// The single-replace path passes no range, so SearchRange does not limit it; only
        /// StartOffset and CanWrap are used.
        /// </summary>
        public ISearchResultSet Replace()
        {
            return Document.ReplaceNext(SearchOptions, StartOffset, CanWrap);
        }

        /// <summary>
        /// SearchRange is wrapped in a one-element array to fit the multi-range ReplaceAll
        /// overload.
        /// </summary>
        public ISearchResultSet ReplaceAll()
        {
            return Document.ReplaceAll(SearchOptions, new TextRange[] { SearchRange });
        }
    }
}
