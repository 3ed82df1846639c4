/*
 * Draws one outlined polygon over the text range of the first tag that a view's tag aggregator
 * reports, in a layer of its own. A subclass picks the tag type and supplies the fill and stroke
 * brushes. When tags change, the layer is cleared and the shape is rebuilt from the selection
 * outline of that range. When the text area lays out, the shape is either moved by a translated
 * line's vertical offset or rebuilt if a line it overlaps was added or updated. Closing the
 * manager unhooks both events and disposes the aggregator.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Lexing;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Utility;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.Renderers;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Tagging;
using ActiproSoftware.Windows.Controls.SyntaxEditor.WindowsServices;
using App.Editor.Extensions;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace App.Editor
{
    /// <summary>
    /// Holds the single layer definition shared by every manager; it is created on the first read
    /// of AdornmentLayer and reused afterwards.
    /// </summary>
    class EditorAdornmentLayers
    {
        private static AdornmentLayerDefinition m_AdornmentLayer;

        public static AdornmentLayerDefinition AdornmentLayer
        {
            get
            {
                if (m_AdornmentLayer == null)
                {
                    // The orderings place this layer after the background and highlight layers and
                    // ahead of the selection, collapsed region, squiggle, text foreground and
                    // caret layers.
                    m_AdornmentLayer = new AdornmentLayerDefinition("FastOcclusion", new Ordering[]
                        {
                            new Ordering(AdornmentLayerDefinitions.TextBackground.Key, OrderPlacement.After),
                            new Ordering(AdornmentLayerDefinitions.Highlight.Key, OrderPlacement.After),
                            new Ordering(AdornmentLayerDefinitions.Selection.Key, OrderPlacement.Before),
                            new Ordering(AdornmentLayerDefinitions.CollapsedRegion.Key, OrderPlacement.Before),
                            new Ordering(AdornmentLayerDefinitions.Squiggle.Key, OrderPlacement.Before),
                            new Ordering(AdornmentLayerDefinitions.TextForeground.Key, OrderPlacement.Before),
                            new Ordering(AdornmentLayerDefinitions.Caret.Key, OrderPlacement.Before)
                        });
                }

                return m_AdornmentLayer;
            }
        }
    }

    /// <summary>
    /// Represents an adornment manager that wraps around a layer.
    /// </summary>
    abstract class TagAdornmentManager<T> : AdornmentManagerBase<IEditorView> where T : ITag
    {
        #region Fields

        private ITagAggregator<T> m_tagAggregator;
        /// <summary>
        /// The one adornment this manager last placed, or null after Remove; OnTextAreaLayout does
        /// nothing while it is null.
        /// </summary>
        private IAdornment        m_adornment;

        #endregion

        #region Methods

        protected abstract Brush GetFillBrush(T classification);
        protected abstract Brush GetStrokeBrush(T classification);
        #endregion

        #region Constructors

        public TagAdornmentManager(IEditorView textView, AdornmentLayerDefinition layerDefinition)
            : base(textView, layerDefinition)
        {
            // The aggregator is disposed in OnClosed and both handlers hooked here are unhooked
            // there, so the two places must stay in step.
            m_tagAggregator = textView.CreateTagAggregator<T>();
            m_tagAggregator.TagsChanged += OnTagsChanged;
            textView.TextAreaLayout     += OnTextAreaLayout;
        }

        #endregion

        #region Update

        /// <summary>
        /// The polygon points are in text-area coordinates. Stretch.Fill, with Width and Height set
        /// to the bounding box, fits the points into that box, and the box's top-left corner is
        /// where the shape is placed.
        /// </summary>
        private void Update(TagSnapshotRange<T> classification, IEnumerable<Point> pointList)
        {
            var bounds = SelectionGeometry.BoundingRect(pointList);
            var shape = new Polygon()
            {
                Fill    = GetFillBrush(classification.Tag),
                Stroke  = GetStrokeBrush(classification.Tag),
                StrokeThickness = 1,
                Stretch = Stretch.Fill,
                Width  = bounds.Width,
                Height = bounds.Height,
                Cursor = Cursors.IBeam
            };

            foreach (var item in pointList)
                shape.Points.Add(item);

            // Freezing makes the brush object the subclass returned unmodifiable from then on, for
            // any other holder of that same brush as well.
            shape.Fill.Freeze();

            // ExpandBothEdges lets the tracked range grow when text is inserted at either edge;
            // the stored adornment is what later layout events translate.
            m_adornment = AdornmentLayer.AddAdornment(shape, new Point(bounds.X, bounds.Y), null, classification.SnapshotRange,
                TextRangeTrackingModes.ExpandBothEdges, null);
        }

        private void Remove()
        {
            // This clears the whole layer, not only m_adornment, so any other adornment on this
            // layer is removed too.
            AdornmentLayer.RemoveAllAdornments();
            m_adornment = null;
        }

        private void UpdateTags()
        {
            Remove();
            // Tags are requested across the full current snapshot, but only whichever tag the
            // aggregator yields first gets a shape; any later tags are not drawn.
            var classifications = m_tagAggregator.GetTags(new TextSnapshotRange[] { View.CurrentSnapshot.SnapshotRange });
            if (classifications != null)
            {
                var classification = classifications.FirstOrDefault();
                if (classification != null)
                {
                    // Select is lazy, so the outline is enumerated and transformed twice inside
                    // Update: once for the bounding box and once to add the points.
                    var pointList = SelectionGeometry.GetSelectionOutline(View, classification.SnapshotRange, false).Select(point => TransformToTextArea(point));
                    Update(classification, pointList);
                }
            }
        }

        #endregion

        #region OnTagsChanged

        private void OnTagsChanged(object sender, TagsChangedEventArgs e)
        {
            UpdateTags();
        }

        #endregion

        #region OnTextAreaLayout

        /// <summary>
        /// When no added or updated line overlaps the adornment, the shape is shifted by the
        /// TranslationY of the first translated line that overlaps it. When an overlapping line was
        /// added or updated, the shape is rebuilt. When neither applies, the shape is left where it
        /// is.
        /// </summary>
        private void OnTextAreaLayout(object sender, TextViewTextAreaLayoutEventArgs e)
        {
            if (m_adornment != null)
            {
                // Update always passes a snapshot range when adding the adornment, which Value
                // relies on here.
                var adornmentRange      = m_adornment.SnapshotRange.Value;
                ITextViewLine textViewLine;

                if (!e.AddedOrUpdatedViewLines.Any(x => x.TextRange.IntersectsWith((TextRange)adornmentRange)))
                {
                    textViewLine = e.TranslatedViewLines.FirstOrDefault(x => x.TextRange.IntersectsWith((TextRange)adornmentRange));
                    if (textViewLine == null)
                    {
                        return;
                    }
                }
                else
                {
                    UpdateTags();
                    return;
                }

                double translationY = textViewLine.TranslationY;
                m_adornment.Translate(0, translationY);
            }
        }
        #endregion

        #region OnDetached

        /// <summary>
        /// Called when this manager has been detached from the <see cref="IEditorView"/>.
        /// </summary>
        protected override void OnClosed()
        {
            // Unhooking first means neither handler can run against the aggregator after it is
            // disposed.
            m_tagAggregator.TagsChanged    -= OnTagsChanged;
            View.TextAreaLayout            -= OnTextAreaLayout;
            m_tagAggregator.Dispose();

            base.OnClosed();
        }

        #endregion

        #region Point
        private Point TransformToTextArea(Point point)
        {
            return View.TransformToTextArea(point);
        }
        #endregion
    }
}
