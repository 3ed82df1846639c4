// Stand-in for the editor framework, written from the project's calls.
namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    /// <summary>Placement of a view inside a split editor.</summary>
    public enum EditorViewPlacement { TopLeft, TopRight, BottomLeft, BottomRight }

    /// <summary>Selection shape.</summary>
    public enum SelectionModes { ContinuousStream, Block }

    /// <summary>Word wrap setting.</summary>
    public enum WordWrapMode { None, Word }

    /// <summary>Stage of a paste or drag/drop operation.</summary>
    public enum PasteDragDropAction { BeginPasteDragDrop, EndPasteDragDrop }

    /// <summary>Automatic indentation mode.</summary>
    public enum IndentMode { None }

    /// <summary>How much of a view line is visible.</summary>
    public enum TextViewLineVisibility { Visible, Partial, Hidden }

    /// <summary>What a hit test found.</summary>
    public enum HitTestResultType
    {
        None, ViewTextArea, ViewTextAreaAfterLineEnd, ViewTextAreaOverCharacter,
        ViewTextAreaOverIntraTextSpacer, ViewTextAreaOverIntraLineSpacer, ViewMargin
    }
}
