/*
 * Tests the taggers whose providers TestDocuments registers, always reading their tags over the
 * whole current snapshot. The highlight tagger marks whole-word matches and then semantic ranges
 * in their place. The squiggle tagger turns a diagnostics collection into message-bearing
 * squiggles that follow later edits. The dimmed-text tagger shows the lines a LineBreakPlan marks.
 * The execution-state tagger keeps one range and reaches an aggregator created before the tagger
 * itself.
 */
using System.Linq;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using App.Editor;
using Xunit;

namespace NationalInstruments.MISAZA.SourceEditor.Tests
{
    public class TaggerTests
    {
        /// <summary>
        /// Asks for tags over one range spanning the entire snapshot with a null context, and
        /// copies the result into an array.
        /// </summary>
        private static TagSnapshotRange<T>[] AllTags<T>(ITagger<T> tagger, ITextSnapshot snapshot) where T : ITag
        {
            return tagger.GetTags(new NormalizedTextSnapshotRangeCollection(snapshot.SnapshotRange), null).ToArray();
        }

        [Fact]
        public void HighlightTaggerTagsEachWholeWordOccurrenceAndAnswersPositions()
        {
            EditorDocument document = TestDocuments.Create("int count;\ncount = counter + count;");
            // The tagger comes from the provider the test language registered in TestDocuments.
            HighlightTagger tagger = document.GetTagger<HighlightTagger, IClassificationTag>(true);

            tagger.SetWordHighlight("count");

            var tags = AllTags(tagger, document.CurrentSnapshot);
            Assert.Equal(new[] { "count", "count", "count" }, tags.Select(tag => tag.SnapshotRange.Text));
            Assert.All(tags, tag => Assert.Same(MISAZAClassificationTypes.WordHighlight, tag.Tag.ClassificationType));
            Assert.True(tagger.IsPositionHighlighted(new TextPosition(1, 2)));
            Assert.False(tagger.IsPositionHighlighted(new TextPosition(1, 12)));

            var ranges = new SemanticHighlightRangesCollection { { 1, new System.Collections.Generic.List<TextRange> { new TextRange(8, 15) } } };
            tagger.SetSemanticHighlight(ranges, "counter");
            tags = AllTags(tagger, document.CurrentSnapshot);
            // The semantic highlight takes the place of the word highlight, so only one tag
            // remains.
            Assert.Equal("counter", Assert.Single(tags).SnapshotRange.Text);
            Assert.Same(MISAZAClassificationTypes.SemanticHighlight, tags[0].Tag.ClassificationType);
        }

        [Fact]
        public void SquiggleTaggerYieldsOneSquigglePerDiagnosticWithItsMessage()
        {
            EditorDocument document = TestDocuments.Create("int a = b;\nreturn c;");
            var diagnostics = new CDiagnosticsCollection(document.CurrentSnapshot);
            diagnostics.Add(0, 8, 1, DiagSeverity.Err, "b undeclared");
            diagnostics.Add(1, 7, 1, DiagSeverity.Warn, "c unused");
            SquiggleTagger tagger = document.GetTagger<SquiggleTagger, ISquiggleTag>(true);

            tagger.SetDiagnostics(diagnostics);
            // The newline is inserted after SetDiagnostics, so the squiggles must be moved onto
            // the new snapshot.
            document.InsertText(TextChangeTypes.Custom, 0, "\n");

            var tags = AllTags(tagger, document.CurrentSnapshot);
            Assert.All(tags, tag => Assert.Same(document.CurrentSnapshot, tag.SnapshotRange.Snapshot));
            Assert.Equal(new[] { (9, 10), (19, 20) }, tags.Select(tag => (tag.SnapshotRange.StartOffset, tag.SnapshotRange.EndOffset)));
            Assert.Equal(new[] { "b undeclared", "c unused" }, tags.Select(tag => ((PlainTextContentProvider)tag.Tag.ContentProvider).Text));
            Assert.Same(MISAZAClassificationTypes.ErrorSquiggle, tags[0].Tag.ClassificationType);
            Assert.Same(MISAZAClassificationTypes.WarningSquiggle, tags[1].Tag.ClassificationType);
        }

        [Fact]
        public void DimmedTextTaggerYieldsTheLinesTheLineBreakPlanMarks()
        {
            EditorDocument document = TestDocuments.Create("a\nb\nc\nd");
            var plan = new LineBreakPlan(document, new EditorDocumentLinesChangedNotifier(document));
            plan.MarkLines(1, 2);

            // The plan is never handed to the tagger, yet the tagger obtained from the document
            // reports its marks.
            var tags = AllTags(document.GetTagger<DimmedTextTagger, IClassificationTag>(true), document.CurrentSnapshot);

            Assert.Equal(new[] { "b", "c" }, tags.Select(tag => tag.SnapshotRange.Text));
            Assert.All(tags, tag => Assert.Same(MISAZAClassificationTypes.DimmedText, tag.Tag.ClassificationType));
        }

        [Fact]
        public void ExecutionStateKeepsOneRangeAndReachesTheViewAggregatorMadeBeforeItsTagger()
        {
            EditorDocument document = TestDocuments.Create("first();\nsecond();");
            ITextSnapshot snapshot = document.CurrentSnapshot;
            // the execution-line indicator's aggregator exists before the first SetCurrentExecutionStatement
            var aggregator = new TagAggregator<ExecutionStateTag>(document);
            int changes = 0;
            // Counts every TagsChanged the aggregator forwards.
            aggregator.TagsChanged += (sender, e) => changes++;
            ExecutionStateTagger execution = document.GetTagger<ExecutionStateTagger, ExecutionStateTag>(true);

            execution.SetState(snapshot.Lines[0].SnapshotRange, false);
            // The first state change reaches the aggregator even though the tagger did not exist
            // when the aggregator was created.
            Assert.NotEqual(0, changes);
            // The second range replaces the first, and the flag passed here is what IsSuspended
            // reports.
            execution.SetState(snapshot.Lines[1].SnapshotRange, true);

            var state = Assert.Single(aggregator.GetTags(new[] { snapshot.SnapshotRange }));
            Assert.Equal("second();", state.SnapshotRange.Text);
            Assert.True(state.Tag.IsSuspended);
            // Clear removes the one range, so the aggregator returns no tags.
            execution.Clear();
            Assert.Empty(aggregator.GetTags(new[] { snapshot.SnapshotRange }));
        }
    }
}
