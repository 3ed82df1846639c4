// Stand-in for the editor framework, written from the project's calls.
using System.Windows;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

namespace ActiproSoftware.Text.Tagging.Implementation
{
    /// <summary>A tag that classifies text.</summary>
    public class ClassificationTag : IClassificationTag
    {
        public ClassificationTag(IClassificationType classificationType)
        {
            this.ClassificationType = classificationType;
        }

        public IClassificationType ClassificationType { get; }
    }

    /// <summary>A squiggle tag with a classification and a tooltip content provider.</summary>
    public class SquiggleTag : ISquiggleTag
    {
        public SquiggleTag(IClassificationType classificationType, IContentProvider contentProvider)
        {
            this.ClassificationType = classificationType;
            this.ContentProvider = contentProvider;
        }

        public IClassificationType ClassificationType { get; }

        public IContentProvider ContentProvider { get; }
    }

    /// <summary>Base class for indicator-margin tags.</summary>
    public abstract class IndicatorTagBase : IIndicatorTag
    {
        public IContentProvider ContentProvider { get; set; }

        /// <summary>Creates the glyph shown in the indicator margin (none by default).</summary>
        public virtual FrameworkElement CreateGlyph(IEditorViewLine viewLine, TagSnapshotRange<IIndicatorTag> tagRange, Rect bounds)
        {
            return null;
        }
    }

    /// <summary>A bookmark indicator.</summary>
    public class BookmarkIndicatorTag : IndicatorTagBase
    {
    }
}
