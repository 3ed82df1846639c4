// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    /// <summary>A view of a document owned by a <see cref="SyntaxEditor"/>.</summary>
    public interface ITextView
    {
        SyntaxEditor SyntaxEditor { get; }
        ITextSnapshot CurrentSnapshot { get; }
    }

    /// <summary>An editor view: selection, scrolling, view lines and coordinate transforms.</summary>
    public interface IEditorView : ITextView
    {
        IEditorViewSelection Selection { get; }
        IEditorViewLineCollection VisibleViewLines { get; }
        TextPosition FirstVisiblePosition { get; set; }
        IEditorViewScroller Scroller { get; }
        bool ScrollToCaretOnSelectionChange { get; set; }
        string SelectedText { get; }
        EditorViewIntelliPrompt IntelliPrompt { get; }
        IHighlightingStyleRegistry HighlightingStyleRegistry { get; }
        FrameworkElement VisualElement { get; }
        Rect TextAreaViewportBounds { get; }

        void ReplaceSelectedText(ITextChangeType type, string text);
        void ReplaceSelectedText(ITextChangeType type, string text, ITextChangeOptions options);
        void Activate();
        void ExecuteEditAction(EditActionBase action);
        TextBounds GetCharacterBounds(int offset);
        Point TransformFromTextArea(Point point);
        Rect TransformFromTextArea(Rect rect);
        Point TransformToTextArea(Point point);
        IEditorViewLine GetViewLine(int offset);
        IEditorViewLine GetViewLine(TextPosition position);
        bool IsVirtualLine(int line);
        void SuspendSelectionEvents();
        void ResumeSelectionEvents(bool raiseEventIfChanged);
        ITagAggregator<T> CreateTagAggregator<T>() where T : ITag;

        event EventHandler<TextViewTextAreaLayoutEventArgs> TextAreaLayout;
        event EventHandler Closed;
    }

    /// <summary>The lines a view shows.</summary>
    public interface IEditorViewLineCollection : IReadOnlyList<IEditorViewLine>
    {
        int FullyVisibleCount { get; }
    }

    /// <summary>Scrolling operations of a view.</summary>
    public interface IEditorViewScroller
    {
        void ScrollDown();
        void ScrollUp();
        void ScrollIntoView(TextPosition position, bool verticalMiddle);
        void ScrollToCaret();
        void ScrollVerticallyByPixels(double pixels);
    }

    /// <summary>The selection of a view.</summary>
    public interface IEditorViewSelection
    {
        SelectionModes Mode { get; }
        bool IsZeroLength { get; }
        TextSnapshotRange SnapshotRange { get; }
        int FirstOffset { get; }
        int LastOffset { get; }
        TextPosition FirstPosition { get; }
        TextPosition LastPosition { get; }
        TextPosition StartPosition { get; set; }
        TextPosition EndPosition { get; }
        int StartOffset { get; set; }
        TextPositionRange PositionRange { get; }
        TextRange TextRange { get; }

        IList<TextRange> GetTextRanges();
        void SelectRange(TextPositionRange positionRange);
        void SelectRange(TextPositionRange positionRange, SelectionModes mode);
        void SelectRange(TextRange textRange);
        void SelectToLineEnd();
        IEditorViewSelectionState CaptureState(TextRangeTrackingModes trackingModes);
    }

    /// <summary>A captured selection that can be restored later.</summary>
    public interface IEditorViewSelectionState
    {
        void Restore();
    }

    /// <summary>A laid-out line of a view.</summary>
    public interface ITextViewLine
    {
        TextRange TextRange { get; }
        double TranslationY { get; }
    }

    /// <summary>A line of an editor view.</summary>
    public interface IEditorViewLine : ITextViewLine
    {
        IEditorView View { get; }
        int StartOffset { get; }
        int EndOffset { get; }
        TextPosition StartPosition { get; }
        TextPosition EndPosition { get; }
        TextViewLineVisibility Visibility { get; }
        Size Size { get; }
        TextBounds GetCharacterBounds(int offset);
    }

    /// <summary>Result of <see cref="SyntaxEditor.HitTest"/>.</summary>
    public interface IHitTestResult
    {
        HitTestResultType Type { get; }
        object ViewMargin { get; }
        TextPosition Position { get; }
        IEditorView View { get; }
    }

    /// <summary>Provides the indentation of new lines.</summary>
    public interface IIndentProvider
    {
        IndentMode Mode { get; }
        int GetIndentAmount(TextSnapshotOffset snapshotOffset, int defaultAmount);
    }

    /// <summary>Receives the mouse input of editor views.</summary>
    public interface IEditorViewMouseInputEventSink
    {
        void NotifyMouseDown(IEditorView view, MouseButtonEventArgs e);
        void NotifyMouseEnter(IEditorView view, MouseEventArgs e);
        void NotifyMouseHover(IEditorView view, MouseEventArgs e);
        void NotifyMouseLeave(IEditorView view, MouseEventArgs e);
        void NotifyMouseMove(IEditorView view, MouseEventArgs e);
        void NotifyMouseUp(IEditorView view, MouseButtonEventArgs e);
        void NotifyMouseWheel(IEditorView view, MouseWheelEventArgs e);
    }

    /// <summary>Receives the key input of editor views.</summary>
    public interface IEditorViewKeyInputEventSink
    {
        void NotifyKeyDown(IEditorView view, KeyEventArgs e);
        void NotifyKeyUp(IEditorView view, KeyEventArgs e);
    }

    /// <summary>Bounds of a character in text-area coordinates.</summary>
    public struct TextBounds
    {
        public TextBounds(double left, double top, double width, double height)
        {
            Left = left; Top = top; Width = width; Height = height;
        }

        public double Left { get; }
        public double Top { get; }
        public double Width { get; }
        public double Height { get; }
        public double Right => Left + Width;
        public double Bottom => Top + Height;
        public Rect Rect => new Rect(Left, Top, Math.Max(0, Width), Math.Max(0, Height));
    }
}
