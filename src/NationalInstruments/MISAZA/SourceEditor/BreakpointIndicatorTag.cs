/*
 * Renders the indicator-margin glyph for a breakpoint. A plain breakpoint is drawn as a diamond
 * and a conditional one as a rounded square, both outlined with the frame style's brush. The fill
 * comes from the view's highlighting style registry and depends on whether the breakpoint is
 * enabled. CreateGlyph picks the shape and remembers the last nonzero bounds width on the
 * instance, so a later call with zero width still gets a sized glyph.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public class BreakpointIndicatorTag : IndicatorTagBase
    {
        /// <summary>
        /// Last nonzero bounds width passed to CreateGlyph. It stays 0 until some call supplies a
        /// real width.
        /// </summary>
        private double m_GlyphSize;
        private bool m_IsEnabled;
        private bool m_IsConditional;

        public bool IsEnabled
        {
            get { return m_IsEnabled; }
            set { m_IsEnabled = value; }
        }

        public bool IsConditional
        {
            get { return m_IsConditional; }
            set { m_IsConditional = value; }
        }

        public BreakpointIndicatorTag(bool isConditional, bool isEnabled = true)
        {
            this.IsConditional = isConditional;
            this.IsEnabled = isEnabled;

        }

        /// <summary>
        /// The glyph is sized from the bounds, with the cached width standing in when the supplied
        /// width is 0.
        /// </summary>
        public override FrameworkElement CreateGlyph(ActiproSoftware.Windows.Controls.SyntaxEditor.IEditorViewLine viewLine, ActiproSoftware.Text.Tagging.TagSnapshotRange<ActiproSoftware.Text.Tagging.IIndicatorTag> tagRange, Rect bounds)
        {
            FrameworkElement result;
            Rect newBounds = bounds;
            if (newBounds.Width == 0)
            {
               newBounds.Width = m_GlyphSize;
            }

            if (this.IsConditional)
            {
                result = CreateConditionalGlyph(newBounds, viewLine.View.HighlightingStyleRegistry);
            }
            else
            {
                result = CreateBreakpointGlyph(newBounds, viewLine.View.HighlightingStyleRegistry);
            }

            // The cache is updated only after drawing, from the incoming bounds. For example, a
            // first call with width 16 draws at 16 and caches 16; a later call with width 0 then
            // also draws at 16.
            if(bounds.Width != 0)
            {
                m_GlyphSize = bounds.Width;
            }

            return result;
        }

        private FrameworkElement CreateBreakpointGlyph(Rect bounds, IHighlightingStyleRegistry styleRegistry)
        {
            // The registry is indexed by classification type. Only the fill varies with IsEnabled;
            // the frame stroke is shared by both states.
            Brush stroke = styleRegistry[MISAZAClassificationTypes.BreakpointFrame].Foreground;
            Brush fill = IsEnabled ? styleRegistry[MISAZAClassificationTypes.BreakpointEnabled].Foreground : styleRegistry[MISAZAClassificationTypes.BreakpointDisabled].Foreground;
            // Example: bounds 16×14 gives min 14, minus 2, so 12. The diamond's corners are then
            // (6,0), (12,6), (6,12) and (0,6).
            double innerSize = Math.Round(Math.Min(bounds.Width, bounds.Height) - 2);

            Point p1 = new Point(innerSize / 2, 0);
            Point p2 = new Point(innerSize, innerSize / 2);
            Point p3 = new Point(innerSize / 2, innerSize);
            Point p4 = new Point(0, innerSize / 2);

            PointCollection points = new PointCollection();
            points.Add(p1);
            points.Add(p2);
            points.Add(p3);
            points.Add(p4);

            Grid grid = new Grid() { Width = innerSize, Height = innerSize };
            // Stretch.Fill scales the polygon into the grid less the 1-pixel margin, so a 12×12
            // grid shows a 10×10 diamond.
            Polygon diamond = new Polygon()
            {
                Fill = fill,
                Stroke = stroke,
                Points = points,
                Margin = new Thickness(1),
                Stretch = Stretch.Fill
            };

            grid.Children.Add(diamond);
            return grid;

        }

        private FrameworkElement CreateConditionalGlyph(Rect bounds, IHighlightingStyleRegistry styleRegistry)
        {
            Brush stroke = styleRegistry[MISAZAClassificationTypes.BreakpointFrame].Foreground;
            Brush fill = IsEnabled ? styleRegistry[MISAZAClassificationTypes.BreakpointConditional].Foreground : styleRegistry[MISAZAClassificationTypes.BreakpointDisabled].Foreground;
            // The square is shrunk by 3 rather than 2. Example: bounds 16×14 gives 11, with a
            // corner radius of 11/4 = 2.75.
            double innerSize = Math.Round(Math.Min(bounds.Width, bounds.Height) - 3);
            Grid grid = new Grid() { Width = innerSize, Height = innerSize };

            Rectangle rectangle = new Rectangle()
            {
                Fill = fill,
                Stroke = stroke,
                Margin = new Thickness(1),
                RadiusX = innerSize / 4,
                RadiusY = innerSize / 4
            };

            grid.Children.Add(rectangle);
            return grid;
        }
    }
}
