// Stand-in for the editor framework, written from the project's calls.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt
{
    /// <summary>An item shown in a completion list.</summary>
    public interface ICompletionItem
    {
        string AutoCompletePostText { get; }
        string AutoCompletePreText { get; }
        IContentProvider DescriptionProvider { get; }
        IImageSourceProvider ImageSourceProvider { get; set; }
        object Tag { get; set; }
        string Text { get; }
    }

    /// <summary>Provides the image of a completion item.</summary>
    public interface IImageSourceProvider
    {
    }

    /// <summary>Identifies a kind of IntelliPrompt session.</summary>
    public interface IIntelliPromptSessionType
    {
    }

    /// <summary>A quick-info (tooltip) session.</summary>
    public interface IQuickInfoSession
    {
        object Content { get; set; }
        object Context { get; set; }
        void Open(IEditorView view, PlacementMode placement, UIElement placementTarget, Rect placementRectangle);
    }

    /// <summary>The known session types.</summary>
    public static class IntelliPromptSessionTypes
    {
        public static IIntelliPromptSessionType QuickInfo { get; } = new SessionType("QuickInfo");
        internal static IIntelliPromptSessionType Completion { get; } = new SessionType("Completion");
        internal static IIntelliPromptSessionType ParameterInfo { get; } = new SessionType("ParameterInfo");

        private sealed class SessionType : IIntelliPromptSessionType
        {
            private readonly string name;
            public SessionType(string name) { this.name = name; }
            public override string ToString() => name;
        }
    }

    /// <summary>The selected item of a completion list and how firmly it is selected.</summary>
    public class CompletionSelection
    {
        public CompletionSelection(ICompletionItem item, CompletionSelectionState state)
        {
            Item = item;
            State = state;
        }

        public ICompletionItem Item { get; }
        public CompletionSelectionState State { get; }
    }

    public enum CompletionSelectionState { Partial, Selected }

    public enum CompletionFilterDisplayMode { RadioButton }

    public enum CommonImage { SnippetColorized }
}
