namespace NationalInstruments.MISAZA.SourceEditor
{
    public partial class Editor
    {
        /// <summary>Key of the document property that holds whether the document is read-only.</summary>
        public const string ReadOnlyKey = "ReadOnly";

        /// <summary>Key of the document property that holds the code page of the document's contents.</summary>
        public const string ContentsCodepageKey = "ContentsCodepage";
    }
}
