// Stand-in for the host's sibling assembly NationalInstruments.MISAZA.GUI.Wpf, written from the project's calls.
namespace NationalInstruments.MISAZA.GUI.Wpf
{
    /// <summary>Identifiers of the images the editor registers for its code snippets.</summary>
    public static class ActiproImageResourceIds
    {
        public const string CodeSnippets = "CodeSnippets";
        public const string CodeSnippetFolderClosed = "CodeSnippetFolderClosed";
    }
}
