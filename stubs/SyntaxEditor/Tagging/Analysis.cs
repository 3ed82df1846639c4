// Stand-in for the editor framework, written from the project's calls.
using System.Collections.ObjectModel;

namespace ActiproSoftware.Text.Analysis
{
    /// <summary>Finds matching structural constructs (such as brace pairs).</summary>
    public interface IStructureMatcher
    {
        IStructureMatchResultSet Match(TextSnapshotOffset snapshotOffset, IStructureMatchOptions options);
    }

    /// <summary>Options of a structure match.</summary>
    public interface IStructureMatchOptions
    {
    }

    /// <summary>The results of a structure match.</summary>
    public interface IStructureMatchResultSet
    {
    }

    /// <summary>Edges of a match result.</summary>
    public enum StructureMatchEdges
    {
        Start,
        End,
    }
}

namespace ActiproSoftware.Text.Analysis.Implementation
{
    /// <summary>One matched range.</summary>
    public class StructureMatchResult
    {
        public StructureMatchResult(TextSnapshotRange snapshotRange)
        {
            this.SnapshotRange = snapshotRange;
        }

        public TextSnapshotRange SnapshotRange { get; }

        public bool IsSource { get; set; }

        public StructureMatchEdges MatchEdges { get; set; }

        public TextSnapshotOffset NavigationSnapshotOffset { get; set; }
    }

    /// <summary>A list of match results.</summary>
    public class StructureMatchResultCollection : Collection<StructureMatchResult>
    {
    }

    /// <summary>The results of a structure match.</summary>
    public class StructureMatchResultSet : IStructureMatchResultSet
    {
        public StructureMatchResultSet(StructureMatchResultCollection results)
        {
            this.Results = results ?? new StructureMatchResultCollection();
        }

        public StructureMatchResultCollection Results { get; }
    }
}
