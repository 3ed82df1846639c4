// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives
{
    /// <summary>
    /// The view element of a <see cref="SyntaxEditor"/>. It has no text layout: every line from
    /// <see cref="FirstVisiblePosition"/> to the end counts as visible and all bounds are empty.
    /// </summary>
    public class EditorView : FrameworkElement, IEditorView
    {
        private readonly EditorViewSelection selection;
        private readonly LineCollection visibleLines;
        private readonly Dictionary<Type, object> viewTaggers = new Dictionary<Type, object>();

        internal EditorView(SyntaxEditor editor)
        {
            SyntaxEditor = editor;
            selection = new EditorViewSelection(this);
            visibleLines = new LineCollection(this);
            Scroller = new ViewScroller(this);
            IntelliPrompt = new EditorViewIntelliPrompt(this);
        }

        public SyntaxEditor SyntaxEditor { get; }
        public ITextSnapshot CurrentSnapshot => SyntaxEditor.Document.CurrentSnapshot;
        public IEditorViewSelection Selection => selection;
        public IEditorViewLineCollection VisibleViewLines => visibleLines;
        public TextPosition FirstVisiblePosition { get; set; }
        public IEditorViewScroller Scroller { get; }
        public bool ScrollToCaretOnSelectionChange { get; set; } = true;
        public EditorViewIntelliPrompt IntelliPrompt { get; }
        public IHighlightingStyleRegistry HighlightingStyleRegistry => SyntaxEditor.HighlightingStyleRegistry;
        public FrameworkElement VisualElement => this;
        public Rect TextAreaViewportBounds => new Rect(0, 0, ActualWidth, ActualHeight);

        public string SelectedText
        {
            get
            {
                var parts = new List<string>();
                foreach (TextRange range in selection.GetTextRanges())
                    parts.Add(CurrentSnapshot.GetSubstring(range));
                return string.Join("\n", parts);
            }
        }

#pragma warning disable CS0067 // raised by a layout engine, which the stand-in has not
        public event EventHandler<TextViewTextAreaLayoutEventArgs> TextAreaLayout;
        public event EventHandler Closed;
#pragma warning restore CS0067

        public void ReplaceSelectedText(ITextChangeType type, string text) => ReplaceSelectedText(type, text, null);

        /// <summary>Replaces the selected text and puts the caret after the inserted text.</summary>
        public void ReplaceSelectedText(ITextChangeType type, string text, ITextChangeOptions options)
        {
            ITextSnapshot snapshot = CurrentSnapshot;
            int first = selection.FirstOffset, last = selection.LastOffset;
            ITextChange change = options == null ? snapshot.CreateTextChange(type) : snapshot.CreateTextChange(type, options);
            change.ReplaceText(new TextRange(first, last), text ?? string.Empty);
            if (change.Apply())
            {
                int caret = CurrentSnapshot.Length - (snapshot.Length - last);
                selection.SelectRange(new TextRange(caret, caret));
            }
        }

        /// <summary>There is only one view, so it is always the active one.</summary>
        public void Activate() { }

        public void ExecuteEditAction(EditActionBase action) => action?.Execute(this);

        public TextBounds GetCharacterBounds(int offset) => new TextBounds();
        /// <summary>
        /// These return their argument unchanged, unlike the editor framework's view, which maps
        /// points and rectangles between the text area's coordinates and the view's own.
        /// </summary>
        public Point TransformFromTextArea(Point point) => point;
        public Rect TransformFromTextArea(Rect rect) => rect;
        /// <summary>
        /// Like TransformFromTextArea above, this returns the point unchanged instead of mapping it
        /// from view coordinates into the text area's.
        /// </summary>
        public Point TransformToTextArea(Point point) => point;

        public IEditorViewLine GetViewLine(int offset)
        {
            ITextSnapshot snapshot = CurrentSnapshot;
            int clamped = Math.Max(0, Math.Min(offset, snapshot.Length));
            return new EditorViewLine(this, snapshot.Lines[snapshot.OffsetToPosition(clamped).Line]);
        }

        public IEditorViewLine GetViewLine(TextPosition position) => GetViewLine(CurrentSnapshot.PositionToOffset(position));

        /// <summary>A virtual line lies past the last line of the document.</summary>
        public bool IsVirtualLine(int line) => line >= CurrentSnapshot.Lines.Count;

        public void SuspendSelectionEvents() => selection.Suspend();
        public void ResumeSelectionEvents(bool raiseEventIfChanged) => selection.Resume(raiseEventIfChanged);

        public ITagAggregator<T> CreateTagAggregator<T>() where T : ITag => new TagAggregator<T>(SyntaxEditor.Document);

        /// <summary>
        /// Creates, through its constructor that takes the view, each view tagger that the document's language registers
        /// through a TextViewTaggerProvider and that the view does not hold yet; a new document starts them afresh.
        /// </summary>
        internal void CreateViewTaggers(bool newDocument)
        {
            if (newDocument)
                viewTaggers.Clear();
            foreach (IViewTaggerProvider provider in SyntaxLanguage.GetServices<IViewTaggerProvider>(SyntaxEditor.Document.Language))
            {
                if (!viewTaggers.ContainsKey(provider.TaggerType))
                    viewTaggers[provider.TaggerType] = Activator.CreateInstance(provider.TaggerType, this);
            }
        }

        internal int FirstVisibleLine => Math.Max(0, Math.Min(FirstVisiblePosition.Line, CurrentSnapshot.Lines.Count - 1));

        private sealed class ViewScroller : IEditorViewScroller
        {
            private readonly EditorView view;

            public ViewScroller(EditorView view) { this.view = view; }

            public void ScrollDown() => view.FirstVisiblePosition = new TextPosition(Math.Min(view.FirstVisibleLine + 1, view.CurrentSnapshot.Lines.Count - 1), 0);
            public void ScrollUp() => view.FirstVisiblePosition = new TextPosition(Math.Max(view.FirstVisibleLine - 1, 0), 0);

            // All lines from the first visible one on count as visible, so these need no scrolling.
            public void ScrollIntoView(TextPosition position, bool verticalMiddle) { }
            public void ScrollToCaret() { }
            public void ScrollVerticallyByPixels(double pixels) { }
        }

        private sealed class LineCollection : IEditorViewLineCollection
        {
            private readonly EditorView view;

            public LineCollection(EditorView view) { this.view = view; }

            public int Count => view.CurrentSnapshot.Lines.Count - view.FirstVisibleLine;
            public int FullyVisibleCount => Count;
            public IEditorViewLine this[int index] => new EditorViewLine(view, view.CurrentSnapshot.Lines[view.FirstVisibleLine + index]);

            public IEnumerator<IEditorViewLine> GetEnumerator()
            {
                for (int i = 0; i < Count; i++) yield return this[i];
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }

    /// <summary>A view line: one document line, fully visible, with empty bounds.</summary>
    internal sealed class EditorViewLine : IEditorViewLine
    {
        private readonly ITextSnapshotLine line;

        public EditorViewLine(IEditorView view, ITextSnapshotLine line)
        {
            View = view;
            this.line = line;
        }

        public IEditorView View { get; }
        public int StartOffset => line.StartOffset;
        public int EndOffset => line.EndOffset;
        public TextPosition StartPosition => new TextPosition(line.Index, 0);
        public TextPosition EndPosition => new TextPosition(line.Index, line.Length);
        public TextRange TextRange => line.TextRange;
        public double TranslationY => 0;
        public TextViewLineVisibility Visibility => TextViewLineVisibility.Visible;
        public Size Size => new Size(0, 0);
        public TextBounds GetCharacterBounds(int offset) => new TextBounds();
    }
}
