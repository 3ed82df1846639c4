/*
 * Tests editing helpers against documents from TestDocuments. These cover how DocumentTextEditor
 * groups its edits for undo, which line events EditorDocumentLinesChangedNotifier raises, and how
 * LineBreakPlan marks follow or ignore edits. They also check the bytes DocumentSaver writes,
 * block commenting and uncommenting by LanguageCommenter, and the two whole-document tab
 * conversions.
 */
using System.Collections.Generic;
using System.IO;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using App.Editor;
using Xunit;

namespace NationalInstruments.MISAZA.SourceEditor.Tests
{
    public class TextEditingTests
    {
        // a change, then three edits in mergeable mode, then one undo
        private static string UndoOnceAfterMergeableEdits(bool firstTextChangeIsMergeable, out int changeCount)
        {
            EditorDocument document = TestDocuments.Create("base");
            // This plain insert happens before the editor exists, giving undo an earlier change to
            // merge with or stop at.
            document.InsertText(TextChangeTypes.Custom, 0, "0");
            var editor = new DocumentTextEditor(document, firstTextChangeIsMergeable);
            editor.AppendText("!");
            editor.InsertText(0, ">");
            // The range 1 to 2 is the "0", so ">0base!" becomes ">Bbase!".
            editor.ReplaceText(new TextRange(1, 2), "B");
            Assert.Equal(">Bbase!", document.CurrentSnapshot.Text);
            changeCount = editor.ChangeCount;
            Assert.True(document.UndoHistory.Undo());
            return document.CurrentSnapshot.Text;
        }

        [Fact]
        public void MergeableModeCountsItsChangesAndOneUndoRevertsTheMergedUnit()
        {
            // Without merging the first change, one undo removes the three edits and stops at
            // "0base". With it, the earlier "0" insert is undone too, leaving "base".
            Assert.Equal("0base", UndoOnceAfterMergeableEdits(false, out int changeCount));
            Assert.Equal(3, changeCount);
            Assert.Equal("base", UndoOnceAfterMergeableEdits(true, out changeCount));
        }

        [Fact]
        public void LinesNotifierReportsDeletedAndShiftedLines()
        {
            EditorDocument document = TestDocuments.Create("a\nb\nc\nd\ne");
            var notifier = new EditorDocumentLinesChangedNotifier(document);
            var events = new List<string>();
            notifier.linesDeletedEvent += e => events.Add($"deleted {e.StartLine}-{e.EndLine}");
            notifier.linesShiftedEvent += e => events.Add($"shifted {e.StartLine} by {e.Delta}");

            document.DeleteText(TextChangeTypes.Custom, new TextRange(2, 6));
            document.InsertText(TextChangeTypes.Custom, 1, "\nx\ny");

            Assert.Equal(new[] { "deleted 1-2", "shifted 3 by -2", "shifted 1 by 2" }, events);
        }

        [Fact]
        public void ExcludedLinesFollowTheirTextUnlessTheChangePreservesLineMarks()
        {
            EditorDocument document = TestDocuments.Create("a\nb\nc\nd\ne");
            var plan = new LineBreakPlan(document, new EditorDocumentLinesChangedNotifier(document));
            plan.MarkLines(2, 1);
            plan.MarkLines(4, 1);

            // Two lines added at the top move both marks down by two.
            document.InsertText(TextChangeTypes.Custom, 0, "x\ny\n");
            Assert.Equal(new[] { 4, 6 }, plan.LineMarks);

            document.DeleteText(TextChangeTypes.Custom, document.CurrentSnapshot.Lines[4].TextRange);
            document.DeleteText(TextChangeTypes.Custom, new TextRange(document.CurrentSnapshot.Lines[3].EndOffset, document.CurrentSnapshot.Lines[4].EndOffset));
            Assert.Equal(new[] { 5 }, plan.LineMarks);

            // With the first TextChangeCustomOptions argument set to true, the marks stay where
            // they are instead of moving down with the inserted line.
            var options = new TextChangeOptions { CustomData = new TextChangeCustomOptions(true, null) };
            document.InsertText(TextChangeTypes.Custom, 0, "z\n", options);
            Assert.Equal(new[] { 5 }, plan.LineMarks);
            Assert.True(plan.IsMarked(5));
        }

        [Fact]
        public void DocumentSaverWritesADocumentWithExcludedLinesWithTheTerminatorAndCodePage()
        {
            EditorDocument document = TestDocuments.Create("caf\u00e9\nline");
            var plan = new LineBreakPlan(document, new EditorDocumentLinesChangedNotifier(document));
            plan.MarkLines(1, 1);
            string path = Path.GetTempFileName();
            try
            {
                DocumentSaver.SaveDocument(document, path, TextUtilities.GetEncodingForCodepage(1252), "\r\n", true, plan);
                // Under code page 1252 "é" is the single byte 0xE9, and the lines are joined by
                // 13, 10: ten bytes in all.
                Assert.Equal(new byte[] { (byte)'c', (byte)'a', (byte)'f', 0xE9, 13, 10, (byte)'l', (byte)'i', (byte)'n', (byte)'e' }, File.ReadAllBytes(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SelectionInsideALineIsBlockCommentedAndTheBlockUncommented()
        {
            EditorDocument document = TestDocuments.Create("int a = b;");
            var commenter = new LanguageCommenter();

            // Offsets 4 to 9 are "a = b" inside one line, so it gets wrapped in a block comment.
            commenter.Comment(new TextSnapshotRange(document.CurrentSnapshot, new TextRange(4, 9)), new TextChangeOptions());
            Assert.Equal("int /*a = b*/;", document.CurrentSnapshot.Text);
            // a whole line takes the line comment, whose prefix is hidden
            commenter.Comment(document.CurrentSnapshot.Lines[0].SnapshotRange, new TextChangeOptions());
            Assert.Equal("int /*a = b*/;", document.CurrentSnapshot.Text);

            commenter.Uncomment(new TextSnapshotRange(document.CurrentSnapshot, new TextRange(6, 11)), new TextChangeOptions());
            Assert.Equal("int a = b;", document.CurrentSnapshot.Text);
        }

        [Fact]
        public void TabConversionsChangeTheDocumentAsTheirNamesSay()
        {
            EditorDocument document = TestDocuments.Create("\tif (a)\n\t\tb = \"\t\";\n  x");

            // With width 4 each tab moves to the next multiple of 4, even inside a string. The tab
            // after the quote at column 12 starts at 13, so it becomes 3 spaces.
            Assert.True(ConvertTabsToSpacesWholeDocumentAction.ApplyTabConversion(document.CurrentSnapshot, new TextChangeOptions(), 4));
            Assert.Equal("    if (a)\n        b = \"   \";\n  x", document.CurrentSnapshot.Text);

            // Only leading runs of 4 spaces become tabs, so the 3 spaces in the string and the 2
            // before "x" stay as they are.
            Assert.True(ConvertLeadingSpacesToTabsWholeDocumentAction.ApplyLeadingSpacesToTabs(document.CurrentSnapshot, new TextChangeOptions(), 4));
            Assert.Equal("\tif (a)\n\t\tb = \"   \";\n  x", document.CurrentSnapshot.Text);
        }
    }
}
