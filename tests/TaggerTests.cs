using System.Linq;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using App.Editor;
using Xunit;

namespace NationalInstruments.MISAZA.SourceEditor.Tests
{
    public class TaggerTests
    {
        private static TagSnapshotRange<T>[] AllTags<T>(ITagger<T> tagger, ITextSnapshot snapshot) where T : ITag
        {
            return tagger.GetTags(new NormalizedTextSnapshotRangeCollection(snapshot.SnapshotRange), null).ToArray();
        }

        [Fact]
        public void HighlightTaggerTagsEachWholeWordOccurrenceAndAnswersPositions()
        {
            EditorDocument document = TestDocuments.Create("int count;\ncount = counter + count;");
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
            document.InsertText(TextChangeTypes.Custom, 0, "\n");

            var tags = AllTags(tagger, document.CurrentSnapshot);
            Assert.Equal(new[] { "b", "c" }, tags.Select(tag => tag.SnapshotRange.Text));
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

            var tags = AllTags(document.GetTagger<DimmedTextTagger, IClassificationTag>(true), document.CurrentSnapshot);

            Assert.Equal(new[] { "b", "c" }, tags.Select(tag => tag.SnapshotRange.Text));
            Assert.All(tags, tag => Assert.Same(MISAZAClassificationTypes.DimmedText, tag.Tag.ClassificationType));
        }

        [Fact]
        public void ExecutionStateAndClassificationTaggersKeepOneRangeUntilCleared()
        {
            EditorDocument document = TestDocuments.Create("first();\nsecond();");
            ITextSnapshot snapshot = document.CurrentSnapshot;
            ExecutionStateTagger execution = document.GetTagger<ExecutionStateTagger, ExecutionStateTag>(true);
            ClassificationTagger classification = document.GetTagger<ClassificationTagger, IClassificationTag>(true);

            execution.SetState(snapshot.Lines[0].SnapshotRange, false);
            execution.SetState(snapshot.Lines[1].SnapshotRange, true);
            classification.SetClassification(snapshot.Lines[0].SnapshotRange, MISAZAClassificationTypes.WarningHighlight);
            classification.SetClassification(snapshot.Lines[1].SnapshotRange, MISAZAClassificationTypes.ErrorHighlight);

            var state = Assert.Single(AllTags(execution, snapshot));
            Assert.Equal("second();", state.SnapshotRange.Text);
            Assert.True(state.Tag.IsSuspended);
            var highlight = Assert.Single(AllTags(classification, snapshot));
            Assert.Same(MISAZAClassificationTypes.ErrorHighlight, highlight.Tag.ClassificationType);

            execution.Clear();
            classification.Clear();
            Assert.Empty(AllTags(execution, snapshot));
            Assert.Empty(AllTags(classification, snapshot));
        }
    }
}
