// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    /// <summary>
    /// The editor control. It hosts a single <see cref="EditorView"/> (no splits) over an
    /// <see cref="IEditorDocument"/>; it has no text layout or rendering of its own.
    /// </summary>
    public class SyntaxEditor : Control
    {
        private readonly EditorView view;
        private IEditorDocument document;

        public SyntaxEditor()
        {
            view = new EditorView(this);
            AddVisualChild(view);
            Caret = new EditorCaret(this);
            PrintSettings = new EditorPrintSettings();
            SetCurrentValue(HighlightingStyleRegistryProperty, new HighlightingStyleRegistry()); // a binding or style may replace it
            Document = new EditorDocument();
            IntelliPrompt = new SyntaxEditorIntelliPrompt(this);
        }

        #region Dependency properties

        public static readonly DependencyProperty AreIndentationGuidesVisibleProperty = Register(nameof(AreIndentationGuidesVisible), false);
        public static readonly DependencyProperty IsLineNumberMarginVisibleProperty = Register(nameof(IsLineNumberMarginVisible), false);
        public static readonly DependencyProperty IsIndicatorMarginVisibleProperty = Register(nameof(IsIndicatorMarginVisible), false);
        public static readonly DependencyProperty IsOverwriteModeActiveProperty = Register(nameof(IsOverwriteModeActive), false);
        public static readonly DependencyProperty HighlightingStyleRegistryProperty = Register(nameof(HighlightingStyleRegistry), (IHighlightingStyleRegistry)null);
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register(nameof(ZoomLevel), typeof(double), typeof(SyntaxEditor),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty IsWhitespaceVisibleProperty = Register(nameof(IsWhitespaceVisible), false);
        public static readonly DependencyProperty IsOutliningMarginVisibleProperty = Register(nameof(IsOutliningMarginVisible), false);
        public static readonly DependencyProperty WordWrapModeProperty = Register(nameof(WordWrapMode), WordWrapMode.None);
        public static readonly DependencyProperty IsWordWrapGlyphMarginVisibleProperty = Register(nameof(IsWordWrapGlyphMarginVisible), false);
        public static readonly DependencyProperty CaretBrushProperty = Register(nameof(CaretBrush), (Brush)null);

        private static DependencyProperty Register<T>(string name, T defaultValue) =>
            DependencyProperty.Register(name, typeof(T), typeof(SyntaxEditor), new FrameworkPropertyMetadata(defaultValue));

        public bool AreIndentationGuidesVisible { get => (bool)GetValue(AreIndentationGuidesVisibleProperty); set => SetValue(AreIndentationGuidesVisibleProperty, value); }
        public bool IsLineNumberMarginVisible { get => (bool)GetValue(IsLineNumberMarginVisibleProperty); set => SetValue(IsLineNumberMarginVisibleProperty, value); }
        public bool IsIndicatorMarginVisible { get => (bool)GetValue(IsIndicatorMarginVisibleProperty); set => SetValue(IsIndicatorMarginVisibleProperty, value); }
        public bool IsOverwriteModeActive { get => (bool)GetValue(IsOverwriteModeActiveProperty); set => SetValue(IsOverwriteModeActiveProperty, value); }
        public IHighlightingStyleRegistry HighlightingStyleRegistry { get => (IHighlightingStyleRegistry)GetValue(HighlightingStyleRegistryProperty); set => SetValue(HighlightingStyleRegistryProperty, value); }
        public double ZoomLevel { get => (double)GetValue(ZoomLevelProperty); set => SetValue(ZoomLevelProperty, value); }
        public bool IsWhitespaceVisible { get => (bool)GetValue(IsWhitespaceVisibleProperty); set => SetValue(IsWhitespaceVisibleProperty, value); }
        public bool IsOutliningMarginVisible { get => (bool)GetValue(IsOutliningMarginVisibleProperty); set => SetValue(IsOutliningMarginVisibleProperty, value); }
        public WordWrapMode WordWrapMode { get => (WordWrapMode)GetValue(WordWrapModeProperty); set => SetValue(WordWrapModeProperty, value); }
        public bool IsWordWrapGlyphMarginVisible { get => (bool)GetValue(IsWordWrapGlyphMarginVisibleProperty); set => SetValue(IsWordWrapGlyphMarginVisibleProperty, value); }
        public Brush CaretBrush { get => (Brush)GetValue(CaretBrushProperty); set => SetValue(CaretBrushProperty, value); }

        #endregion

        /// <summary>
        /// The edited document; never null. Replacing it moves the text-changed and modified-flag forwarding to the
        /// new one, and the view creates the view taggers of its language, again whenever that language changes.
        /// </summary>
        public IEditorDocument Document
        {
            get => document;
            set
            {
                if (value == null || value == document) return;
                if (document != null)
                {
                    document.TextChanged -= OnDocumentTextChanged;
                    document.IsModifiedChanged -= OnDocumentIsModifiedChanged;
                    document.LanguageChanged -= OnDocumentLanguageChanged;
                }
                document = value;
                document.TextChanged += OnDocumentTextChanged;
                document.IsModifiedChanged += OnDocumentIsModifiedChanged;
                document.LanguageChanged += OnDocumentLanguageChanged;
                view.CreateViewTaggers(true);
            }
        }

        public IEditorView ActiveView => view;
        public EditorCaret Caret { get; }
        public EditorPrintSettings PrintSettings { get; }
        public SyntaxEditorIntelliPrompt IntelliPrompt { get; }

        public double MinZoomLevel { get; set; } = 0.5;
        public double MaxZoomLevel { get; set; } = 4.0;
        public double ZoomLevelIncrement { get; set; } = 0.1;
        public Duration ZoomAnimationDuration { get; set; } = Duration.Automatic;
        public double HorizontalSplitPercentage { get; set; } = 0.5;

        public event EventHandler<EditorSnapshotChangedEventArgs> DocumentTextChanged;
        public event EventHandler<RoutedEventArgs> DocumentIsModifiedChanged;
        public event EventHandler<EditorViewSelectionEventArgs> ViewSelectionChanged;
#pragma warning disable CS0067 // raised by user interaction the stand-in does not model
        public event EventHandler<PasteDragDropEventArgs> PasteDragDrop;
        public event EventHandler<EditorViewChangedEventArgs> ActiveViewChanged;
        public event EventHandler<RoutedEventArgs> ViewSplitAdded;
        public event EventHandler<EditorViewSearchEventArgs> ViewSearch;
        public event EventHandler<TextViewEventArgs> ViewIsIncrementalSearchActiveChanged;
#pragma warning restore CS0067

        /// <summary>Returns the view at a placement; only the bottom-left view, the one of an unsplit editor, exists.</summary>
        public IEditorView GetView(EditorViewPlacement placement) => placement == EditorViewPlacement.BottomLeft ? view : null;

        /// <summary>Without a text layout nothing can be hit, so the result always has type None.</summary>
        public IHitTestResult HitTest(Point point) => new HitTestResult(view);

        public void InvalidateViews() => view.InvalidateVisual();

        internal void RaiseViewSelectionChanged(IEditorView source) => ViewSelectionChanged?.Invoke(this, new EditorViewSelectionEventArgs(source));

        private void OnDocumentTextChanged(object sender, TextSnapshotChangedEventArgs e) =>
            DocumentTextChanged?.Invoke(this, new EditorSnapshotChangedEventArgs(e.OldSnapshot, e.NewSnapshot, e.TextChange));

        private void OnDocumentIsModifiedChanged(object sender, EventArgs e) => DocumentIsModifiedChanged?.Invoke(this, new RoutedEventArgs(null, this));

        private void OnDocumentLanguageChanged(object sender, EventArgs e) => view.CreateViewTaggers(false);

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => view;

        protected override Size MeasureOverride(Size constraint)
        {
            view.Measure(constraint);
            return view.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            view.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        private sealed class HitTestResult : IHitTestResult
        {
            public HitTestResult(IEditorView view) { View = view; }

            public HitTestResultType Type => HitTestResultType.None;
            public object ViewMargin => null;
            public TextPosition Position => new TextPosition();
            public IEditorView View { get; }
        }
    }

    /// <summary>The caret: the end of the active view's selection.</summary>
    public sealed class EditorCaret
    {
        private readonly SyntaxEditor editor;

        internal EditorCaret(SyntaxEditor editor) { this.editor = editor; }

        public TextPosition Position => editor.ActiveView.Selection.EndPosition;
        public int Offset => editor.ActiveView.CurrentSnapshot.PositionToOffset(Position);
    }

    /// <summary>Print options; <see cref="CreateFixedDocument"/> gives an empty document (no layout to print).</summary>
    public sealed class EditorPrintSettings
    {
        internal EditorPrintSettings() { }

        public bool IsLineNumberMarginVisible { get; set; }
        public bool IsPageNumberMarginVisible { get; set; }
        public bool IsWordWrapGlyphMarginVisible { get; set; }
        public bool IsWhitespaceVisible { get; set; }
        public bool IsSyntaxHighlightingEnabled { get; set; }
        public bool IsDocumentTitleMarginVisible { get; set; }
        public string DocumentTitle { get; set; }

        /// <summary>
        /// The editor argument and every setting above are ignored here; the library builds
        /// printable pages from that editor's text and applies these settings.
        /// </summary>
        public FixedDocument CreateFixedDocument(SyntaxEditor editor) => new FixedDocument();
    }
}
