// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;
using System.Windows.Media;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting
{
    /// <summary>Line style of a highlighting border.</summary>
    public enum HighlightingStyleLineStyle { Solid }

    /// <summary>How text of one classification type is drawn.</summary>
    public interface IHighlightingStyle
    {
        Brush Foreground { get; set; }
        Brush Background { get; set; }
        Brush BorderBrush { get; set; }
        HighlightingStyleLineStyle BorderStyle { get; set; }
        string FontFamilyName { get; set; }
        double FontSize { get; set; }
    }

    /// <summary>Maps classification types to highlighting styles.</summary>
    public interface IHighlightingStyleRegistry
    {
        /// <summary>The registered classification type with this key, or null.</summary>
        IClassificationType this[string key] { get; }

        /// <summary>The style registered for this classification type, or null.</summary>
        IHighlightingStyle this[IClassificationType classificationType] { get; }

        /// <summary>Registers a style, replacing any earlier registration of the same type key.</summary>
        void Register(IClassificationType classificationType, IHighlightingStyle style);
    }
}

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation
{
    /// <summary>A highlighting style with settable parts.</summary>
    public class HighlightingStyle : IHighlightingStyle
    {
        public Brush Foreground { get; set; }
        public Brush Background { get; set; }
        public Brush BorderBrush { get; set; }
        public HighlightingStyleLineStyle BorderStyle { get; set; }
        public string FontFamilyName { get; set; }
        public double FontSize { get; set; }
    }

    /// <summary>A registry of highlighting styles keyed by classification type key.</summary>
    public class HighlightingStyleRegistry : IHighlightingStyleRegistry
    {
        private readonly Dictionary<string, KeyValuePair<IClassificationType, IHighlightingStyle>> entries =
            new Dictionary<string, KeyValuePair<IClassificationType, IHighlightingStyle>>();

        public string Description { get; set; }

        public IClassificationType this[string key] =>
            key != null && entries.TryGetValue(key, out var entry) ? entry.Key : null;

        public IHighlightingStyle this[IClassificationType classificationType] =>
            classificationType?.Key != null && entries.TryGetValue(classificationType.Key, out var entry) ? entry.Value : null;

        public void Register(IClassificationType classificationType, IHighlightingStyle style)
        {
            if (classificationType?.Key == null) return;
            entries[classificationType.Key] = new KeyValuePair<IClassificationType, IHighlightingStyle>(classificationType, style);
        }
    }
}
