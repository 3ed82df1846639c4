using ActiproSoftware.Text.Implementation;
using System;

namespace App.Editor
{
    class DocumentTextEditor
    {
        private EditorDocument m_Document;
        private bool           m_FirstTextChangeIsMergeable;
        private int            m_Count = 0;

        public DocumentTextEditor(EditorDocument document, bool firstTextChangeIsMergeable)
        {
            m_Document = document;
            m_FirstTextChangeIsMergeable = firstTextChangeIsMergeable;
        }

        public int ChangeCount
        {
            get { return m_Count; }
        }

        public void AppendText(string text)
        {
            m_Document.AppendText(ActiproSoftware.Text.TextChangeTypes.Custom, text, GetChangeOptions());
            m_Count++;
        }

        public void InsertText(int offset, string text)
        {
            m_Document.InsertText(ActiproSoftware.Text.TextChangeTypes.Custom, offset, text, GetChangeOptions());
            m_Count++;
        }

        /// <summary>
        /// Replaces the existing text in the document at a specified range with a given new text.
        /// </summary>
        /// <param name="range">Range of text to replace.</param>
        /// <param name="text">Text to replace the range with.</param>
        public void ReplaceText(ActiproSoftware.Text.TextRange range, string text)
        {
            m_Document.ReplaceText(ActiproSoftware.Text.TextChangeTypes.Custom, range, text, GetChangeOptions());
            m_Count++;
        }

        /// <summary>
        /// Removes the text in the document at a specified range.
        /// </summary>
        /// <param name="range">Range of text to remove.</param>
        public void DeleteText(ActiproSoftware.Text.TextRange range)
        {
            m_Document.DeleteText(ActiproSoftware.Text.TextChangeTypes.Custom, range, GetChangeOptions());
            m_Count++;
        }

        private ActiproSoftware.Text.ITextChangeOptions GetChangeOptions()
        {
            if (m_Count > 0)
                return this.m_Options;
            else if (m_FirstTextChangeIsMergeable)
                return this.m_Options;
            else
                return null;
        }

        private TextChangeOptions m_Options = new TextChangeOptions() { CanMergeIntoPreviousChange = true };
    }
}
