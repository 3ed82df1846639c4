// Stand-in for the editor framework, written from the project's calls.

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt
{
    /// <summary>Provides content such as tooltip text.</summary>
    public interface IContentProvider
    {
    }
}

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>Provides plain text content.</summary>
    public class PlainTextContentProvider : IContentProvider
    {
        public PlainTextContentProvider(string text)
        {
            this.Text = text;
        }

        public string Text { get; set; }
    }
}
