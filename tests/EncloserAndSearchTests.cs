/*
 * Exercises brace and comment pairing and text search against small documents built by
 * TestDocuments.Create. The encloser tests read through one snapshot reader, so each scanner call
 * resumes where the previous one stopped, and the expected lines and columns are zero-based. The
 * search test reuses one TextSearchManager, passing the full parameter set before each FindNext.
 * It compares the matches as offset:text strings.
 */
using System.Linq;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Searching;
using App.Editor;
using Xunit;

namespace NationalInstruments.MISAZA.SourceEditor.Tests
{
    public class EncloserScannerTests
    {
        [Fact]
        public void FindsTheBalancedBlockCloserThenTheUnbalancedCloserOfTheEnclosingBlock()
        {
            EditorDocument document = TestDocuments.Create("void f()\n{\n  if (a) { b(\"}\"); /* } */ }\n}\nx");
            ITextSnapshotReader reader = document.CurrentSnapshot.GetReader(new TextPosition(2, 0));

            Encloser inner = EncloserScanner.FindUnbalancedEncloser(reader, EncloserKind.CurlyBrace);
            Encloser outer = EncloserScanner.FindUnbalancedEncloser(reader, EncloserKind.CurlyBrace);

            Assert.Equal((2, 27, EncloserState.Balanced, 0), (inner.Line, inner.Col, inner.State, inner.NestingLevel));
            Assert.Equal((3, 0, EncloserState.Unbalanced), (outer.Line, outer.Col, outer.State));
            Assert.Null(EncloserScanner.FindUnbalancedEncloser(reader, EncloserKind.CurlyBrace));
        }

        [Fact]
        public void CollectEnclosersPairsBracesCommentGroupsAndPragmaRegions()
        {
            EditorDocument document = TestDocuments.Create("// one\n// two\n#pragma region R\nint f()\n{\n  return 0;\n}\n#pragma endregion\n/* c\n */");
            const EncloserKind kinds = EncloserKind.CurlyBrace | EncloserKind.SingleLineComment | EncloserKind.MultiLineComment |
                EncloserKind.MixedCommentGroup | EncloserKind.Preprocessor;

            // Keeping only Open enclosers lists each pair once, through its opening half and its
            // Pair.
            var pairs = EncloserScanner.CollectEnclosers(document.CurrentSnapshot.GetReader(0), kinds, true)
                .Where(encloser => encloser.Direction == EncloserDirection.Open)
                .Select(encloser => (encloser.Kind, encloser.Line, encloser.Pair?.Line, encloser.State));

            Assert.Equal(new (EncloserKind, int, int?, EncloserState)[]
            {
                (EncloserKind.SingleLineComment, 0, 1, EncloserState.Balanced),
                (EncloserKind.Preprocessor, 2, 6, EncloserState.Balanced),
                (EncloserKind.CurlyBrace, 4, 6, EncloserState.Balanced),
                (EncloserKind.MultiLineComment, 8, 9, EncloserState.Balanced)
            }, pairs);
        }
    }

    public class TextSearchManagerTests
    {
        /// <summary>
        /// Formats each match as its start offset and matched text, such as 6:abc, so assertions
        /// compare plain strings.
        /// </summary>
        private static string[] Found(ISearchResultSet results)
        {
            return results.Results.Select(result => $"{result.FindSnapshotRange.StartOffset}:{result.FindSnapshotRange.Text}").ToArray();
        }

        [Fact]
        public void FindNextStartsAtTheOffsetAndWrapsOnlyWhenAsked()
        {
            EditorDocument document = TestDocuments.Create("abc x abc y abc");
            var search = new TextSearchManager(document);

            search.SetSearchParams(null, false, false, false, false, false, "abc", null, false, false, 1);
            // Matches start at 0, 6 and 12; starting at offset 1 passes the one at 0, so the next
            // is at 6.
            Assert.Equal(new[] { "6:abc" }, Found(search.FindNext()));

            search.SetSearchParams(null, false, false, false, false, false, "abc", null, false, false, 13);
            // The last match starts at 12, before offset 13, so without wrapping nothing is found;
            // setting the second flag wraps around to the match at 0.
            Assert.Empty(Found(search.FindNext()));
            search.SetSearchParams(null, true, false, false, false, false, "abc", null, false, false, 13);
            Assert.Equal(new[] { "0:abc" }, Found(search.FindNext()));

            search.SetSearchParams(null, false, false, true, false, false, "abc", null, false, false, 11);
            // With the fourth flag set the search runs backward from offset 11, passing the match
            // at 12 and finding the one at 6.
            Assert.Equal(new[] { "6:abc" }, Found(search.FindNext()));

            // case, whole word and regular expression reach the search together
            search = new TextSearchManager(TestDocuments.Create("Ab1 ab12 ab1"));
            search.SetSearchParams(null, false, true, false, false, false, @"ab\d", null, true, true, 0);
            // Ab1 at 0 fails the case match and the ab1 at the start of ab12 at 4 fails the
            // whole-word test, leaving only the match at 9.
            Assert.Equal(new[] { "9:ab1" }, Found(search.FindNext()));
        }
    }
}
