/*
 * Wraps one EditorDocument and an optional EditorControl view behind one facade for the Manager
 * that owns it. The constructor builds the document and a set of helpers bound to it: preference
 * binding, input filtering, line-change notification, line exclusion, breakpoints, error
 * indicators, token navigation, bookmarks and search. The view is only built by CreateView, and
 * the many methods that forward to it need CreateView to have run first. Text edits take one of
 * three routes, checked in this order: a pending text change opened by StartTextChange, a
 * mergeable-mode DocumentTextEditor, or a direct edit on the document. Destroy disposes the
 * helpers and any IDisposable document properties, then clears undo history.
 */
using System;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Parsing;
using ActiproSoftware.Text.Searching;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using App.Editor;
using ActiproSoftware.Text.Tagging;
using System.Linq;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public partial class Editor
    {
        private Manager m_manager;
        /// <summary>
        /// Null until CreateView runs and again after DestroyView; every member that dereferences
        /// it directly needs a live view.
        /// </summary>
        private EditorControl m_editorControl;
        private EditorDocument m_document;

        private EditorPreferenceBinder m_editorPreferencesSynchronizer;
        private EditorDocumentFiltering m_documentFiltering;
        private EditorDocumentLinesChangedNotifier m_documentLinesChangedNotifier;
        private LineBreakPlan m_documentExcludingContextProvider;
        private BreakpointIndicatorManager m_documentBreakpointContextProvider;
        private ErrorIndicatorTracker m_documentErrorIndicatorContextProvider;
        /// <summary>
        /// Holds its own read position between calls, set by SetTokenReaderPosition and advanced by
        /// the GetRangeForNextToken methods.
        /// </summary>
        private TokenNavigator m_tokenReaderManager;
        private BookmarkManager m_documentBookmarkContextProvider;
        private TextSearchManager m_searchManager;
        /// <summary>
        /// Pending batched change, non-null only between StartTextChange and ApplyTextChange or
        /// CancelTextChange; while set, edit methods queue into it and the document is not touched.
        /// </summary>
        private ITextChange m_activeTextChange;

        /// <summary>
        /// Non-null only between StartMergeableTextChangeMode and StopMergeableTextChangeMode;
        /// consulted by edit methods only when no pending text change exists.
        /// </summary>
        private DocumentTextEditor m_mergeableTextChangeModeManager;

        internal EditorDocumentLinesChangedNotifier DocumentLinesChangedNotifier { get { return m_documentLinesChangedNotifier; } }
        internal EditorDocumentFiltering DocumentFiltering { get { return m_documentFiltering; } } 

        public EditorDocument Document { get { return m_document; } }
        /// <summary>
        /// The value lives in the document's property bag, so it travels with the document rather
        /// than with this object; SaveFile turns it into an encoding.
        /// </summary>
        public int ContentsCodepage
        {
            get { return (int)m_document.Properties[ContentsCodepageKey]; }
            set { m_document.Properties[ContentsCodepageKey] = value; }
        }

        public bool ReadOnly
        {
            get { return (bool)m_document.Properties[ReadOnlyKey]; }
            set { m_document.Properties[ReadOnlyKey] = value; }
        }

        public bool IsModified
        {
            get { return m_document.IsModified; }
            set 
            {
                m_document.IsModified = value;
            }
        }

        /// <summary>
        /// Values outside the control's zoom range are clamped to the nearest limit; for example,
        /// with a range of 0.5 to 3, setting 5 stores 3 and setting 0.2 stores 0.5.
        /// </summary>
        public double ZoomLevel
        {
            get { return m_editorControl.codeEditor.ZoomLevel; }
            set
            {
                m_editorControl.codeEditor.ZoomLevel =
                    value < m_editorControl.codeEditor.MinZoomLevel
                        ? m_editorControl.codeEditor.MinZoomLevel
                        : (value > m_editorControl.codeEditor.MaxZoomLevel ? m_editorControl.codeEditor.MaxZoomLevel : value);
            }
        }

        public double SplitPercentage
        {
            get { return m_editorControl.SplitPercentage; }
            set { m_editorControl.SplitPercentage = value; }
        }

        public Editor(Manager manager)
        {
            m_manager = manager;
            m_editorControl = null;

            m_document = new EditorDocument();

            // The binder keeps document settings in step with the shared preferences until Destroy
            // disposes it.
            m_editorPreferencesSynchronizer = new EditorPreferenceBinder(m_document, m_manager.Preferences);

            m_documentFiltering = new EditorDocumentFiltering(m_document);
            // Built before LineBreakPlan and ErrorIndicatorTracker because both are handed this
            // notifier.
            m_documentLinesChangedNotifier = new EditorDocumentLinesChangedNotifier(m_document);
            m_documentExcludingContextProvider = new LineBreakPlan(m_document, m_documentLinesChangedNotifier);
            m_documentBreakpointContextProvider = new BreakpointIndicatorManager(m_document);
            m_documentErrorIndicatorContextProvider = new ErrorIndicatorTracker(m_document, m_documentLinesChangedNotifier);
            m_tokenReaderManager = new TokenNavigator(m_document);
            m_documentBookmarkContextProvider = new BookmarkManager(m_document);
            m_searchManager = new TextSearchManager(m_document);
            // Both properties are assigned here so their keys already hold a value before any
            // getter unboxes them; 65001 is the Windows code page identifier for UTF-8.
            ReadOnly = false;
            ContentsCodepage = 65001;
        }
        /// <summary>
        /// Builds the control on the first call and returns the same instance afterwards, so
        /// editorEventHandlers passed on later calls go unused until DestroyView clears the view.
        /// </summary>
        public System.Windows.Media.Visual CreateView(IEditorEventHandlers editorEventHandlers) 
        {
            if (null == m_editorControl)
                m_editorControl = new EditorControl(this, editorEventHandlers, m_manager.Preferences);
            return m_editorControl;
        }
        /// <summary>
        /// Clearing the reference lets a later CreateView build a fresh control; the document and
        /// its helpers stay alive.
        /// </summary>
        public void DestroyView() 
        {
            m_editorControl.Destroy();
            m_editorControl = null;
        }
        /// <summary>
        /// The encoding comes from ContentsCodepage, and the exclusion plan is passed so the saver
        /// can mark excluded lines when commentExcludedLines is set.
        /// </summary>
        public void SaveFile(string filePath, string lineTerminator, bool commentExcludedLines)
        {
            DocumentSaver.SaveDocument(m_document, filePath, TextUtilities.GetEncodingForCodepage(this.ContentsCodepage), lineTerminator, commentExcludedLines, m_documentExcludingContextProvider);
        }
        public void SetSelection(TextPositionRange positionRange, ScrollAdjustmentMode scrollAdjustementMode, SelectionModes selMode, IEditorView view)
        {
            m_editorControl.SetSelection(positionRange, scrollAdjustementMode, selMode, view);
        }
        public void SetSelection(TextPositionRange positionRange, ScrollAdjustmentMode scrollAdjustementMode, SelectionModes selMode, EditorViewPlacement viewPlacement)
        {
            m_editorControl.SetSelection(positionRange, scrollAdjustementMode, selMode, viewPlacement);
        }
        public void CaptureSelectionState(EditorViewPlacement viewPlacement)
        {
            m_editorControl.CaptureSelectionState(viewPlacement);
        }
        public void RestoreSelectionState(EditorViewPlacement viewPlacement)
        {
            m_editorControl.RestoreSelectionState(viewPlacement);
        }
        public void DiscardSelectionState(EditorViewPlacement viewPlacement)
        {
            m_editorControl.DiscardSelectionState(viewPlacement);
        }
        public TextPositionRange GetSelectionPositionRangeForLine(EditorViewPlacement viewPlacement, int line)
        {
            return m_editorControl.GetSelectionPositionRangeForLine(viewPlacement, line);
        }
        public string GetSelectedText() { return m_editorControl.GetSelectedText(); }
        public void ReplaceSelectedText(string text) { m_editorControl.ReplaceSelectedText(text); }
        public void SetActiveView(EditorViewPlacement view) { m_editorControl.SetActiveView(view); }
        public bool IsViewPlacementExistent(EditorViewPlacement view) { return m_editorControl.IsViewPlacementExistent(view); }
        public void SetFirstVisiblePositionInView(EditorViewPlacement view, TextPosition position) { m_editorControl.codeEditor.GetView(view).FirstVisiblePosition = position; }
        public TextPosition GetFirstVisiblePositionInView(EditorViewPlacement view) { return m_editorControl.codeEditor.GetView(view).FirstVisiblePosition; }
        /// <summary>
        /// Reads the end position of the last line currently laid out in that view and copies its
        /// line and character into a new TextPosition.
        /// </summary>
        public TextPosition GetLastVisiblePositionInView(EditorViewPlacement view) { var lines = m_editorControl.codeEditor.GetView(view).VisibleViewLines; return new TextPosition(lines[lines.Count - 1].EndPosition.Line, lines[lines.Count - 1].EndPosition.Character); }
        public void ExecuteEditActionCommand(string name) { m_editorControl.ExecuteEditActionCommand(name); }
        /// <summary>
        /// Reports the filtering helper's flag for the most recent document change.
        /// </summary>
        public bool InvalidCharsReplacedForLastTextChange() { return m_documentFiltering.InvalidCharsReplacedForLastTextChange; }
        public bool Undo() { return m_document.UndoHistory.Undo(); }
        public bool Redo() { return m_document.UndoHistory.Redo(); }
        public bool CanUndo() { return m_document.UndoHistory.CanUndo; }
        public bool CanRedo() { return m_document.UndoHistory.CanRedo; }
        /// <summary>
        /// Passes true to the undo history's Clear.
        /// </summary>
        public void ClearUndoHistory() { m_document.UndoHistory.Clear(true); }
        public void SetLanguage(string languageName)
        {
            // The name is resolved through SyntaxLanguageProvider and the result is assigned as
            // the document's language.
            m_document.Language = SyntaxLanguageProvider.GetLanguageByName(languageName); 
        }
        public EditorHitType GetHitTestResult(bool getMousePos, int x, int y, out TextPosition position, out bool onActiveView)
        {
            return m_editorControl.GetHitTestResult(getMousePos, x, y, out position, out onActiveView);
        }
        /// <summary>
        /// Writes Visibility only when it would change; hiding uses Collapsed, which also removes
        /// the editor from layout.
        /// </summary>
        public void SetVisibility(bool isVisible)
        {
            if ((m_editorControl.codeEditor.Visibility == System.Windows.Visibility.Visible) != isVisible)
            {
                m_editorControl.codeEditor.Visibility = isVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Goes through the ZoomLevel setter, so repeated zooming stops at the control's maximum;
        /// the zoom-out method below stops at the minimum the same way.
        /// </summary>
        public void ZoomInByDefaultIncrement()
        {
            this.ZoomLevel += m_editorControl.codeEditor.ZoomLevelIncrement;
        }
        public void ZoomOutByDefaultIncrement()
        {
            this.ZoomLevel -= m_editorControl.codeEditor.ZoomLevelIncrement;
        }
        /// <summary>
        /// Exclusion marks live in LineBreakPlan, the same object SaveFile uses when commenting out
        /// excluded lines.
        /// </summary>
        public void ExcludeLines(int startLine, int numLines) {
            m_documentExcludingContextProvider.MarkLines(startLine, numLines);
        }
        public void UnExcludeLines(int startLine, int numLines) {
            m_documentExcludingContextProvider.UnmarkLines(startLine, numLines);
        }
        public void ClearExclusions() { m_documentExcludingContextProvider.ClearMarks(); }
        public bool IsLineExcluded(int line)
        {
            return m_documentExcludingContextProvider.IsMarked(line);
        }
        public bool HasExcludedLines()
        {
            return m_documentExcludingContextProvider.HasMarks();
        }
        public void ScrollToCaret()
        {
            m_editorControl.ScrollToCaret();
        }
        public Rect GetCaretRect()
        {
            return m_editorControl.GetCaretRect();
        }
        public void ScrollIntoView(TextPosition position, bool scrollToVerticalMiddle)
        {
            m_editorControl.ScrollIntoView(position, scrollToVerticalMiddle);
        }
        public void ScrollVerticallyByMouseWheelUnits(int delta)
        {
            m_editorControl.ScrollVerticallyByMouseWheelUnits(delta);
        }
        public void AddBreakpoint(int lineNdx, bool enabled, bool conditional, string quickInfo) {
            m_documentBreakpointContextProvider.AddBreakpoint(lineNdx, enabled, conditional, quickInfo);
        }
        public void RemoveAllBreakpoints() { m_documentBreakpointContextProvider.ClearBreakpoints(); }
        /// <summary>
        /// Start and end calls come in pairs around a group of breakpoint edits; BeginBatch and
        /// EndBatch on the manager do the grouping.
        /// </summary>
        public void StartBreakpointsBatchOperation() {
            m_documentBreakpointContextProvider.BeginBatch();
        }
        public void EndBreakpointsBatchOperation() {
            m_documentBreakpointContextProvider.EndBatch();
        }

        public void AddErrorIndicator(int line, int column, string text, ErrorIndicatorSeverity severity)
        {
            m_documentErrorIndicatorContextProvider.AddIndicator(line, column, text, severity);
        }
        /// <summary>
        /// Returns the tracker's lookup result; lineBeforeShifting is passed through from the
        /// tracker, which also watches line-change notifications.
        /// </summary>
        public bool GetErrorIndicatorInfoOnLine(int line, out ErrorIndicatorSeverity severity, out int lineBeforeShifting)
        {
            return m_documentErrorIndicatorContextProvider.TryGetIndicator(line, out severity, out lineBeforeShifting);
        }
        public void RemoveAllErrorIndicators()
        {
            m_documentErrorIndicatorContextProvider.ClearIndicators();
        }
        /// <summary>
        /// Pairs with EndErrorIndicatorBatchOperation, which resumes the tracker's updates after a
        /// group of changes.
        /// </summary>
        public void StartErrorIndicatorBatchOperation()
        {
            m_documentErrorIndicatorContextProvider.SuspendUpdates();
        }
        public void EndErrorIndicatorBatchOperation()
        {
            m_documentErrorIndicatorContextProvider.ResumeUpdates();
        }
        
        public void SetBookmark(int lineNdx, bool enable) { m_documentBookmarkContextProvider.SetBookmark(lineNdx, enable); }
        public bool HasBookmark(int lineNdx) { return m_documentBookmarkContextProvider.HasBookmark(lineNdx); }
        public void RemoveAllBookmarks() { m_documentBookmarkContextProvider.ClearBookmarks(); }
        public void StartBookmarksBatchOperation() {
            m_documentBookmarkContextProvider.BeginBatch();
        }
        public void EndBookmarksBatchOperation() {
            m_documentBookmarkContextProvider.EndBatch();
        }
        /// <summary>
        /// The position range is converted to offsets in the current snapshot and bound to that
        /// snapshot, so the tagger receives a range tied to a specific text version.
        /// </summary>
        public void SetCurrentExecutionStatement(TextPositionRange positionRange, bool isOnSuspendedThread)
        {
            TextRange textRange = m_document.CurrentSnapshot.PositionRangeToTextRange(positionRange);
            m_document.GetTagger<ExecutionStateTagger, ExecutionStateTag>(true).SetState(
                new TextSnapshotRange(m_document.CurrentSnapshot, textRange), isOnSuspendedThread
            );
        }
        public void ClearCurrentExecutionStatement()
        {
            m_document.GetTagger<ExecutionStateTagger, ExecutionStateTag>(true).Clear();
        }

        /// <summary>
        /// isError chooses between the error and warning highlight classifications; both are
        /// applied through the same classification tagger, so ClearErrorAndWarningHighlight removes
        /// either kind.
        /// </summary>
        public void SetErrorAndWarningHighlight(TextPositionRange positionRange, bool isError)
        {
            TextRange textRange = m_document.CurrentSnapshot.PositionRangeToTextRange(positionRange);
            IClassificationType classificationType = isError ? MISAZAClassificationTypes.ErrorHighlight : MISAZAClassificationTypes.WarningHighlight;

            this.m_document.GetTagger<ClassificationTagger, IClassificationTag>(true).SetClassification(
                new TextSnapshotRange(m_document.CurrentSnapshot, textRange), classificationType
            );
        }

        public void ClearErrorAndWarningHighlight()
        {
            this.m_document.GetTagger<ClassificationTagger, IClassificationTag>(true).Clear();
        }

        /// <summary>
        /// Plain word highlighting and semantic highlighting both go through the same
        /// HighlightTagger, which also answers HasSemanticHighlightedWordOnPosition.
        /// </summary>
        public void SetWordHighlight(string wordToHighlight)
        {
            m_document.GetTagger<HighlightTagger, IClassificationTag>(true).SetWordHighlight(wordToHighlight);
        }
        public void SetSemanticHighlight(SemanticHighlightRangesCollection semanticRanges, string wordToHighlight) {
            m_document.GetTagger<HighlightTagger, IClassificationTag>(true).SetSemanticHighlight(semanticRanges, wordToHighlight);
        }
        public bool HasSemanticHighlightedWordOnPosition(TextPosition pos)
        {
            return m_document.GetTagger<HighlightTagger, IClassificationTag>(true).IsPositionHighlighted(pos);
        }

        public bool IsAutoCompletionSessionOpen { get { return m_editorControl.IsAutoCompletionSessionOpen; } }
        public void NotifyCompletionSuggestionsChanged(ICollection<CompletionData> completionItems, bool canCommitWithoutPopup, bool showFilters)
        {
            m_editorControl.ShowAutoCompletion(completionItems, canCommitWithoutPopup, showFilters);
        }
        public void CloseCompletionSession() {
            m_editorControl.CloseCompletionSession();
        }
        /// <summary>
        /// Passes true to the control's update-or-close call for the completion session.
        /// </summary>
        public void UpdateAutocompletionSessionPosition() { m_editorControl.UpdateOrCloseAutocompletionSession(true); }

        public bool IsPrototypeSessionOpen { get { return m_editorControl.IsPrototypeSessionOpen; } }
        public bool PrototypeCloseOnLostFocus { set { m_editorControl.PrototypeCloseOnLostFocus = value; } }
        public void AddElementToPrototype(string element) { m_editorControl.AddElementToPrototype(element); }
        public void ClearPrototypeElements() { m_editorControl.ClearPrototypeElements(); }
        public void NotifyFunctionPrototypeData( 
                                                    int currElement, 
                                                    int firstParamIdx, 
                                                    bool showParamAssistBtn, 
                                                    bool showHelpBtn
                                               )
        {
            m_editorControl.NotifyFunctionPrototypeData(currElement, firstParamIdx, showParamAssistBtn, showHelpBtn);
        }
        public void ShowFunctionPrototype() { m_editorControl.ShowFunctionPrototype(); }
        public void CloseFunctionPrototype() { m_editorControl.CloseFunctionPrototype(); }
        /// <summary>
        /// Passes true to the control's update-or-close call for the prototype session.
        /// </summary>
        public void UpdatePrototypeSessionPosition() { m_editorControl.UpdateOrClosePrototypeSession(true); }

        public bool IsFunctionHelpOpen { get { return m_editorControl.IsFunctionHelpOpen; } }
        public void ShowFunctionHelp(string content, bool isHtmlHelp, string fontName, int fontSize)
        {
            m_editorControl.ShowFunctionHelp(content, isHtmlHelp, fontName, fontSize);
        }
        public void CloseFunctionHelp()
        {
            m_editorControl.CloseFunctionHelp();
        }
        public void ShowDataTooltip(string expression, string value, bool isEditable, bool isString, bool manualInvoke, TextPosition position)
        {
            // A single-position range gives a zero-length text range, so the tooltip is anchored
            // at one offset.
            TextRange range = m_document.CurrentSnapshot.PositionRangeToTextRange(new TextPositionRange(position));
            m_editorControl.ShowDataTooltip(expression, value, isEditable, isString, manualInvoke, range);
        }
        /// <summary>
        /// The only view query here that tolerates a missing view, reporting false when no control
        /// exists.
        /// </summary>
        public bool DataTooltipEditModeOn()
        {
            if (null == m_editorControl)
                return false;
            return m_editorControl.DataTooltipEditModeOn();
        }
        public void CloseDataTooltip()
        {
            m_editorControl.CloseDataTooltip();
        }
        public void InsertCodeSnippet()
        {
            m_editorControl.InsertCodeSnippet();
        }
        public bool GetOuliningNodeInfoForLine(int line, out int startLine, out int endLine, out bool isCollapsed)
        {
            return m_editorControl.GetOuliningNodeInfoForLine(line, out startLine, out endLine, out isCollapsed);
        }
        public bool FindNextOrPrevOutliningNodeBoundary(int line, bool searchNext, out int nextBoundaryLine)
        {
            return m_editorControl.FindNextOrPrevOutliningNodeBoundary(line, searchNext, out nextBoundaryLine);
        }
        public void SetOutliningNodeStateForLine(int line, bool isCollapsed, bool allDescendends)
        {
            m_editorControl.SetOutliningNodeStateForLine(line, isCollapsed, allDescendends);
        }
        public TextPosition GetLastClosedBraceBefore(int startLine, int startCol, int autoIndentNumContextLines)
        {
            ITextSnapshotReader reader = m_document.CurrentSnapshot.GetReader(new TextPosition(System.Math.Max(0, startLine - autoIndentNumContextLines), 0));
            TextPosition bracePosition = new TextPosition(0, 0);
            int startOffset = m_document.CurrentSnapshot.PositionToOffset(new TextPosition(startLine, startCol));

            // The loop ends once the reader reaches the start offset or the snapshot end; the
            // scanner is given startOffset as its limit.
            while (!reader.IsAtSnapshotEnd && reader.Offset < startOffset)
            {
                Encloser encloser = EncloserScanner.FindUnbalancedEncloser(reader, EncloserKind.CurlyBrace, startOffset);
                if (encloser == null)
                    continue;

                // An encloser at or past the start position ends the scan, so only braces strictly
                // before (startLine, startCol) are considered.
                if (encloser.Line > startLine || (encloser.Line == startLine && encloser.Col >= startCol))
                    break;

                // Later matches overwrite earlier ones, so the closest qualifying brace before the
                // start position wins.
                if (encloser.Direction == EncloserDirection.Closed && encloser.State == EncloserState.Balanced && encloser.NestingLevel == 0)
                    bracePosition = new TextPosition(encloser.Line, encloser.Col);
            }

            return bracePosition;
        }
        public void SetTokenReaderPosition(TextPosition position) { m_tokenReaderManager.MoveTo(position); }
        public void MoveTokenReaderPositionToLineEnd() { m_tokenReaderManager.MoveToLineEnd(); }
        public bool GetRangeForNextTokenWithId(bool includeCurrentToken, int id, out TextPositionRange positionRange) { return m_tokenReaderManager.TryGoToToken(includeCurrentToken, id, out positionRange); }
        public bool GetRangeForNextTokenExcludingIds(bool includeCurrentToken, int[] excludedIds, out TextPositionRange positionRange, out int id) { return m_tokenReaderManager.TryGoToNextTokenExcluding(includeCurrentToken, excludedIds, out positionRange, out id); }
        public void ClearTokenReaderCache() { m_tokenReaderManager.Reset(); }
        /// <summary>
        /// Looks for the enclosing pair range around the caret and current selection; on success it
        /// selects that range in the active view and scrolls with Flush. It needs a live view.
        /// </summary>
        public bool BalanceBlock()
        {
            TextPositionRange outPositionRange = new TextPositionRange();

            bool bResult = EnclosingPairFinder.TryGetEnclosingRange(m_document.CurrentSnapshot, m_editorControl.codeEditor.Caret.Position, m_editorControl.codeEditor.ActiveView.Selection, ref outPositionRange);
            if (bResult)
                SetSelection(outPositionRange, ScrollAdjustmentMode.Flush, SelectionModes.ContinuousStream, m_editorControl.codeEditor.ActiveView);

            return bResult;
        }

        /// <summary>
        /// Clamps startPosition into the snapshot. A position before the start maps to the start
        /// offset, one at or past the end maps to the end offset, and anything else is converted
        /// directly. For example, a position on a line beyond the last one starts the search at the
        /// document's end offset.
        /// </summary>
        public ISearchResultSet FindNext(string text, bool caseSensitive, bool wordWrap, bool wholeWord, bool selectedText, bool selectedSearchStarted, bool useRegex, bool backwardSearch, TextPosition startPosition)
        {
            TextSnapshotRange range = Document.CurrentSnapshot.SnapshotRange;
            int startOffset = 0;

            if (startPosition < range.StartPosition)
                startOffset = range.StartOffset;
            else if (startPosition >= range.EndPosition)
                startOffset = range.EndOffset;
            else
                startOffset = Document.CurrentSnapshot.PositionToOffset(startPosition);

            // With no view the search manager gets a null active view; the other flags are
            // forwarded unchanged.
            m_searchManager.SetSearchParams(null == m_editorControl ? null : m_editorControl.codeEditor.ActiveView, wordWrap, caseSensitive, backwardSearch, selectedSearchStarted, selectedText, text, null, useRegex, wholeWord, startOffset);

            ISearchResultSet searchResultSet = m_searchManager.FindNext();
            return searchResultSet;
        }
        public ISearchResultSet FindAll(string text, bool caseSensitive, bool wordWrap, bool wholeWord, bool selectedText, bool useRegex)
        {
            // Always searches forward from offset 0, with the selected-search-started flag off.
            m_searchManager.SetSearchParams(null == m_editorControl ? null : m_editorControl.codeEditor.ActiveView, wordWrap, caseSensitive, false, false, selectedText, text, null, useRegex, wholeWord, 0);

            ISearchResultSet searchResultSet = m_searchManager.FindAll();
            return searchResultSet;
        }
        public ISearchResultSet ReplaceAll(string text, string replaceText, bool caseSensitive, bool wordWrap, bool wholeWord, bool selectedText, bool useRegex)
        {
            // The replacement starts at the first offset of the active view's selection, or at 0
            // when there is no view or no active view.
            m_searchManager.SetSearchParams(null == m_editorControl ? null : m_editorControl.codeEditor.ActiveView, wordWrap, caseSensitive, false, false, selectedText, text, replaceText, useRegex, wholeWord, null == m_editorControl || null == m_editorControl.codeEditor.ActiveView ? 0 : m_editorControl.codeEditor.ActiveView.Selection.FirstOffset);

            ISearchResultSet searchResultSet = m_searchManager.ReplaceAll();
            return searchResultSet;
        }

        public bool ScrollViewToMakeSureCurrentLineSelectionIsNotObscured(Rect uiRect)
        {
            return m_editorControl.ScrollViewToMakeSureCurrentLineSelectionIsNotObscured(uiRect);
        }

        public bool PrintSilently(string printerName, string printerPort, byte[] printTicketStream, string documentName)
        {
            return m_editorControl.PrintSilently(printerName, printerPort, printTicketStream, documentName);
        }

        /// <summary>
        /// Diagnostics are stored in the document's SquiggleTagger, and GetDiagnosticsCollection
        /// reads them back from the same tagger.
        /// </summary>
        public void NotifyDiagnosticsChanged(CDiagnosticsCollection diagnosticInfoCollection)
        {
            Document.GetTagger<SquiggleTagger, ISquiggleTag>(true).SetDiagnostics(diagnosticInfoCollection);
        }

        public CDiagnosticsCollection GetDiagnosticsCollection()
        {
            return Document.GetTagger<SquiggleTagger, ISquiggleTag>(true).GetDiagnostics();
        }

        /// <summary>
        /// Tears down document-side state only; the view is released separately through
        /// DestroyView.
        /// </summary>
        public void Destroy()
        {
            // Stop listening for preference changes
            m_editorPreferencesSynchronizer.Dispose();
            m_documentFiltering.Dispose();
            m_documentExcludingContextProvider.Dispose();
            m_documentLinesChangedNotifier.Dispose();
            m_documentErrorIndicatorContextProvider.Dispose();

            // Dispose all properties for the document which implement IDisposable interface
            foreach(object key in m_document.Properties.Keys)
            {
                (m_document.Properties[key] as System.IDisposable)?.Dispose();    
            }

            // Runs after the property disposal loop above and passes true to the undo history's
            // Clear.
            this.m_document.UndoHistory.Clear(true);
        }
        internal EditorControl View { get { return m_editorControl; } }
        public void SetText(string Text)
        {
            m_document.SetText(Text);
        }
        public string GetText()
        {
            return m_document.Text;
        }
        public string GetLineText(int lineNdx)
        {
            return Document.CurrentSnapshot.Lines[lineNdx].Text;
        }
        public string GetLinesText(int startLine, int numLines)
        {
            TextRange range = new TextRange(Document.CurrentSnapshot.Lines[startLine].StartOffset, Document.CurrentSnapshot.Lines[startLine + numLines - 1].EndOffset);
            return Document.CurrentSnapshot.GetSubstring(range);
        }
        /// <summary>
        /// Returns 0 for a snapshot without content instead of the snapshot's line count.
        /// </summary>
        public int GetNumLines()
        {
            ITextSnapshot snapshot = Document.CurrentSnapshot;
            return snapshot.HasContent ? snapshot.Lines.Count : 0;
        }
        /// <summary>
        /// With a pending text change the text is only queued and nothing is verified. Otherwise
        /// the edit is applied directly or through mergeable mode, and the document must end up
        /// with a new snapshot; if the snapshot reference is unchanged, the edit is treated as
        /// failed.
        /// </summary>
        public void AppendText(string text)
        {
            if (null != m_activeTextChange)
            {
                m_activeTextChange.AppendText(text);
                return;
            }

            ITextSnapshot snapshot = m_document.CurrentSnapshot;

            // Apply a direct change to the document if mergeable text change mode isn't active
            if (m_mergeableTextChangeModeManager == null)
            {
                m_document.AppendText(TextChangeTypes.Custom, text);
            }
            else
            {
                m_mergeableTextChangeModeManager.AppendText(text);
            }

            // Verify the change has been applied to the document
            if (m_document.CurrentSnapshot == snapshot)
                throw new InvalidOperationException();
        }
        /// <summary>
        /// Adds a leading "\n" when the text would otherwise run onto existing content. With no
        /// pending change this depends on the current length, so an empty document gets lineText
        /// alone while "abc" gets "\n" + lineText.
        /// </summary>
        public void AppendLines(string lineText)
        {
            bool addLineTerminator = false;
            if (null == m_activeTextChange)
            {
                addLineTerminator = m_document.CurrentSnapshot.Length > 0;
            } else
            {
                // With a pending change, the length the document will have after that change
                // decides whether a terminator is needed.
                int newLength = m_document.CurrentSnapshot.Length + m_activeTextChange.CountLengthChange();
                addLineTerminator = newLength > 0;

                bool currentChangeIsPureInsertion = false;
                // Even when that length is 0, a terminator is still added if the last queued
                // operation has neither a deletion nor an insertion.
                if (newLength == 0 && m_activeTextChange.Operations.Count > 0)
                {
                    var lastTextChange = m_activeTextChange.Operations[m_activeTextChange.Operations.Count - 1];
                    if (!lastTextChange.HasDeletion && !lastTextChange.HasInsertion)
                        currentChangeIsPureInsertion = true;
                }

                if (currentChangeIsPureInsertion)
                    addLineTerminator = true;
            }

            AppendText(addLineTerminator ? "\n" + lineText : lineText);
        }
        /// <summary>
        /// Follows the same three routes as AppendText: it queues into a pending change, goes
        /// through mergeable mode, or edits directly; the last two must yield a new snapshot or the
        /// call throws.
        /// </summary>
        public void ReplaceText(TextRange textRange, string insertText)
        {
            if (null != m_activeTextChange) 
            {
                m_activeTextChange.ReplaceText(textRange, insertText);
                return;
            } 

            ITextSnapshot snapshot = m_document.CurrentSnapshot;

            // Apply a direct change to the document if mergeable text change mode isn't active
            if(m_mergeableTextChangeModeManager == null) {
                m_document.ReplaceText(TextChangeTypes.Custom, textRange, insertText);
            }
            else {
                m_mergeableTextChangeModeManager.ReplaceText(textRange, insertText);
            }

            // Verify the change has been applied to the document
            if (m_document.CurrentSnapshot == snapshot)
                throw new InvalidOperationException();
        }
        /// <summary>
        /// Uses the same range as GetLinesText, so the terminators between the replaced lines are
        /// overwritten while the last line's terminator stays.
        /// </summary>
        public void ReplaceLines(int startLine, int numLines, string newtText)
        {
            TextRange range = new TextRange(Document.CurrentSnapshot.Lines[startLine].StartOffset, Document.CurrentSnapshot.Lines[startLine + numLines - 1].EndOffset);
            ReplaceText(range, newtText);
        }
        /// <summary>
        /// Routed the same way as ReplaceText, with the same new-snapshot check outside a pending
        /// change.
        /// </summary>
        public void InsertText(int offset, string text)
        {
            if (null != m_activeTextChange)
            {
                m_activeTextChange.InsertText(offset, text);
                return;
            }

            ITextSnapshot snapshot = m_document.CurrentSnapshot;

            // Apply a direct change to the document if mergeable text change mode isn't active
            if(m_mergeableTextChangeModeManager == null) {
                m_document.InsertText(TextChangeTypes.Custom, offset, text);
            }
            else {
                m_mergeableTextChangeModeManager.InsertText(offset, text);
            }

            // Verify the change has been applied to the document
            if (m_document.CurrentSnapshot == snapshot)
                throw new InvalidOperationException();
        }
        public void InsertText(TextPosition position, string text)
        {
            InsertText(m_document.CurrentSnapshot.PositionToOffset(position), text);
        }
       
        public void InsertLines(int lineNdx, string lineText)
        {
            int numTotalLines = GetNumLines();
            if (lineNdx >= numTotalLines)
            {
                AppendLines(lineText);
                return;
            }
            InsertText(Document.CurrentSnapshot.Lines[lineNdx].StartOffset, lineText + "\n");
        }
        /// <summary>
        /// Picks the same route order as the other edit methods: the pending change first, then
        /// mergeable mode, then a direct document edit.
        /// </summary>
        public void DeleteText(TextRange textRange)
        {
            if (null != m_activeTextChange) 
                m_activeTextChange.DeleteText(textRange);
            else 
                if (m_mergeableTextChangeModeManager != null) 
                    m_mergeableTextChangeModeManager.DeleteText(textRange);
                else 
                    m_document.DeleteText(TextChangeTypes.Custom, textRange);
        }
        public void DeleteText(TextPositionRange positionRange)
        {
            DeleteText(m_document.CurrentSnapshot.PositionRangeToTextRange(positionRange));
        }

        public void DeleteLines(int startLine, int numLines)
        {
            int endLine = startLine + numLines - 1;
            if (endLine > (Document.CurrentSnapshot.Lines.Count - 1))
            {
                endLine = Document.CurrentSnapshot.Lines.Count - 1;
            }

            // Snap start offset to end of previous line if there is one
            if (startLine > 0)
            {
                DeleteText(new TextRange(
                    Document.CurrentSnapshot.Lines[startLine - 1].EndOffset,
                    Document.CurrentSnapshot.Lines[endLine].EndOffset));

                return;
            }

            DeleteText(new TextRange(
                Document.CurrentSnapshot.Lines[startLine].StartOffset,
                Document.CurrentSnapshot.Lines[endLine].EndOffsetIncludingLineTerminator));
        }
        /// <summary>
        /// Opens a batched change on the current snapshot; later edit calls queue into it until
        /// ApplyTextChange or CancelTextChange. A codepage undo item is attached only when the old
        /// and new codepages differ, and preserveLineMarks travels in the custom data.
        /// </summary>
        public void StartTextChange(bool canMergeIntoPreviousChange, bool retainSelection, int oldCodepage, int newCodepage, TextChangeOffsetDelta offsetDelta, bool preserveLineMarks)
        {
            TextChangeOptions options = new TextChangeOptions();
            options.CanMergeIntoPreviousChange = canMergeIntoPreviousChange;
            options.RetainSelection = retainSelection;
            options.CustomData = new TextChangeCustomOptions(
                preserveLineMarks,
                oldCodepage != newCodepage ? new KeepDocumentCodepageUndoItem(this, oldCodepage, newCodepage) : null
                );
            options.OffsetDelta = offsetDelta;
            m_activeTextChange = m_document.CurrentSnapshot.CreateTextChange(TextChangeTypes.Custom, options);
        }
        public void CancelTextChange()
        {
            // Just nullify our reference to the current text change to stop any further modfifications
            m_activeTextChange = null;
        }
        /// <summary>
        /// A failed Apply throws before the reference is cleared, so the pending change stays
        /// active until CancelTextChange or another successful apply.
        /// </summary>
        public void ApplyTextChange()
        {
            if (null != m_activeTextChange)
            {
                if (!m_activeTextChange.Apply())
                    throw new InvalidOperationException();
            }

            m_activeTextChange = null;
        }
        /// <summary>
        /// Replaces every line with the document's own full text, producing an edit whose text
        /// matches what was there. Math.Max keeps at least one line because GetNumLines returns 0
        /// for an empty document, and ReplaceLines needs a valid last line index.
        /// </summary>
        public void ApplyEmptyTextChange()
        {

           ReplaceLines(0, Math.Max(1, GetNumLines()), GetText());
        }
        /// <summary>
        /// Creates a new DocumentTextEditor on each call; from then on, edits made outside a
        /// pending text change go through it.
        /// </summary>
        public void StartMergeableTextChangeMode(bool firstTextChangeIsMergeable)
        {
            m_mergeableTextChangeModeManager = new DocumentTextEditor(
                m_document,
                firstTextChangeIsMergeable
            );
        }
        /// <summary>
        /// Dropping the editor sends later edits straight to the document again.
        /// </summary>
        public void StopMergeableTextChangeMode()
        {
            m_mergeableTextChangeModeManager = null;
        }
        /// <summary>
        /// Reads the count from the mergeable-mode editor, so it is only valid while that mode is
        /// active.
        /// </summary>
        public int NumMergeableTextChanges
        {
            get { return m_mergeableTextChangeModeManager.ChangeCount; }
        }
    }
}
