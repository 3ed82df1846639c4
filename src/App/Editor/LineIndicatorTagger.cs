using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments;
using System.Windows.Media;

namespace App.Editor
{
    /// <summary>
    /// Options of the view's line indicators: the adornment layer they draw on.
    /// </summary>
    internal sealed class TaggerOptions
    {
        private static readonly TaggerOptions s_instance = new TaggerOptions();

        public static TaggerOptions GetInstance() => s_instance;

        public AdornmentLayerDefinition AdornmentLayer => EditorAdornmentLayers.AdornmentLayer;
    }

    /// <summary>
    /// Outlines in a view the text of the <typeparamref name="T"/> tags, filled with the background brush and
    /// bordered with the foreground brush that the subclass gives for each tag.
    /// </summary>
    internal abstract class LineIndicatorTagger<T> : TagAdornmentManager<T> where T : ITag
    {
        protected LineIndicatorTagger(IEditorView view, TaggerOptions options) : base(view, options.AdornmentLayer)
        {
        }

        protected abstract Brush GetBackgroundBrush(T tag);

        protected abstract Brush GetForegroundBrush(T tag);

        protected override Brush GetFillBrush(T tag) => GetBackgroundBrush(tag);

        protected override Brush GetStrokeBrush(T tag) => GetForegroundBrush(tag);
    }
}
