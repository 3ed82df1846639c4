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

            if(bounds.Width != 0)
            {
                m_GlyphSize = bounds.Width;
            }

            return result;
        }

        private FrameworkElement CreateBreakpointGlyph(Rect bounds, IHighlightingStyleRegistry styleRegistry)
        {
            Brush stroke = styleRegistry[MISAZAClassificationTypes.BreakpointFrame].Foreground;
            Brush fill = IsEnabled ? styleRegistry[MISAZAClassificationTypes.BreakpointEnabled].Foreground : styleRegistry[MISAZAClassificationTypes.BreakpointDisabled].Foreground;
            double innerxLocation = Math.Round(Math.Min(bounds.Width, bounds.Height) - 2);

            Point p1 = new Point(innerxLocation / 2, 0);
            Point p2 = new Point(innerxLocation, innerxLocation / 2);
            Point p3 = new Point(innerxLocation / 2, innerxLocation);
            Point p4 = new Point(0, innerxLocation / 2);

            PointCollection myPointCollection = new PointCollection();
            myPointCollection.Add(p1);
            myPointCollection.Add(p2);
            myPointCollection.Add(p3);
            myPointCollection.Add(p4);

            Grid grid = new Grid() { Width = innerxLocation, Height = innerxLocation };
            Polygon diamondMe = new Polygon()
            {
                Fill = fill,
                Stroke = stroke,
                Points = myPointCollection,
                Margin = new Thickness(1),
                Stretch = Stretch.Fill
            };

            grid.Children.Add(diamondMe);
            return grid;

        }

        private FrameworkElement CreateConditionalGlyph(Rect bounds, IHighlightingStyleRegistry styleRegistry)
        {
            Brush stroke = styleRegistry[MISAZAClassificationTypes.BreakpointFrame].Foreground;
            Brush fill = IsEnabled ? styleRegistry[MISAZAClassificationTypes.BreakpointConditional].Foreground : styleRegistry[MISAZAClassificationTypes.BreakpointDisabled].Foreground;
            double innerxLocation = Math.Round(Math.Min(bounds.Width, bounds.Height) - 3);
            Grid grid = new Grid() { Width = innerxLocation, Height = innerxLocation };

            Rectangle rectangle = new Rectangle()
            {
                Fill = fill,
                Stroke = stroke,
                Margin = new Thickness(1),
                RadiusX = innerxLocation / 4,
                RadiusY = innerxLocation / 4
            };

            grid.Children.Add(rectangle);
            return grid;
        }
    }
}
