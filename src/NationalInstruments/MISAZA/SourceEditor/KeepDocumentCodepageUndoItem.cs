namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Keeps the editor's contents code page in step with the undo and redo of the text change that changed it.
    /// </summary>
    public class KeepDocumentCodepageUndoItem
    {
        private readonly Editor m_editor;
        private readonly int m_oldCodepage;
        private readonly int m_newCodepage;

        public KeepDocumentCodepageUndoItem(Editor editor, int oldCodepage, int newCodepage)
        {
            m_editor = editor;
            m_oldCodepage = oldCodepage;
            m_newCodepage = newCodepage;
        }

        public void Undo()
        {
            m_editor.ContentsCodepage = m_oldCodepage;
        }

        public void Redo()
        {
            m_editor.ContentsCodepage = m_newCodepage;
        }
    }
}
