/*
 * Filters every edit made to an editor document by handling its TextChanging event, which the
 * constructor subscribes and Dispose unsubscribes. An edit is cancelled when the document is
 * flagged read-only and no subscriber suppresses that flag. It is also cancelled when it would
 * exceed the line-count or per-line UTF-8 byte limits, and lineLimitsExceededEvent reports which
 * limit was hit. Otherwise, inserted text incompatible with the document's code page is rewritten
 * with "?" by cancelling the edit and applying a substitute change.
 */
using ActiproSoftware.Text;
using System;
using System.Collections.Generic;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public class EditorDocumentFiltering : IDisposable
    {
        /// <summary>
        /// A line may hold at most this many bytes when encoded as UTF-8.
        /// </summary>
        public const int MaxTextLineLength = 1020;
        public const int MaxUtf8BytesForWideChar = 3;
        public const int MaxNumLines = 1000000;
        public const string InvalidCharReplacement = "?";

        /// <summary>
        /// Set to true after a substitute change is applied and reset at the start of the next edit
        /// that is not that substitute.
        /// </summary>
        public bool InvalidCharsReplacedForLastTextChange { get; set; }
        /// <summary>
        /// Marks that the substitute change applied below is the edit now passing through the
        /// handler, so that edit is not rewritten again.
        /// </summary>
        private bool isApplyingReplacement;
        private IEditorDocument document;

        public event EditorDocumentFiltering.LineLimitsExceededEventHandler lineLimitsExceededEvent;

        public event EditorDocumentFiltering.AttemptToChangeReadOnlyDocumentEventHandler attemptToChangeReadOnlyDocumentEvent;

        public EditorDocumentFiltering(IEditorDocument document)
        {
            this.document = document;
            this.InstallDocumentTextChangingEventhandler();
        }

        private void InstallDocumentTextChangingEventhandler() => this.document.TextChanging += new System.EventHandler<TextSnapshotChangingEventArgs>(this.DocumentTextChangingEventHandler);

        private void UninstallDocumentTextChangingEventhandler() => this.document.TextChanging -= new System.EventHandler<TextSnapshotChangingEventArgs>(this.DocumentTextChangingEventHandler);

        private void LineLimitsExceededEvent(LineLimitsExceededEventArgs args)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            EditorDocumentFiltering.LineLimitsExceededEventHandler limitsExceededEvent = this.lineLimitsExceededEvent;
            if (limitsExceededEvent == null)
                return;
            limitsExceededEvent(args);
        }

        private void AttemptToChangeReadOnlyDocumentEvent(AttemptToChangeReadOnlyDocumentEventArgs args)
        {
            EditorDocumentFiltering.AttemptToChangeReadOnlyDocumentEventHandler changeReadOnlyDocumentEvent = this.attemptToChangeReadOnlyDocumentEvent;
            if (changeReadOnlyDocumentEvent == null)
                return;
            changeReadOnlyDocumentEvent(args);
        }

        /// <summary>
        /// Cancels the edit when the document's read-only property is true, unless a subscriber
        /// sets SupressReadOnlyFlag; a true result stops all further filtering.
        /// </summary>
        private bool FilterForReadOnly(TextSnapshotChangingEventArgs e)
        {
            bool cancelled = false;
            if ((bool)this.document.Properties[Preferences.ReadOnlyIgnoreProperty])
            {
                AttemptToChangeReadOnlyDocumentEventArgs args = new AttemptToChangeReadOnlyDocumentEventArgs();
                this.AttemptToChangeReadOnlyDocumentEvent(args);
                if (!args.SupressReadOnlyFlag)
                {
                    e.Cancel = true;
                    cancelled = true;
                }
            }
            return cancelled;
        }

        private bool FilterTextChange(TextSnapshotChangingEventArgs e)
        {
            if (e.NewSnapshot.Lines.Count > MaxNumLines)
            {
                e.Cancel = true;
                this.LineLimitsExceededEvent(new LineLimitsExceededEventArgs(true, false));
                return true;
            }
            // Starts at MaxNumLines, above any valid line index once the count check has passed;
            // with no operations the loop below does not run.
            int firstChangedLine = 1000000;
            int lastChangedLine = 0;
            foreach (ITextChangeOperation change in e.TextChange.Operations)
            {
                lastChangedLine = lastChangedLine <= change.StartPosition.Line ? change.InsertionEndPosition.Line : Math.Max(lastChangedLine + change.LinesDelta, change.InsertionEndPosition.Line);
                firstChangedLine = Math.Min(firstChangedLine, change.StartPosition.Line);
            }
            for (int index = firstChangedLine; index <= lastChangedLine; ++index)
            {
                // 340 is MaxTextLineLength divided by MaxUtf8BytesForWideChar, so the UTF-8 length
                // is computed only for lines that could exceed 1020 bytes.
                if (e.NewSnapshot.Lines[index].Length > 340 && TextEncodingSupport.GetUtf8Length(e.NewSnapshot.Lines[index].Text) > EditorDocumentFiltering.MaxTextLineLength)
                {
                    e.Cancel = true;
                    this.LineLimitsExceededEvent(new LineLimitsExceededEventArgs(false, true));
                    return true;
                }
            }
            return false;
        }

        private void ReplaceInvalidCharsInTextOperations(
          ITextChange textChange,
          IList<ITextChangeOperation> textChangeOperations)
        {
            // The code page against which inserted text is checked is read from the document's
            // properties on each edit.
            int codepage = (int)this.document.Properties[Preferences.FilteringIgnoredCharPreference];
            foreach (ITextChangeOperation change in textChangeOperations)
            {
                if (!change.IsProgrammaticTextReplacement)
                {
                    bool changedFound = true;
                    // Only operations whose inserted text was altered are copied into the
                    // substitute change.
                    string text = TextEncodingSupport.MakeStringAnsiCompatible(change.InsertedText, InvalidCharReplacement, codepage, out changedFound);
                    if (changedFound)
                    {
                        if (change.IsTextReplacement || change.HasDeletion && change.HasInsertion)
                            textChange.ReplaceText(change.StartOffset, change.DeletionLength, text);
                        else if (change.HasInsertion)
                            textChange.InsertText(change.StartOffset, text);
                    }
                }
            }
        }

        /// <summary>
        /// Cancelled edits, read-only edits, undo, redo and edits over the limits leave the handler
        /// before any character replacement.
        /// </summary>
        public void DocumentTextChangingEventHandler(object sender, TextSnapshotChangingEventArgs e)
        {
            if (e.Cancel 
                || this.FilterForReadOnly(e) 
                || e.TextChange.IsUndo || e.TextChange.IsRedo 
                || this.FilterTextChange(e))
                return;
            if (!this.isApplyingReplacement)
                this.InvalidCharsReplacedForLastTextChange = false;
            if ((int)this.document.Properties[Preferences.AllowInvalidTextPreference] == 65001
                || (int)this.document.Properties[Preferences.AllowInvalidTextPreference] == 65002)
                return;
            // When the substitute change passes through the handler, this lets it through once and
            // clears the flag.
            if (this.isApplyingReplacement)
            {
                this.isApplyingReplacement = false;
                return;
            }
            // The substitute change is built on the old snapshot, so its offsets match those of
            // the cancelled edit.
            ITextChange documentTextChange = e.OldSnapshot.CreateTextChange(e.TextChange.Type);
            this.ReplaceInvalidCharsInTextOperations(documentTextChange, e.TextChange.Operations);
            if (documentTextChange.Operations.Count <= 0)
                return;
            e.Cancel = true;
            this.isApplyingReplacement = true;
            // Apply runs after the original edit is cancelled and the flag is set, so the
            // rewritten text takes the edit's place without being filtered again.
            documentTextChange.Apply();
            this.InvalidCharsReplacedForLastTextChange = true;
        }

        public void Dispose()
        { 
            this.UninstallDocumentTextChangingEventhandler(); 
        }

        public delegate void LineLimitsExceededEventHandler(LineLimitsExceededEventArgs e);
        public delegate void AttemptToChangeReadOnlyDocumentEventHandler(AttemptToChangeReadOnlyDocumentEventArgs e);
    }
}
