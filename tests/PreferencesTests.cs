/*
 * Tests EditorDocumentFiltering, which hooks a document's text changes. It cancels edits to a
 * document flagged read-only unless an event handler suppresses the flag. It refuses a line longer
 * than a UTF-8 byte limit and raises an event saying which limit was passed. It replaces
 * characters the document's code page cannot hold. A separate test checks that MessagesManager
 * exposes the strings given to InitializeMessages as named members.
 */
using System.Collections.Generic;
using ActiproSoftware.Text;
using Xunit;

namespace NationalInstruments.MISAZA.SourceEditor.Tests
{
    public class DocumentFilteringTests
    {
        [Fact]
        public void ChangeToReadOnlyDocumentIsCancelledUnlessTheHostSuppressesTheFlag()
        {
            var document = TestDocuments.Create("abc");
            // The read-only flag is set before the filtering object is built, overriding the false
            // that TestDocuments stores.
            document.Properties[Editor.ReadOnlyKey] = true;
            var filtering = new EditorDocumentFiltering(document);
            int attempts = 0;
            filtering.attemptToChangeReadOnlyDocumentEvent += e => attempts++;

            // The insert is cancelled: the text stays "abc" and the event fires once.
            document.InsertText(TextChangeTypes.Custom, 0, "x");
            Assert.Equal("abc", document.CurrentSnapshot.Text);
            Assert.Equal(1, attempts);

            // The counting handler stays subscribed. This second handler sets SupressReadOnlyFlag,
            // and after that the same insert goes through.
            filtering.attemptToChangeReadOnlyDocumentEvent += e => e.SupressReadOnlyFlag = true;
            document.InsertText(TextChangeTypes.Custom, 0, "x");
            Assert.Equal("xabc", document.CurrentSnapshot.Text);
        }

        [Fact]
        public void LineLongerThanTheLimitInUtf8BytesIsRefused()
        {
            var document = TestDocuments.Create("abc");
            var filtering = new EditorDocumentFiltering(document);
            LineLimitsExceededEventArgs exceeded = null;
            filtering.lineLimitsExceededEvent += e => exceeded = e;
            // three bytes a character: 3 + 339 * 3 bytes fill the limit exactly, one more character passes it
            string atLimit = "abc" + new string('\u4e2d', (EditorDocumentFiltering.MaxTextLineLength - 3) / 3);

            // Only the added characters are inserted after the existing "abc", so the one change
            // brings the line exactly to the limit and no event is raised.
            document.InsertText(TextChangeTypes.Custom, 3, atLimit.Substring(3));
            Assert.Equal(atLimit, document.CurrentSnapshot.Text);
            Assert.Null(exceeded);
            // One more three-byte character at the front passes the limit. The document keeps its
            // text and the event reports the line length, not the line count.
            document.InsertText(TextChangeTypes.Custom, 0, "\u4e2d");

            Assert.Equal(atLimit, document.CurrentSnapshot.Text);
            Assert.True(exceeded.LineLengthExcdeeded);
            Assert.False(exceeded.NumLinesExceeded);
        }

        [Fact]
        public void CharactersOutsideAnAnsiCodePageAreReplacedButKeptUnderUtf8()
        {
            // Code page 1252 cannot hold this character, while the default 65001 used below is
            // UTF-8 and can.
            var ansi = TestDocuments.Create("", 1252);
            var ansiFiltering = new EditorDocumentFiltering(ansi);
            ansi.InsertText(TextChangeTypes.Custom, 0, "a\u4e2db");
            Assert.Equal("a" + EditorDocumentFiltering.InvalidCharReplacement + "b", ansi.CurrentSnapshot.Text);
            Assert.True(ansiFiltering.InvalidCharsReplacedForLastTextChange);

            var utf8 = TestDocuments.Create("");
            var utf8Filtering = new EditorDocumentFiltering(utf8);
            utf8.InsertText(TextChangeTypes.Custom, 0, "a\u4e2db");
            Assert.Equal("a\u4e2db", utf8.CurrentSnapshot.Text);
            Assert.False(utf8Filtering.InvalidCharsReplacedForLastTextChange);
        }
    }

    public class MessagesManagerTests
    {
        [Fact]
        public void MessagesGivenToInitializeMessagesComeBackByName()
        {
            var texts = new List<string> { "loop", "command", "graph", "none", "unknown", "functions", "macros", "variables", "typedefs", "misc" };
            // Accessed as dynamic, so the named members are bound at run time.
            dynamic messages = new MessagesManager();
            // By the assertions below, list position picks the member: index 2 becomes Graph,
            // index 5 AutoCompleteFilterFunctions and index 9 AutoCompleteFilterMiscellaneous.
            messages.InitializeMessages(texts);

            Assert.Equal("graph", (string)messages.Graph);
            Assert.Equal("functions", (string)messages.AutoCompleteFilterFunctions);
            Assert.Equal("misc", (string)messages.AutoCompleteFilterMiscellaneous);
        }
    }
}
