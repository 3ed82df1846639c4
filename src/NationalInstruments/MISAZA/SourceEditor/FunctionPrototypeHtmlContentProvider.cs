using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using System.Windows.Media.Imaging;
using NationalInstruments.MISAZA.Shared;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Creates an image to go with the parameter Html.
    /// </summary>
    public class FunctionPrototypeHtmlContentProvider : HtmlContentProvider
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="htmlSnippet">The html to be written for this tip</param>
        public FunctionPrototypeHtmlContentProvider(string htmlSnippet) : base(htmlSnippet)
        {
        }

        /// <summary>
        /// Creates an image.
        /// </summary>
        /// <param name="source">name of the source image</param>
        /// <returns>An image.</returns>
        protected override Image GetImage(string source)
        {
            // The image is sized to a fixed 16 by 16 so each icon takes the same space beside the
            // parameter text, whatever size the bitmap resource has.
            Image image = new Image();
            // The source name from the html is passed unchanged to the shared resource manager,
            // which supplies the bitmap.
            BitmapSource bitmapImage = Manager.Instance.ResourceManager.GetImageResource(source);
            image.Source = bitmapImage;
            image.Height = 16;
            image.Width = 16;

            return image;
        }
    }
}
