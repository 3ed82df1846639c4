// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>Reads code snippets from .snippet XML files (CodeSnippets/CodeSnippet/Header and Snippet/Code).</summary>
    public class CodeSnippetSerializer
    {
        public IEnumerable<ICodeSnippet> LoadFromFile(string path)
        {
            XDocument document = XDocument.Load(path);
            var snippets = new List<ICodeSnippet>();
            foreach (XElement element in document.Descendants().Where(e => e.Name.LocalName == "CodeSnippet"))
            {
                XElement header = Child(element, "Header");
                snippets.Add(new CodeSnippet
                {
                    Title = Text(Child(header, "Title")),
                    Shortcut = Text(Child(header, "Shortcut")),
                    Author = Text(Child(header, "Author")),
                    Description = Text(Child(header, "Description")),
                    CodeText = Text(Child(Child(element, "Snippet"), "Code")),
                });
            }
            return snippets;
        }

        private static XElement Child(XElement parent, string localName)
        {
            return parent?.Elements().FirstOrDefault(e => e.Name.LocalName == localName);
        }

        private static string Text(XElement element)
        {
            return element == null ? string.Empty : element.Value;
        }
    }
}
