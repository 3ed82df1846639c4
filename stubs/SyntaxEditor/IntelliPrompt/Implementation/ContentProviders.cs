// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>Content given as a small HTML snippet (text, b, br, a href, img src).</summary>
    public class HtmlContentProvider : IContentProvider
    {
        private static readonly Regex Parts = new Regex("<(/?)(\\w+)([^>]*)>|[^<]+", RegexOptions.Compiled);

        public HtmlContentProvider(string htmlSnippet)
        {
            HtmlSnippet = htmlSnippet;
        }

        public string HtmlSnippet { get; }

        /// <summary>Returns the image for an img tag's source; the base has no image store.</summary>
        protected virtual System.Windows.Controls.Image GetImage(string source) => null;

        /// <summary>Builds the content for a tip: a text block with the snippet's runs, links and images.</summary>
        internal TextBlock GetContent()
        {
            var block = new TextBlock { TextWrapping = TextWrapping.Wrap };
            Hyperlink link = null;
            bool bold = false;
            foreach (Match m in Parts.Matches(HtmlSnippet ?? string.Empty))
            {
                InlineCollection inlines = link != null ? link.Inlines : block.Inlines;
                if (!m.Groups[2].Success)
                {
                    inlines.Add(new Run(WebUtility.HtmlDecode(m.Value)) { FontWeight = bold ? FontWeights.Bold : FontWeights.Normal });
                    continue;
                }
                bool closing = m.Groups[1].Length > 0;
                switch (m.Groups[2].Value.ToLowerInvariant())
                {
                    case "b":
                        bold = !closing;
                        break;
                    case "br":
                        inlines.Add(new LineBreak());
                        break;
                    case "img":
                        System.Windows.Controls.Image image = GetImage(GetAttribute(m.Groups[3].Value, "src"));
                        if (image != null)
                            inlines.Add(new InlineUIContainer(image) { BaselineAlignment = BaselineAlignment.Center });
                        break;
                    case "a":
                        link = null;
                        if (!closing && Uri.TryCreate(GetAttribute(m.Groups[3].Value, "href") ?? string.Empty, UriKind.RelativeOrAbsolute, out Uri uri))
                            block.Inlines.Add(link = new Hyperlink { NavigateUri = uri });
                        break;
                }
            }
            return block;
        }

        private static string GetAttribute(string attributes, string name)
        {
            Match m = Regex.Match(attributes, name + "\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value) : null;
        }
    }

    /// <summary>An image provider naming one of the framework's common images.</summary>
    public class CommonImageSourceProvider : IImageSourceProvider
    {
        public CommonImageSourceProvider(CommonImage image)
        {
            Image = image;
        }

        public CommonImage Image { get; }
    }

    /// <summary>An image provider holding an image source.</summary>
    public class DirectImageSourceProvider : IImageSourceProvider
    {
        public DirectImageSourceProvider(ImageSource imageSource)
        {
            ImageSource = imageSource;
        }

        public ImageSource ImageSource { get; }
    }
}
