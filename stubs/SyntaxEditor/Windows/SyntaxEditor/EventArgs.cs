// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.Windows;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    /// <summary>Data of <see cref="SyntaxEditor.DocumentTextChanged"/>.</summary>
    public class EditorSnapshotChangedEventArgs : TextSnapshotChangedEventArgs
    {
        public EditorSnapshotChangedEventArgs(ITextSnapshot oldSnapshot, ITextSnapshot newSnapshot, ITextChange textChange)
            : base(oldSnapshot, newSnapshot, textChange) { }
    }

    /// <summary>Data of a pending document text change.</summary>
    public class EditorSnapshotChangingEventArgs : TextSnapshotChangingEventArgs
    {
        public EditorSnapshotChangingEventArgs(ITextSnapshot oldSnapshot, ITextSnapshot newSnapshot, ITextChange textChange)
            : base(oldSnapshot, newSnapshot, textChange) { }
    }

    /// <summary>Data of an event about one view.</summary>
    public class TextViewEventArgs : EventArgs
    {
        public TextViewEventArgs(ITextView view) { View = view; }

        public ITextView View { get; }
    }

    /// <summary>Data of <see cref="SyntaxEditor.ViewSelectionChanged"/>.</summary>
    public class EditorViewSelectionEventArgs : EventArgs
    {
        public EditorViewSelectionEventArgs(IEditorView view) { View = view; }

        public IEditorView View { get; }
    }

    /// <summary>Data of <see cref="SyntaxEditor.ActiveViewChanged"/>.</summary>
    public class EditorViewChangedEventArgs : EventArgs
    {
        public EditorViewChangedEventArgs(IEditorView oldValue, IEditorView newValue)
        {
            OldValue = oldValue; NewValue = newValue;
        }

        public IEditorView OldValue { get; }
        public IEditorView NewValue { get; }
    }

    /// <summary>Data of <see cref="SyntaxEditor.ViewSearch"/>.</summary>
    public class EditorViewSearchEventArgs : EventArgs
    {
        public EditorViewSearchEventArgs(IEditorView view) { View = view; }

        public IEditorView View { get; }
    }

    /// <summary>Data of <see cref="SyntaxEditor.PasteDragDrop"/>; Source is the editor.</summary>
    public class PasteDragDropEventArgs : RoutedEventArgs
    {
        public PasteDragDropEventArgs(PasteDragDropAction action, object source) : base(null, source)
        {
            Action = action;
        }

        public PasteDragDropAction Action { get; }
    }

    /// <summary>Data of <see cref="IEditorView.TextAreaLayout"/>; each collection is also a non-generic IList.</summary>
    public class TextViewTextAreaLayoutEventArgs : EventArgs
    {
        public TextViewTextAreaLayoutEventArgs(IEnumerable<ITextViewLine> addedOrUpdatedViewLines,
            IEnumerable<ITextViewLine> translatedViewLines, IEnumerable<ITextViewLine> removedViewLines)
        {
            AddedOrUpdatedViewLines = ToList(addedOrUpdatedViewLines);
            TranslatedViewLines = ToList(translatedViewLines);
            RemovedViewLines = ToList(removedViewLines);
        }

        private static IList<ITextViewLine> ToList(IEnumerable<ITextViewLine> lines) =>
            new List<ITextViewLine>(lines ?? Array.Empty<ITextViewLine>()).AsReadOnly();

        public IList<ITextViewLine> AddedOrUpdatedViewLines { get; }
        public IList<ITextViewLine> TranslatedViewLines { get; }
        public IList<ITextViewLine> RemovedViewLines { get; }
    }
}
