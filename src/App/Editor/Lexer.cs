using ActiproSoftware.Text;
using ActiproSoftware.Text.Analysis;
using ActiproSoftware.Text.Analysis.Classification;
using ActiproSoftware.Text.Analysis.Implementation;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Lexing;
using ActiproSoftware.Text.Parsing;
using NationalInstruments.MISAZA.SourceEditor;
using System;

namespace App.Editor
{
    internal class ParseResult : IParseData
    {
        private SnapshotSource m_Data;

        public SnapshotSource Data
        {
            get  { return m_Data; } 
            set { m_Data = value; } 
        }

        public void SetSource(SnapshotSource source) => Data = source;
    }

    /// <summary>
    /// Provides semantic object analysis to identify pairs of matched structural constructs.
    /// </summary>
    internal class StructureMatcher : IStructureMatcher
    {

        /// <summary>
        /// Performs structure matching analysis and returns the results.
        /// </summary>
        /// <param name="snapshotOffset">The snapshot/offset where the matching occurs.</param>
        /// <param name="options">The <see cref="IStructureMatchOptions"/> to use when attempting the match.</param>
        /// <returns>A <see cref="StructureMatchResultSet"/> containing the results.</returns>
        public IStructureMatchResultSet Match(TextSnapshotOffset snapshotOffset, IStructureMatchOptions options)
        {
            // Validate parameters
            if (snapshotOffset.IsDeleted)
                throw new ArgumentNullException("snapshotOffset");

            ITextSnapshot snapshot = snapshotOffset.Snapshot;

            var ch = EnclosingPairFinder.FindEncloser(snapshot, snapshotOffset.Offset, true);
            if (ch == null)
                return null;

            // Is there a pair?
            Encloser pair = ch.Pair;
            if (pair == null)
                return null;

            // Only balanced pairs are matched
            if (pair.State != EncloserState.Balanced)
                return null;

            // Determine the offset of the char
            int chOffset = ch.GetOffset(snapshot), pairOffset = pair.GetOffset(snapshot);
            int startOffset = Math.Min(chOffset, pairOffset), endOffset = Math.Max(chOffset, pairOffset);

            // Get the structure match results for both chars before returning the result set
            StructureMatchResultCollection structureMatchResults = new StructureMatchResultCollection();
            structureMatchResults.Add(new StructureMatchResult(new TextSnapshotRange(snapshot, startOffset, startOffset + 1))
            {
                IsSource = chOffset == startOffset,
                MatchEdges = StructureMatchEdges.Start,
                NavigationSnapshotOffset = new TextSnapshotOffset(snapshot, startOffset)
            });

            structureMatchResults.Add(new StructureMatchResult(new TextSnapshotRange(snapshot, endOffset, endOffset + 1))
            {
                IsSource = chOffset == endOffset,
                MatchEdges = StructureMatchEdges.Start,
                NavigationSnapshotOffset = new TextSnapshotOffset(snapshot, endOffset)

            });

            // Return the StructureMatchResultSet containing the matched structures
            return new StructureMatchResultSet(structureMatchResults);
        }


    }
}
