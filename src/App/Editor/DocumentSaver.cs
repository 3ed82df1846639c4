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
                int capacity = document.CurrentSnapshot.Length + lineCount * 4;
                LineOffsetList insertionLines = plan.LineMarks;
                StringBuilder stringBuilder = new StringBuilder(capacity);
                int num = 0;
                int count = insertionLines.Count;
                foreach (ITextSnapshotLine current in document.CurrentSnapshot.Lines)
                {
                    if (num < count && insertionLines[num] == current.Index)
                    {
                        stringBuilder.Append(string.Empty);
                        num++;
                    }
                    stringBuilder.Append(current.Text);
                    if (current.Index != lineCount - 1)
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
