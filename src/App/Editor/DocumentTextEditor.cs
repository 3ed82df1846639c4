using ActiproSoftware.Text.Implementation;
using System;

namespace App.Editor
{
    class DocumentTextEditor
    {
        private EditorDocument m_Document;
        private bool           m_Safe;
        private int            _m_count = 0;
        private int            _Count
        {
            get { return _m_count; }
            set { _m_count = value; }
        }

        public DocumentTextEditor(EditorDocument document, bool safe)
        {
            m_Document = document;
            m_Safe     = safe;
        }

        public int ChangeCount
        {
            get { return _m_count; }
        }

        public void AppendText2(string text)
        {
            m_Document.AppendText(ActiproSoftware.Text.TextChangeTypes.Custom, text, GetChangeOptions());
            _Count++;
        }

        public void InsertText2(int offset, string text)
        {
            m_Document.InsertText(ActiproSoftware.Text.TextChangeTypes.Custom, offset, text, GetChangeOptions());
            _Count++;
        }

        /// <summary>
        /// Replaces the existing text in the document at a specified range with a given new text.
        /// </summary>
        /// <param name="range">Range of text to replace.</param>
        /// <param name="text">Text to replace the range with.</param>
        public void ReplaceText2(ActiproSoftware.Text.TextRange range, string text)
        {
            m_Document.ReplaceText(ActiproSoftware.Text.TextChangeTypes.Custom, range, text, GetChangeOptions());
            _Count++;
        }

        /// <summary>
        /// Removes the text in the document at a specified range.
        /// </summary>
        /// <param name="range">Range of text to remove.</param>
        public void DeleteText2(ActiproSoftware.Text.TextRange range)
        {
            m_Document.DeleteText(ActiproSoftware.Text.TextChangeTypes.Custom, range, GetChangeOptions());
            _Count++;
        }

        private ActiproSoftware.Text.ITextChangeOptions GetChangeOptions()
        {
            if (_Count > 0)
                return this.m_Options;
            else if (m_Safe)
                return this.m_Options;
            else
                return null;
        }

        private TextChangeOptions _m_Options = new TextChangeOptions() { CanMergeIntoPreviousChange = true };
        private TextChangeOptions m_Options
        {
            get { return _m_Options; }
        }
    }
}
