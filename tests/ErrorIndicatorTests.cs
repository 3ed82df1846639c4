/*
 * Tests error-indicator tracking in two ways. The first test adds warning indicators through a
 * tracker wired to a lines-changed notifier. It then checks that the line list the tracker keeps
 * in the document's properties stays sorted, and that entries shift or disappear as lines are
 * inserted and deleted. The second test checks how the sorted collection of column elements orders
 * its messages, and that it finds a message by equality.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using App.Editor;
using Xunit;

namespace NationalInstruments.MISAZA.SourceEditor.Tests
{
    public class ErrorIndicatorTests
    {
        [Fact]
        public void IndicatorLinesStayInOrderAndFollowEdits()
        {
            EditorDocument document = TestDocuments.Create("l0\nl1\nl2\nl3\nl4\nl5");
            var tracker = new ErrorIndicatorTracker(document, new EditorDocumentLinesChangedNotifier(document));
            tracker.SuspendUpdates();
            // warnings: other severities build the glyph tag, a WPF element
            tracker.AddIndicator(4, 0, "w4", ErrorIndicatorSeverity.Warning);
            // Indicators go in as 4, 1, 2, so the assertion below shows the list sorts by line
            // rather than keeping insertion order.
            tracker.AddIndicator(1, 0, "w1", ErrorIndicatorSeverity.Warning);
            tracker.AddIndicator(2, 0, "w2", ErrorIndicatorSeverity.Warning);
            // This is the same list object the tracker keeps updating, so the later assertion on
            // it sees the edits without fetching it again.
            var lines = (ErrorIndicatorLineList)document.Properties[Constants.KeyErrorIndicatorLineElementCollection];
            Assert.Equal(new[] { 1, 2, 4 }, System.Linq.Enumerable.Select(lines, line => line.Line));

            document.InsertText(TextChangeTypes.Custom, 0, "x\n");
            Assert.True(tracker.TryGetIndicator(5, out ErrorIndicatorSeverity severity, out int lineBeforeShifting));
            Assert.Equal(4, lineBeforeShifting);

            ITextSnapshot snapshot = document.CurrentSnapshot;
            document.DeleteText(TextChangeTypes.Custom, new TextRange(snapshot.Lines[3].StartOffset, snapshot.Lines[4].StartOffset));
            Assert.False(tracker.TryGetIndicator(3, out severity, out lineBeforeShifting));
            Assert.True(tracker.TryGetIndicator(4, out severity, out lineBeforeShifting));
            Assert.Equal(new[] { 2, 4 }, System.Linq.Enumerable.Select(lines, line => line.Line));
        }

        [Fact]
        public void LineMessagesAreOrderedErrorsFirstThenByColumnAndSeverity()
        {
            // the sorted list in which a line element keeps its messages
            var messages = new SortedCollection<ErrorIndicatorColumnElement>
            {
                new ErrorIndicatorColumnElement(5, "note5", ErrorIndicatorSeverity.Note),
                new ErrorIndicatorColumnElement(10, "error10", ErrorIndicatorSeverity.Error),
                new ErrorIndicatorColumnElement(5, "warning5", ErrorIndicatorSeverity.Warning),
                new ErrorIndicatorColumnElement(2, "note2", ErrorIndicatorSeverity.Note),
                new ErrorIndicatorColumnElement(3, "error3", ErrorIndicatorSeverity.Error),
                new ErrorIndicatorColumnElement(5, "include5", ErrorIndicatorSeverity.WarningAtIncludeDirective)
            };

            // The expected order puts WarningAtIncludeDirective in the first group with the
            // errors, sorted by column 3, 5, 10. The rest follow by column, and at equal column 5
            // the warning comes before the note.
            Assert.Equal(new[] { "error3", "include5", "error10", "note2", "warning5", "note5" }, System.Linq.Enumerable.Select(messages, message => message.Text));
            // a line element drops a message only when the list already holds an equal one
            bool holdsSameError = messages.Contains(new ErrorIndicatorColumnElement(10, "error10", ErrorIndicatorSeverity.Error));
            // This element differs from the stored error in both column and text, so it is not
            // found.
            bool holdsOtherError = messages.Contains(new ErrorIndicatorColumnElement(11, "error11", ErrorIndicatorSeverity.Error));
            Assert.True(holdsSameError);
            Assert.False(holdsOtherError);
        }
    }
}
