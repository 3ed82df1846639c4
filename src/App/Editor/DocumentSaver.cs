/*
 * Saves an editor document to a file in one of two ways. If no plan applies or the plan has no
 * marks, the document's own SaveFile writes it. Otherwise the text is rebuilt line by line, with
 * the given terminator between lines, while the plan's line marks are walked in step, and then
 * written with File.WriteAllText.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using NationalInstruments.MISAZA.SourceEditor;
using System.Collections;
using System.IO;
using System.Text;

namespace App.Editor
{
    static class DocumentSaver
    {
        public static void SaveDocument(EditorDocument document, string path, Encoding encoding, string lineTerminator, bool applyPlan, LineBreakPlan plan)
        {
            if (applyPlan && plan.HasMarks())
            {
                int lineCount = ((ICollection)document.CurrentSnapshot.Lines).Count;
                // The capacity is the text length plus four characters per line for terminators,
                // so 100 characters over 10 lines reserves 140.
                int capacity = document.CurrentSnapshot.Length + lineCount * 4;
                LineOffsetList insertionLines = plan.LineMarks;
                StringBuilder stringBuilder = new StringBuilder(capacity);
                int markIndex = 0;
                int markCount = insertionLines.Count;
                foreach (ITextSnapshotLine line in document.CurrentSnapshot.Lines)
                {
                    // Marks are used strictly in order, so this only works when LineMarks is
                    // sorted by ascending line index. A mark that matches no line index blocks
                    // every mark after it.
                    if (markIndex < markCount && insertionLines[markIndex] == line.Index)
                    {
                        stringBuilder.Append(string.Empty);
                        markIndex++;
                    }
                    stringBuilder.Append(line.Text);
                    // The last line gets no terminator, so 3 lines produce 2 terminators.
                    if (line.Index != lineCount - 1)
                    {
                        stringBuilder.Append(lineTerminator);
                    }
                }
                File.WriteAllText(path, stringBuilder.ToString(), encoding);
            }
            else
            {
                document.SaveFile(path, encoding, lineTerminator.ToActiproLineTerminator());
            }
        }
    }
}
