using System;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Utility;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using App.Editor;


namespace NationalInstruments.MISAZA.SourceEditor
{
    public class ConvertLeadingSpacesToTabsWholeDocumentAction : EditActionBase
    {
        private static void TabifyRange(ITextSnapshot snapshot, ITextChange textChange, int tabSize)
        {
            ITextBufferReader reader = snapshot.GetReader(0).BufferReader;
            TextRange textRange = snapshot.TextRange;
            reader.Offset = textRange.StartOffset;
            bool flag = false;
            int num = 0;
            int num2 = 0;
            while (reader.Offset < textRange.EndOffset)
            {
                char c = reader.Read();
                if (c != '\n')
                {
                    if (c == ' ' && !flag)
                    {
                        num++;
                    }
                    else
                    {
                        if (num > 0)
                        {
                            if (c == '\t')
                            {
                                textChange.DeleteText(reader.Offset - num - 1, num);
                            }
                            num = 0;
                        }
                        if (c == '\t')
                        {
                            num2 = tabSize - 1;
                        }
                        else
                        {
                            flag = true;
                        }
                    }
                    if (++num2 != tabSize)
                    {
                        continue;
                    }
                    if (num > 0)
                    {
                        if (num == num2)
                        {
                            textChange.ReplaceText(reader.Offset - num, num, "\t");
                        }
                    }
                    num = 0;
                }
                else
                {
                    flag = false;
                    num = 0;
                }
                num2 = 0;
            }
        }

        internal static bool ApplyLeadingSpacesToTabs(ITextSnapshot textSnapshot, ITextChangeOptions options, int tabSize)
        {
            options.OffsetDelta = TextChangeOffsetDelta.SequentialOnly;
            ITextChange textChange = textSnapshot.CreateTextChange(TextChangeTypes.ConvertSpacesToTabs, options);
            ConvertLeadingSpacesToTabsWholeDocumentAction.TabifyRange(textSnapshot, textChange, tabSize);
            return textChange.Apply();
        }

        public override bool CanExecute(IEditorView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            return !((ActiproSoftware.Text.ITextDocument)((ITextView)view).SyntaxEditor.Document).IsReadOnly;
        }

        public override void Execute(IEditorView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            try
            {
                ((ITextView)view).SyntaxEditor.SuspendEditorViewSelectionEvents();
                TextPositionRange textPositionRange = TextUtilities.ToVisualRange(view.Selection.PositionRange, ((ITextView)view).CurrentSnapshot, ((ActiproSoftware.Text.ITextDocument)((ITextView)view).SyntaxEditor.Document).TabSize);
                if (ConvertLeadingSpacesToTabsWholeDocumentAction.ApplyLeadingSpacesToTabs(((ITextView)view).CurrentSnapshot, new EditorViewTextChangeOptions(view)
                {
                    CheckReadOnly = true
                }, ((ActiproSoftware.Text.ITextDocument)((ITextView)view).SyntaxEditor.Document).TabSize))
                {
                    TextPositionRange positionRange = TextUtilities.ToCharacterRange(textPositionRange, ((ITextView)view).CurrentSnapshot, ((ActiproSoftware.Text.ITextDocument)((ITextView)view).SyntaxEditor.Document).TabSize);
                    view.Selection.SelectRange(positionRange);
                    ((ActiproSoftware.Text.ITextDocument)((ITextView)view).SyntaxEditor.Document).UndoHistory.ApplySelectionPositionRange(view.Selection.PositionRange);
                }
            }
            finally
            {
                ((ITextView)view).SyntaxEditor.ResumeEditorViewSelectionEvents();
            }
        }
    }
}
