using ActiproSoftware.Text.Searching;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// The search operations that can be run on a document.
    /// </summary>
    public interface ISearchOperations
    {
        ISearchResultSet FindNext();
        ISearchResultSet FindAll();
        ISearchResultSet Replace();
        ISearchResultSet ReplaceAll();
    }
}
