// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Windows;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Utility;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments
{
    /// <summary>Defines an adornment layer and where it sits among the other layers.</summary>
    public class AdornmentLayerDefinition
    {
        public AdornmentLayerDefinition(string key, IEnumerable<Ordering> orderings)
        {
            Key = key;
            Orderings = new List<Ordering>(orderings ?? Array.Empty<Ordering>()).AsReadOnly();
        }

        public string Key { get; }
        public IList<Ordering> Orderings { get; }
    }

    /// <summary>The built-in adornment layers.</summary>
    public static class AdornmentLayerDefinitions
    {
        public static AdornmentLayerDefinition TextBackground { get; } = new AdornmentLayerDefinition(nameof(TextBackground), null);
        public static AdornmentLayerDefinition Highlight { get; } = new AdornmentLayerDefinition(nameof(Highlight), null);
        public static AdornmentLayerDefinition Selection { get; } = new AdornmentLayerDefinition(nameof(Selection), null);
        public static AdornmentLayerDefinition CollapsedRegion { get; } = new AdornmentLayerDefinition(nameof(CollapsedRegion), null);
        public static AdornmentLayerDefinition Squiggle { get; } = new AdornmentLayerDefinition(nameof(Squiggle), null);
        public static AdornmentLayerDefinition TextForeground { get; } = new AdornmentLayerDefinition(nameof(TextForeground), null);
        public static AdornmentLayerDefinition Caret { get; } = new AdornmentLayerDefinition(nameof(Caret), null);
    }

    /// <summary>An element placed on an adornment layer.</summary>
    public interface IAdornment
    {
        TextSnapshotRange? SnapshotRange { get; }
        void Translate(double x, double y);
    }

    /// <summary>A layer of adornments over a view's text area.</summary>
    public interface IAdornmentLayer
    {
        IAdornment AddAdornment(UIElement element, Point location, object tag, TextSnapshotRange snapshotRange,
            TextRangeTrackingModes trackingModes, Action<IAdornment> removedCallback);

        void RemoveAllAdornments();
    }
}

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Adornments.Implementation
{
    /// <summary>Base of adornment managers: owns one layer of a view.</summary>
    public abstract class AdornmentManagerBase<TView> where TView : IEditorView
    {
        protected AdornmentManagerBase(TView view, AdornmentLayerDefinition layerDefinition)
        {
            View = view;
            AdornmentLayer = new AdornmentLayer(layerDefinition);
            if (view != null) view.Closed += (sender, e) => OnClosed();
        }

        protected TView View { get; }
        protected IAdornmentLayer AdornmentLayer { get; }

        /// <summary>Called when the view closes; removes the adornments.</summary>
        protected virtual void OnClosed() => AdornmentLayer.RemoveAllAdornments();
    }

    /// <summary>Keeps the adornments added to it; the stand-in view does not draw them.</summary>
    internal sealed class AdornmentLayer : IAdornmentLayer
    {
        private readonly List<Adornment> adornments = new List<Adornment>();

        public AdornmentLayer(AdornmentLayerDefinition definition) { Definition = definition; }

        public AdornmentLayerDefinition Definition { get; }

        /// <summary>
        /// In this stub the element and its location are only stored in a list, never shown, and
        /// trackingModes is ignored, so the stored range does not follow edits. In SyntaxEditor,
        /// the layer draws the element over the view's text.
        /// </summary>
        public IAdornment AddAdornment(UIElement element, Point location, object tag, TextSnapshotRange snapshotRange,
            TextRangeTrackingModes trackingModes, Action<IAdornment> removedCallback)
        {
            var adornment = new Adornment(element, location.X, location.Y, tag, snapshotRange, removedCallback);
            adornments.Add(adornment);
            return adornment;
        }

        public void RemoveAllAdornments()
        {
            Adornment[] removed = adornments.ToArray();
            adornments.Clear();
            foreach (Adornment adornment in removed) adornment.RemovedCallback?.Invoke(adornment);
        }
    }

    internal sealed class Adornment : IAdornment
    {
        public Adornment(UIElement element, double x, double y, object tag, TextSnapshotRange snapshotRange, Action<IAdornment> removedCallback)
        {
            Element = element; X = x; Y = y; Tag = tag; SnapshotRange = snapshotRange; RemovedCallback = removedCallback;
        }

        public UIElement Element { get; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public object Tag { get; }
        public TextSnapshotRange? SnapshotRange { get; }
        public Action<IAdornment> RemovedCallback { get; }

        /// <summary>
        /// This only shifts the stored X and Y; nothing on screen moves, since this stub's layer
        /// never displays the element.
        /// </summary>
        public void Translate(double x, double y)
        {
            X += x;
            Y += y;
        }
    }
}
