/*
 * Builds the indicator-margin glyph for an error or warning. It loads an image chosen by severity
 * from the application's resource manager and anchors it to the bottom-right. The image is placed
 * in a grid sized to a severity-dependent fraction of the bounds.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Text.Tagging.Implementation;
using mshtml;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public class ErrorIndicatorTag : IndicatorTagBase
    {
        public ErrorIndicatorTag(ErrorIndicatorSeverity severity)
        {
            this.Severity = severity;
        }
        
        private ErrorIndicatorSeverity m_Severity;

        public ErrorIndicatorSeverity Severity
        {
            get { return m_Severity; }
            set { m_Severity = value; }
        }

        public override FrameworkElement CreateGlyph(ActiproSoftware.Windows.Controls.SyntaxEditor.IEditorViewLine viewLine, ActiproSoftware.Text.Tagging.TagSnapshotRange<ActiproSoftware.Text.Tagging.IIndicatorTag> tagRange, Rect bounds)
        {        
            Image image = new Image();
            ResourceManager resourceManager = Manager.Instance.ResourceManager;
            // Warning severity selects one image key; every other severity selects the other key.
            image.Source = resourceManager.GetImageResource(m_Severity == ErrorIndicatorSeverity.Warning ? HTMLDocumentEvents2_onkeypressEventHandler.b("4F4845484F6E7347237824", 10) : HTMLDocumentEvents2_onkeypressEventHandler.b("4F4845484F6E7347237825", 10));
            image.HorizontalAlignment = HorizontalAlignment.Right;
            image.VerticalAlignment = VerticalAlignment.Bottom;

            // scale glyph size to available bounds
            double scale = (this.Severity == ErrorIndicatorSeverity.Warning) ? 0.75 : 0.6;

            // Example: with 16×16 bounds, a warning grid is 12×12 and an error grid is 9.6×9.6.
            // The right/bottom alignment keeps the image in the grid's lower-right corner.
            Grid grid = new Grid() { Width = bounds.Width * scale, Height = bounds.Height * scale, Children = { image } };

            return grid;
        }
    }
}
