// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining
{
    /// <summary>When automatic outlining is refreshed.</summary>
    public enum AutomaticOutliningUpdateTrigger { ParseDataChanged }

    /// <summary>Outlining mode of a document.</summary>
    public enum OutliningMode { None, Automatic }

    /// <summary>A language service that provides the outlining source of a snapshot.</summary>
    public interface IOutliner
    {
        AutomaticOutliningUpdateTrigger UpdateTrigger { get; }
        IOutliningSource GetOutliningSource(ITextSnapshot snapshot);
    }

    /// <summary>A source of outlining nodes for one snapshot.</summary>
    public interface IOutliningSource
    {
    }

    /// <summary>Describes a kind of outlining node.</summary>
    public interface IOutliningNodeDefinition
    {
        string Key { get; }
        bool HasEndDelimiter { get; }
        bool IsCollapsible { get; }
        bool IsDefaultCollapsed { get; }
        bool IsImplementation { get; }
        object GetCollapsedContent(IOutliningNode node);
    }

    /// <summary>A node of the outlining tree.</summary>
    public interface IOutliningNode
    {
        bool IsRoot { get; }
        bool IsCollapsed { get; set; }
        int Count { get; }
        IOutliningNode this[int index] { get; }
        TextSnapshotRange SnapshotRange { get; }
        IOutliningNode FindNodeRecursive(int offset);
    }

    /// <summary>The outlining state of a document.</summary>
    public interface IOutliningManager
    {
        OutliningMode ActiveMode { get; set; }
        IOutliningNode RootNode { get; }
        IEnumerable<IOutliningNode> GetStartingNodes(TextSnapshotRange snapshotRange);
    }
}
