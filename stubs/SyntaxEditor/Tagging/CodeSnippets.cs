// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt
{
    /// <summary>The descriptive data of a code snippet.</summary>
    public interface ICodeSnippetMetadata
    {
        string Title { get; }

        string Shortcut { get; }

        string Author { get; }

        string Description { get; }
    }

    /// <summary>A code snippet.</summary>
    public interface ICodeSnippet : ICodeSnippetMetadata
    {
        string CodeText { get; }
    }

    /// <summary>A folder of code snippets.</summary>
    public interface ICodeSnippetFolder
    {
        string Name { get; }

        ICollection<ICodeSnippetMetadata> Items { get; }

        ICollection<ICodeSnippetFolder> Folders { get; }
    }
}

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>A code snippet.</summary>
    public class CodeSnippet : ICodeSnippet
    {
        public string Title { get; set; } = string.Empty;

        public string Shortcut { get; set; } = string.Empty;

        public string Author { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public string CodeText { get; set; } = string.Empty;
    }

    /// <summary>A named folder of code snippets and sub-folders.</summary>
    public class CodeSnippetFolder : ICodeSnippetFolder
    {
        public CodeSnippetFolder(string name)
        {
            this.Name = name;
        }

        public string Name { get; }

        public ICollection<ICodeSnippetMetadata> Items { get; } = new List<ICodeSnippetMetadata>();

        public ICollection<ICodeSnippetFolder> Folders { get; } = new List<ICodeSnippetFolder>();
    }
}
