/*
 * Wraps the codeEditor SyntaxEditor as the editing surface for one Editor's document. It offers
 * callers selection, scrolling, hit-testing, completion, function-prototype, data-tooltip,
 * outlining and printing operations, mostly by forwarding to the active view or to a helper
 * object. The constructor builds an EditorControlViewModel as DataContext, creates the tooltip and
 * prototype providers wired to IEditorEventHandlers callbacks, attaches the document, replaces the
 * default command and key bindings and subscribes editor, layout-grid and line-change events.
 * Destroy removes those same subscriptions and disposes the view model. Selection requests made
 * before the control is loaded are queued in PostLoadedActions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.EditActions;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;
using App.Editor;
using TextRange = ActiproSoftware.Text.TextRange;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Interaction logic for EditorControl.xaml
    /// </summary>
    public partial class EditorControl : UserControl
    {
        /// <summary>
        /// Taken from the Editor in the constructor so that line deletions and shifts reach the
        /// event handlers; the same instance is used to unsubscribe in UnInitializeEvents.
        /// </summary>
        private EditorDocumentLinesChangedNotifier notifier;

		/// <summary>
		/// Owns the function-prototype popup and the function help shown beside it. All prototype
		/// element data and open/close state in this class goes through this object.
		/// </summary>
		private FunctionPrototypeProvider prototypeProvider;
        /// <summary>
        /// Owns the data tooltip session; ShowDataTooltip fills its properties before requesting a
        /// session.
        /// </summary>
        private DataTooltipProvider      dataTooltipProvider;
        
        /// <summary>
        /// Saves and restores the selection per view placement
        /// (Capture/Restore/DiscardSelectionState) for codeEditor's split views.
        /// </summary>
        private ViewSelectionStore viewSelectionState;
        
        /// <summary>
        /// Created with codeEditor so PrintSilently prints the editor's current content.
        /// </summary>
        private PrintManager printManager;

        /// <summary>
        /// Receives most editor, keyboard, mouse and document-line events subscribed in
        /// InitializeEvents, and supplies the callbacks given to the tooltip and prototype
        /// providers.
        /// </summary>
        public IEditorEventHandlers EditorEventHandlers { get; private set; }

        /// <summary>
        /// The Editor whose Document is shown in codeEditor; its DocumentFiltering events are
        /// subscribed here as well.
        /// </summary>
        public Editor editor { get; private set; }

        /// <summary>
        /// Exposes the underlying control directly, so callers can reach features not wrapped by
        /// this class.
        /// </summary>
        public SyntaxEditor SyntaxEditor => codeEditor;

        /// <summary>
        /// Passes straight through to codeEditor's horizontal split, which sets how the space is
        /// divided between the upper and lower views.
        /// </summary>
        public double SplitPercentage
        {
            get { return this.codeEditor.HorizontalSplitPercentage; }
            set { this.codeEditor.HorizontalSplitPercentage = value; }
        }

        // actions that must be performed after the editor has been loaded
        public List<Action> PostLoadedActions = new List<Action>();

        /// <summary>
        /// Order matters: the view model must exist before the prototype provider, which takes its
        /// FunctionHelpClosed callback, and codeEditor must be created by InitializeComponent and
        /// given the document before the bindings and events are set up, because InitializeEvents
        /// subscribes to codeEditor.Document and codeEditor.ActiveView.
        /// </summary>
        public EditorControl(Editor editor, IEditorEventHandlers editorEventHandlers, Preferences preferences)
        {
            // Kept in a field because UnInitializeEvents must detach from the same notifier later.
            notifier = editor.DocumentLinesChangedNotifier;

            //keep a reference
            EditorEventHandlers = editorEventHandlers;

            // Stored before InitializeEvents runs, which subscribes to editor.DocumentFiltering.
            this.editor = editor;

            //set the DataContext
            DataContext = new EditorControlViewModel(this, editor.Document, preferences);

            // The tooltip provider reports an edited value to the debugger and its closing through
            // the handler object's callbacks.
            dataTooltipProvider = new DataTooltipProvider(editorEventHandlers.DataTooltipSendValueToDebugger, editorEventHandlers.OnDataTooltipClose);
            // Navigation requests from the prototype popup and its help browser go to the handler
            // object, while closing the help goes to the view model.
            prototypeProvider = new FunctionPrototypeProvider(editorEventHandlers.FunctionPrototypeRequestNavigate, editorEventHandlers.FunctionHelpWebBrowserNavigating, ((EditorControlViewModel)DataContext).FunctionHelpClosed);
            
            // Creates codeEditor and layoutGrid, so no member using them can run before this call.
            InitializeComponent();
            // Gives the control the Editor's own document instance, so edits made here and through
            // editor.Document act on the same text.
            codeEditor.Document = editor.Document;
            
            // Commands before keys: the input bindings map gestures to commands whose actions are
            // bound here.
            InitializeCommandBindings();
            InitializeInputBindings();
            InitializeEvents();
            
            codeEditor.Focus();
            
            // Both helpers take codeEditor after it has its document and bindings.
            viewSelectionState = new ViewSelectionStore(codeEditor);
            
            printManager = new PrintManager(codeEditor);

            // Replaces this control's resource dictionary with the application-wide one, so
            // resource lookups resolve against the application resources.
            this.Resources = System.Windows.Application.Current.Resources;
        }

        /*
         scrollAdjustmentMode: determines how view is scrolled after the selection has been set
            - Flush: only set the selection and let the view scroll as it normally does
            - OneOver: if setting the selection scrolled the view, scroll one more line in the same direction
            - Center: set the selection without scrolling, then update the layout and scroll the caret into the vertical middle of the view
        */
		public void SetSelection(TextPositionRange positionRange, ScrollAdjustmentMode scrollAdjustmentMode, SelectionModes selMode, IEditorView view)
		{
            // A null view means the active view, chosen now rather than when a deferred call runs.
            if (view == null)
                view = codeEditor.ActiveView;

			// Before loading, the call is queued with its arguments and the chosen view, and
			// nothing is selected now; this method only appends to PostLoadedActions and does not
			// run the list.
			if (IsLoaded == false)
			{
				// make sure setting the selection happens after all other actions that are performed after the control is loaded
				PostLoadedActions.Add(() => SetSelection(positionRange, scrollAdjustmentMode, selMode, view));
				return;
			}

			// Any mode not matched by a case leaves the selection unchanged.
			switch (scrollAdjustmentMode)
			{
				case ScrollAdjustmentMode.Flush:
					// Selecting may scroll the view by itself.
					view.Selection.SelectRange(positionRange, selMode);
					break;
				case ScrollAdjustmentMode.OneOver:
				{
                    // Captured before selecting, since comparing it with the position after
                    // selecting is the only way to tell whether and in which direction the
                    // selection scrolled the view.
                    TextPosition prevFirstVisiblePos = view.FirstVisiblePosition;

                    // first select, then scroll to adjust if needed
					view.Selection.SelectRange(positionRange, selMode);

					// if selecting scrolled the view, scroll one more line in the same direction
					if (view.FirstVisiblePosition > prevFirstVisiblePos)
						view.Scroller.ScrollDown();
					else if (view.FirstVisiblePosition < prevFirstVisiblePos)
						view.Scroller.ScrollUp();

				} break;
				// Automatic scrolling is turned off only for the duration of the SelectRange call
				// and then turned back on, so the view does not jump first to the edge and then to
				// the middle.
				case ScrollAdjustmentMode.Center:
					view.ScrollToCaretOnSelectionChange = false;
					view.Selection.SelectRange(positionRange, selMode);
					view.ScrollToCaretOnSelectionChange = true;
					// Brings layout up to date after the new selection so the caret's place is
					// current before it is scrolled into the middle.
					codeEditor.UpdateLayout();
					// true asks the scroller to place the caret line at the vertical middle of the
					// view.
					view.Scroller.ScrollIntoView(codeEditor.Caret.Position, true);
					break;
			}
		}

        /// <summary>
        /// Resolves the view for a split placement and forwards to the overload above; a placement
        /// with no view yields null there, which falls back to the active view.
        /// </summary>
        public void SetSelection(TextPositionRange positionRange, ScrollAdjustmentMode scrollAdjustementMode, SelectionModes selMode, EditorViewPlacement viewPlacement)
        {
            IEditorView view = codeEditor.GetView(viewPlacement);
            SetSelection(positionRange, scrollAdjustementMode, selMode, view);
        }

        /// <summary>
        /// The three selection-state methods work per placement: Capture stores the view's
        /// selection, Restore puts it back and Discard drops what was stored.
        /// </summary>
        public void CaptureSelectionState(EditorViewPlacement viewPlacement) => viewSelectionState.SaveSelection(viewPlacement);

        public void RestoreSelectionState(EditorViewPlacement viewPlacement) => viewSelectionState.RestoreSelection(viewPlacement);

        public void DiscardSelectionState(EditorViewPlacement viewPlacement) => viewSelectionState.ClearSelection(viewPlacement);

        /// <summary>
        /// Builds the selection range covering the given line in the view at that placement.
        /// </summary>
        public TextPositionRange GetSelectionPositionRangeForLine(EditorViewPlacement viewPlacement, int line) => BasicExtensions.GetSelectionPositionRangeForLine(codeEditor.GetView(viewPlacement), line);

        /// <summary>
        /// Works on the active view, so with a split editor the result depends on which view has
        /// focus.
        /// </summary>
        public string GetSelectedText() => codeEditor.ActiveView.SelectedText;

        /// <summary>
        /// The replacement is recorded as a Custom text change.
        /// </summary>
        public void ReplaceSelectedText(string text) => codeEditor.ActiveView.ReplaceSelectedText(TextChangeTypes.Custom, text);

        /// <summary>
        /// Focuses the view at that split placement.
        /// </summary>
        public void SetActiveView(EditorViewPlacement view) => codeEditor.GetView(view).Activate();
        
        /// <summary>
        /// GetView returns null when no view exists at that placement, for example a split half
        /// that has not been opened.
        /// </summary>
        public bool IsViewPlacementExistent(EditorViewPlacement view) => codeEditor.GetView(view) != null;

        /// <summary>
        /// name must match a public static property of either the library's EditorCommands or
        /// CustomEditorCommands, whose value is an EditActionCommand; the library class is searched
        /// first, so a name in both resolves to the library command.
        /// </summary>
        public void ExecuteEditActionCommand(string name)
        {
            // GetValue(null) reads the static property; the lookup uses reflection, so a
            // misspelled name is only found out at run time.
            EditActionCommand cmd = ((typeof(ActiproSoftware.Windows.Controls.SyntaxEditor.EditorCommands).GetProperty(name) ??
                                      typeof(CustomEditorCommands).GetProperty(name)).GetValue(null) as EditActionCommand);

            // Runs the command's edit action directly on the active view, without going through
            // the command bindings.
            codeEditor.ActiveView.ExecuteEditAction(cmd.Action);
        }

        public void ScrollToCaret() => codeEditor.ActiveView.Scroller.ScrollToCaret();
        
        /// <summary>
        /// Returns the caret character's bounds in codeEditor's coordinates, or an empty rectangle
        /// when there is no active view.
        /// </summary>
        public Rect GetCaretRect()
		{
            IEditorView view = codeEditor.ActiveView;

            if (view == null)
                return new Rect(0, 0, 0, 0);
            // Bounds of the character at the caret offset, in text-area coordinates.
            TextBounds charBounds = view.GetCharacterBounds(codeEditor.Caret.Offset);
            // Moves from text-area coordinates into the view's own coordinates.
            Rect transRect = view.TransformFromTextArea(charBounds.Rect);
            // Each corner goes through screen coordinates to switch from the view's space to
            // codeEditor's space, since the view is a descendant of codeEditor, not the same
            // element.
            Point topLeft = codeEditor.PointFromScreen(((EditorView)view).PointToScreen(transRect.TopLeft));
            Point bottomRight = codeEditor.PointFromScreen(((EditorView)view).PointToScreen(transRect.BottomRight));

            return new Rect(topLeft, bottomRight);
        }

        /// <summary>
        /// Converts a text-area rectangle of the active view to screen coordinates, so it can be
        /// compared with screen rectangles such as the one given to
        /// ScrollViewToMakeSureCurrentLineSelectionIsNotObscured.
        /// </summary>
        Rect ConvertRectFromUpperViewToScreen(Rect rUpperView)
        {
            IEditorView view = codeEditor.ActiveView;

            Rect trans = view.TransformFromTextArea(rUpperView);
            Point tlScreen = ((EditorView)view).PointToScreen(trans.TopLeft);
            Point brScreen = ((EditorView)view).PointToScreen(trans.BottomRight);

            return new Rect(tlScreen, brScreen);
        }
        
        /// <summary>
        /// Returns the start of the last visible view line, or with requireFullyVisible the start
        /// of the last line that is fully in view. If only one line is visible and it is cut off,
        /// an empty TextPosition is returned instead.
        /// </summary>
        public TextPosition GetLastVisiblePosition(bool requireFullyVisible = false)
		{
			var view = codeEditor.ActiveView;

			// The last index of VisibleViewLines; for example 25 visible lines give index 24.
			int lastVisibleIdx = GetNumVisibleLines() - 1;

			var lastVisibleViewLine = view.VisibleViewLines[lastVisibleIdx];

			if (requireFullyVisible)
			{
				// A cut-off last line is replaced by the line above it, for example index 24 by
				// index 23.
				if (lastVisibleViewLine.Visibility == TextViewLineVisibility.Partial)
				{
					if (lastVisibleIdx == 0)
						return new TextPosition(); // invalid position

					lastVisibleViewLine = view.VisibleViewLines[lastVisibleIdx - 1];
				}
			}

			// Only the line's start position is returned, so callers use its Line and not its
			// column.
			return lastVisibleViewLine.StartPosition;
		}

        /// <summary>
        /// Counts partly visible lines as well as fully visible ones.
        /// </summary>
        public int GetNumVisibleLines() => codeEditor.ActiveView.VisibleViewLines.Count;

        /// <summary>
        /// Returns the text-area rectangle from the top-left of the selection's first character to
        /// the bottom-right of its last character. For a selection over several lines it spans all
        /// of them, and the Rect built from two points covers both whatever their order.
        /// </summary>
        public Rect GetSelectionTextAreaRect()
		{
			var view = codeEditor.ActiveView;

            // Position of first char of selection
            Rect firstCharRect = view.GetCharacterBounds(view.Selection.FirstOffset).Rect;

            // Position of last char of selection
            Rect lastCharRect = view.GetCharacterBounds(view.Selection.LastOffset).Rect;

            return new Rect(firstCharRect.TopLeft, lastCharRect.BottomRight);
        }

		// uiRect - screen coordinate rectangle of an area in the UI that should not be obscured by selection
		// return false if no scroll position could be found where the selection is not obscured
		public bool ScrollViewToMakeSureCurrentLineSelectionIsNotObscured(Rect uiRect)
		{
			// Works in two passes on the active view: first scroll down, then go back to the start
			// and scroll up. It returns true as soon as the selection's screen rectangle no longer
			// intersects uiRect.
			var view = codeEditor.ActiveView;
			if (view == null)
				return false;

            // Captured once so both loops measure against the selection's original start line even
            // as the view moves.
            TextPositionRange origPosRange = view.Selection.PositionRange;
            // Both passes start from this position, and it is put back when neither pass succeeds.
            TextPosition origFirstVisiblePos = view.FirstVisiblePosition; // save in order to restore view in error case

			// first scroll down as long as the selection is obscured and scrolling down is possible
			while (true)
			{
                // The selection is measured in screen coordinates because uiRect is given in
                // screen coordinates.
                if (ConvertRectFromUpperViewToScreen(GetSelectionTextAreaRect()).IntersectsWith(uiRect) == false)
                    return true;
			
                // Scrolling down continues only while the first visible line is still above the
                // selection start, so the selection never scrolls out at the top, and while the
                // document's last line is not yet in view.
                bool canScrollDown = view.FirstVisiblePosition.Line < origPosRange.StartPosition.Line && GetLastVisiblePosition().Line < codeEditor.Document.CurrentSnapshot.Lines.Count - 1;

                if (canScrollDown)
                    view.Scroller.ScrollDown();

                else break;
			}

            // The upward search starts from the original view, not from where the downward search
            // stopped.
            view.FirstVisiblePosition = origFirstVisiblePos;
			
            // scroll up until selection is visible above 'uiRect'
			while (view.FirstVisiblePosition.Line > 0 && origPosRange.StartPosition.Line < GetLastVisiblePosition(true).Line)
			{
                view.Scroller.ScrollUp();

                if (ConvertRectFromUpperViewToScreen(GetSelectionTextAreaRect()).IntersectsWith(uiRect) == false) // found what we're searching for
                    return true;
			}

            // restore view
            view.FirstVisiblePosition = origFirstVisiblePos;
			// Both directions failed; the view has already been reset to where it was on entry.
			return false;
		}

		// scroll document to target position 'position' if that target is currently not in view
		public void ScrollIntoView(TextPosition position, bool scrollToVerticalMiddle) => codeEditor.ActiveView.Scroller.ScrollIntoView(position, scrollToVerticalMiddle);

		// 120 is the pre-defined value of a single mouse wheel unit
        public void ScrollVerticallyByMouseWheelUnits(int delta)
		{
			// Always 120; the Math.Max guard has no effect on this constant.
			int mouseWheelUnit = Math.Max(1, 120); // i.e. 120 
			// A negative value from this system setting means the wheel scrolls a page at a time.
			int scrollLines = SystemParameters.WheelScrollLines;

			int scrollDelta;

			// delta follows the WPF rule that a positive value means the wheel turned away from
			// the user, which scrolls up, so the computed line count is negative for positive
			// delta.
			if (scrollLines < 0)
				// special scrolling mode, i.e. by one page at a time (see SystemParameters.WheelScrollLines@msdn)
				scrollDelta = Math.Max(1, codeEditor.ActiveView.VisibleViewLines.FullyVisibleCount - 1) * (delta > 0 ? -1 : 1);

			else
			{
				// Integer division gives the wheel units per scrolled line: with 3 wheel lines,
				// 120 / 3 = 40; a setting of 0 is treated as 1, giving 120.
				double scrollLinesPerMouseWheelUnit = Math.Max(1, (mouseWheelUnit / Math.Max(1, scrollLines)));
				// The magnitude is at least one step, so small high-resolution deltas still scroll
				// one line. With 40 units per line, delta 120 gives -3 lines, delta 20 gives -1
				// line and delta -240 gives +6 lines.
				scrollDelta = -(int)((delta > 0 ? Math.Max(scrollLinesPerMouseWheelUnit, delta) :
												  Math.Min(-scrollLinesPerMouseWheelUnit, delta)) / scrollLinesPerMouseWheelUnit);
			}

			// Lines are turned into pixels using the height of the first visible line, so the
			// result is exact only when all lines have that height.
			double cellSizeY = codeEditor.ActiveView.VisibleViewLines[0].Size.Height;
			// A negative pixel amount scrolls up.
			codeEditor.ActiveView.Scroller.ScrollVerticallyByPixels(scrollDelta * cellSizeY);
		}

		/// <summary>
		/// Hit-tests either the given point or the current mouse position, both in codeEditor's
		/// coordinates, and sorts the result into text area, line numbers, line icons, collapsible
		/// regions or other. position and onActiveView are always set, whatever the category.
		/// </summary>
		public EditorHitType GetHitTestResult(bool getMousePos, int x, int y, out TextPosition position, out bool onActiveView)
		{
			IHitTestResult hitRes;

			// With getMousePos true, x and y are ignored.
			if (getMousePos == false) {
				Point pt = new Point(x, y);
				hitRes = codeEditor.HitTest(pt);
			} else {
				var mousePos = Mouse.GetPosition(this.codeEditor);
				hitRes = codeEditor.HitTest(mousePos);
			}

			var resType = EditorHitType.Other;

			// Every text-area variant, including after line end and over spacers, counts as the
			// text area.
			switch (hitRes.Type)
			{
				case HitTestResultType.ViewTextArea:
				case HitTestResultType.ViewTextAreaAfterLineEnd:
				case HitTestResultType.ViewTextAreaOverCharacter:
				case HitTestResultType.ViewTextAreaOverIntraTextSpacer:
				case HitTestResultType.ViewTextAreaOverIntraLineSpacer:
					resType = EditorHitType.EditorTextArea; break;

				case HitTestResultType.ViewMargin:
					// Only these three margin types are recognised; any other margin leaves the
					// result as Other.
					if (hitRes.ViewMargin is EditorLineNumberMargin) resType = EditorHitType.EditorLineNumbers;
					else if (hitRes.ViewMargin is EditorIndicatorMargin) resType = EditorHitType.EditorLineIcons;
					else if (hitRes.ViewMargin is EditorOutliningMargin) resType = EditorHitType.EditorCollapsibleRegions; break;

				default: resType = EditorHitType.Other; break;
			}

			position = hitRes.Position;
			// Tells the caller whether the hit was in the active view or in the other split view.
			onActiveView = hitRes.View == codeEditor.ActiveView;

			return resType;
		}

		#region Autocompletion
        
        /// <summary>
        /// True when either the auto-completion or the parameter-assist session of the language's
        /// completion host is open; a language without a CompletionSessionHost service gives false.
        /// </summary>
        public bool IsAutoCompletionSessionOpen
		{
			get
			{
				CompletionSessionHost host = codeEditor.Document.Language.GetService<CompletionSessionHost>();

				if (host != null)
				{
					if (host.AutoCompletionSession.IsOpen) return true;
					return host.ParamAssistCompletionSession.IsOpen;
				}

				return false;
			}
		}

		// request a code completion session to be shown
        public void ShowAutoCompletion(ICollection<CompletionData> completionItems, bool canCommitWithoutPopup, bool showFilters)
		{
            // Unlike IsAutoCompletionSessionOpen, this does not check for a missing host, so the
            // document's language must provide a CompletionSessionHost.
            CompletionSessionHost host = codeEditor.Document.Language.GetService<CompletionSessionHost>();

            // The view model's commit handler is attached only when filters are shown; otherwise
            // null is passed.
            host.ShowCompletion(codeEditor.ActiveView, canCommitWithoutPopup, completionItems, showFilters, showFilters ? new EventHandler(((EditorControlViewModel)DataContext).CompletionSessionCommited) : null);

            // code completion list is shown below the current line and parameter hints window is shown above the current line,
			// so we need to make sure that they won't overlay each other
			UpdateOrClosePrototypeSession(true);
		}

		/// <summary>
		/// Closes at most one session, preferring the auto-completion session when both report
		/// open; with none open it does nothing.
		/// </summary>
		public void CloseCompletionSession()
		{
			CompletionSessionHost host = codeEditor.Document.Language.GetService<CompletionSessionHost>();

			if (host.AutoCompletionSession.IsOpen)
				host.AutoCompletionSession.Close(false);

			else if (host.ParamAssistCompletionSession.IsOpen)
				host.ParamAssistCompletionSession.Close(false);
		}

		/// <summary>
		/// Acts only when a completion session is open. With updatePosition it repositions the open
		/// session, otherwise it closes it, choosing the auto-completion session over parameter
		/// assist the same way CloseCompletionSession does.
		/// </summary>
		public void UpdateOrCloseAutocompletionSession(bool updatePosition)
		{
			if (IsAutoCompletionSessionOpen)
			{
				var host = codeEditor.Document.Language.GetService<CompletionSessionHost>();
					
				var currOpenSession = host.AutoCompletionSession.IsOpen ? host.AutoCompletionSession : host.ParamAssistCompletionSession;

				// update position of open sessions
				if (updatePosition)
					currOpenSession.Reposition();
				else
					currOpenSession.Close(false);
			}
		}
		
        /// <summary>
        /// The prototype members below forward to prototypeProvider, whose PrototypeData holds the
        /// elements and flags between calls.
        /// </summary>
        public bool IsPrototypeSessionOpen => prototypeProvider.IsOpen;

		public bool PrototypeCloseOnLostFocus
		{
            set { prototypeProvider.CloseOnLostFocus = value; }
        }

        /// <summary>
        /// Appends one element to the prototype's element list; ClearPrototypeElements empties it.
        /// </summary>
        public void AddElementToPrototype(string element) => prototypeProvider.PrototypeData.AppendElement(element);

        /// <summary>
        /// currElement and firstParamIdx are element indexes into the list built by
        /// AddElementToPrototype; the two flags control the buttons of the popup.
        /// </summary>
        public void NotifyFunctionPrototypeData(int currElement, int firstParamIdx, bool showParamAssistBtn, bool showHelpBtn)
        {
            prototypeProvider.PrototypeData.CurrentElement = currElement;
            prototypeProvider.PrototypeData.FirstParamElementIdx = firstParamIdx;
            prototypeProvider.PrototypeData.ShowParamAssistButton = showParamAssistBtn;
            prototypeProvider.PrototypeData.ShowHelpButton = showHelpBtn;
        }

        /// <summary>
        /// Opens the prototype session at the active view.
        /// </summary>
        public void ShowFunctionPrototype() => prototypeProvider.RequestSession(codeEditor.ActiveView);

        public void ClearPrototypeElements() => prototypeProvider.PrototypeData.ClearElements();
                
        public void CloseFunctionPrototype() => prototypeProvider.CloseSession();

		// update prototype position with current caret pos, and also check if we should close the prototype popup if there could be a conflict 
		// with the currently open code completion popup. So if required, 'updatePosition' should be true
        public void UpdateOrClosePrototypeSession(bool updatePosition)
		{
			// Without an open prototype nothing happens. Otherwise updatePosition false closes it,
			// and true repositions it, telling the provider whether a completion session is open
			// so the two popups can be kept apart.
			if (prototypeProvider.IsOpen)
				if (!updatePosition)
					prototypeProvider.CloseSession();
				else
					prototypeProvider.UpdateSessionPosition(IsAutoCompletionSessionOpen);
		}

        public bool IsFunctionHelpOpen => prototypeProvider.IsFunctionHelpOpen;

        /// <summary>
        /// Repositioning after the help is shown keeps the prototype popup placed against the
        /// current completion state.
        /// </summary>
        public void ShowFunctionHelp(string content, bool isHtmlHelp, string fontName, int fontSize)
        {
            prototypeProvider.ShowFunctionHelp(content, isHtmlHelp, fontName, fontSize);
            UpdateOrClosePrototypeSession(true);
        }
        
        public void CloseFunctionHelp() => prototypeProvider.CloseFunctionHelp();

		/// <summary>
		/// All tooltip properties are set on the provider before the session is requested, so the
		/// new session is created with the current values; position is the document range the
		/// tooltip refers to.
		/// </summary>
		public void ShowDataTooltip(string expression, string value, bool isEditable, bool isString, bool manualInvoke, TextRange position)
		{
			dataTooltipProvider.Expression = expression;
			dataTooltipProvider.ExpressionValue = value;
			dataTooltipProvider.Editable = isEditable;
			dataTooltipProvider.IsString = isString;
            dataTooltipProvider.ManualInvoke = manualInvoke;

            // The tooltip is requested on the active view.
            dataTooltipProvider.RequestSession(codeEditor.ActiveView, position, true);
        }

        /// <summary>
        /// Reports whether the tooltip's value is being edited.
        /// </summary>
        public bool DataTooltipEditModeOn() => dataTooltipProvider.EditModeOn;
        
        public void CloseDataTooltip()
		{
			dataTooltipProvider.CloseSession();
		}

		/// <summary>
		/// Starts the snippet insertion prompt on the active view.
		/// </summary>
		public void InsertCodeSnippet() => codeEditor.ActiveView.IntelliPrompt.RequestInsertSnippetSession();

		#endregion
		
		#region Outlining
		
		// startLine, endLine: hold the starting and ending line number of the outlining info associated with 'line'
		// isCollapsed: holds the status (collapse/expanded) of the outlining info associated with 'line'
		// return value: whether outlining info could be found in the region of 'line'
		public bool GetOuliningNodeInfoForLine(int line, out int startLine, out int endLine, out bool isCollapsed)
		{
			// line is a zero-based index into the current snapshot's lines, so it must lie between
			// 0 and the line count minus one.
			var snapshotLine = codeEditor.Document.CurrentSnapshot.Lines[line];

			// The node search is delegated to BasicExtensions, which works on the document's
			// outlining manager.
			var outlineNode = BasicExtensions.FindOutliningNodeForLine(codeEditor.Document.OutliningManager, snapshotLine);

			if (outlineNode != null)
			{
				// Start and end are given as zero-based snapshot line indexes of the node's range.
				startLine = outlineNode.SnapshotRange.StartLine.Index;
				endLine = outlineNode.SnapshotRange.EndLine.Index;
				isCollapsed = outlineNode.IsCollapsed;

				return true;
			}

			// Not found: both lines are -1 and the node is reported as expanded.
			startLine = endLine = -1;
			isCollapsed = false;

			return false;
		}

		// return true if we found next/prev outlining region boundary; nextBoundaryLine holds start/end line of next/prev outlining region, depending on 'searchNext'
		public bool FindNextOrPrevOutliningNodeBoundary(int line, bool searchNext, out int nextBoundaryLine)
		{
			// The search starts at the root of the outlining tree.
			var rootNode = codeEditor.Document.OutliningManager.RootNode;

			// Set by the search helper to say whether the boundary found is a node's end rather
			// than its start.
			bool hitEndBoundary = false;

			var outlineNodeBoundary = searchNext ? BasicExtensions.FindNextOutliningNodeBoundary(rootNode, line, ref hitEndBoundary) : BasicExtensions.FindPrevOutliningNodeBoundary(rootNode, line, ref hitEndBoundary);

			if (outlineNodeBoundary != null)
			{
				// The out line is the node's end line when an end boundary was hit, otherwise its
				// start line.
				nextBoundaryLine = hitEndBoundary ? outlineNodeBoundary.SnapshotRange.EndLine.Index : outlineNodeBoundary.SnapshotRange.StartLine.Index;
				
				return true;
			}

			// No further boundary in that direction gives -1 and false.
			nextBoundaryLine = -1;
			return false;
		}
		
		// for expand/collapse a specific outlining area at 'line' (expand occurs as long as isCollapsed is false)
		public void SetOutliningNodeStateForLine(int line, bool isCollapsed, bool allDescendends)
		{
			// Same zero-based line lookup as in GetOuliningNodeInfoForLine.
			var snapshotLine = codeEditor.Document.CurrentSnapshot.Lines[line];

			var outlineNode = BasicExtensions.FindOutliningNodeForLine(codeEditor.Document.OutliningManager, snapshotLine);

			// The node found for the line is passed on together with the collapse flag and whether
			// its descendants are changed too.
			BasicExtensions.SetOutliningNodeState(outlineNode, isCollapsed, allDescendends);
		}

		#endregion Outlining

        /// <summary>
        /// Forwards to printManager; the return value is the print manager's result.
        /// </summary>
        public bool PrintSilently(string printerName, string printerPort, byte[] printTicketStream, string documentName) => 
            printManager.PrintSilently(printerName, printerPort, printTicketStream, documentName);
        
        #region Initialize event handlers

        /// <summary>
        /// Every subscription here has a matching removal in UnInitializeEvents, so anything added
        /// to one list must also be added to the other.
        /// </summary>
        private void InitializeEvents()
		{
            #region Editor events
            
            // Modification, text change, selection and paste events go to the handler object,
            // except paste/drag-drop, which goes to the view model.
            codeEditor.DocumentIsModifiedChanged += EditorEventHandlers.IsDocumentModifiedChanged;
			codeEditor.DocumentTextChanged += EditorEventHandlers.DocumentTextChanged;
            // A second handler on DocumentTextChanged keeps UndoRedoSync informed of each snapshot
            // change.
            codeEditor.DocumentTextChanged += UndoRedoSync.OnEditorSnapshotChanged;
            codeEditor.ViewSelectionChanged += EditorEventHandlers.ViewSelectionChanged;
            codeEditor.PasteDragDrop += ((EditorControlViewModel)DataContext).OnPasteDragDrop;

			// Key presses go to the view model before the editor handles them.
			codeEditor.PreviewKeyDown += ((EditorControlViewModel)DataContext).OnPreviewKeyDown;
			codeEditor.GotKeyboardFocus += EditorEventHandlers.GotKeyboardFocus;
			codeEditor.LostKeyboardFocus += EditorEventHandlers.LostKeyboardFocus;
			// The view model's OnLoaded runs when codeEditor loads.
			codeEditor.Loaded += ((EditorControlViewModel)DataContext).OnLoaded;
			codeEditor.ContextMenuOpening += EditorEventHandlers.ContextMenuOpening;
			codeEditor.IsVisibleChanged += ((EditorControlViewModel)DataContext).IsVisibleChanged;
			// Both the bubbling and the preview left-button events are routed to
			// PreviewMouseLeftButtonDown.
			codeEditor.MouseLeftButtonDown += EditorEventHandlers.PreviewMouseLeftButtonDown;
            codeEditor.MouseMove += EditorEventHandlers.MouseMove;
			codeEditor.MouseLeave += ((EditorControlViewModel)DataContext).OnMouseLeave;
			codeEditor.PreviewMouseLeftButtonDown += EditorEventHandlers.PreviewMouseLeftButtonDown;
			// The preview wheel event reaches the handler before the editor scrolls by itself;
			// ScrollVerticallyByMouseWheelUnits can then scroll by hand.
			codeEditor.PreviewMouseWheel += EditorEventHandlers.PreviewMouseWheel;
			codeEditor.ActiveViewChanged += EditorEventHandlers.ActiveViewChanged;
			// A new split view is reported to the view model; the upper view's own handlers are
			// attached through RegisterEventHandlersForUpperView.
			codeEditor.ViewSplitAdded += ((EditorControlViewModel)DataContext).ViewSplitAdded;

			codeEditor.ViewSearch += EditorEventHandlers.ViewSearch;
			codeEditor.ViewIsIncrementalSearchActiveChanged += EditorEventHandlers.ViewIsIncrementalSearchActiveChanged;

			// Only the view active at this point is subscribed here; the upper split view gets its
			// own layout handler through RegisterEventHandlersForUpperView.
			codeEditor.ActiveView.TextAreaLayout += ((EditorControlViewModel)DataContext).LayoutUpdated;

			// Tab size changes are raised by the document, not by the control.
			codeEditor.Document.TabSizeChanged += EditorEventHandlers.DocumentTabSizeChanged;
			
			// Both filtering events come from the Editor's DocumentFiltering rather than from
			// codeEditor.
			editor.DocumentFiltering.lineLimitsExceededEvent += EditorEventHandlers.LineLimitsExceeded;
			editor.DocumentFiltering.attemptToChangeReadOnlyDocumentEvent += EditorEventHandlers.AttemptToChangeReadOnlyDocument;
			
			#endregion
            
            #region Layout grid events

			// drag & drop events of the layout grid are redirected to the view model
			layoutGrid.PreviewDragEnter += ((EditorControlViewModel)DataContext).OnDragEnter;
			// Drag and drop are caught at layoutGrid in the preview phase, before child elements
			// see them.
			layoutGrid.PreviewDragOver += ((EditorControlViewModel)DataContext).OnDragOver;
			layoutGrid.PreviewDragLeave += ((EditorControlViewModel)DataContext).OnDragLeave;
			layoutGrid.PreviewDrop += ((EditorControlViewModel)DataContext).OnDrop;
			
			#endregion

			#region Document lines events

			// Line deletions and shifts from the notifier go to the handler object.
			notifier.linesDeletedEvent += EditorEventHandlers.LinesDeleted;
			notifier.linesShiftedEvent += EditorEventHandlers.LinesShifted;

			#endregion
		}

		/// <summary>
		/// The upper view is the TopLeft placement. It gets the same layout handler as the main
		/// view plus a close handler, and UnregisterEventHandlersForUpperView must remove them from
		/// that same view.
		/// </summary>
		public void RegisterEventHandlersForUpperView()
		{
			var upperView = codeEditor.GetView(EditorViewPlacement.TopLeft);

			// Attached in addition to the handler set on the main view in InitializeEvents.
			upperView.TextAreaLayout += ((EditorControlViewModel)DataContext).LayoutUpdated;
			upperView.Closed += ((EditorControlViewModel)DataContext).UpperViewClosed;
		}

		/// <summary>
		/// Removes exactly the two handlers added by RegisterEventHandlersForUpperView; it is
		/// called for the TopLeft view in the same way.
		/// </summary>
		public void UnregisterEventHandlersForUpperView()
		{
			var upperView = codeEditor.GetView(EditorViewPlacement.TopLeft);

			upperView.TextAreaLayout -= ((EditorControlViewModel)DataContext).LayoutUpdated;
			upperView.Closed -= ((EditorControlViewModel)DataContext).UpperViewClosed;
		}
		
		/// <summary>
		/// Handlers are removed first so that no editor event reaches the view model after it has
		/// been disposed.
		/// </summary>
		public void Destroy()
		{
			UnInitializeEvents();
			((EditorControlViewModel)DataContext).Dispose();
		}

		/// <summary>
		/// Removal works because delegates with the same target and method compare equal;
		/// DataContext must therefore still be the same view model that was subscribed.
		/// </summary>
		private void UnInitializeEvents()
		{
            #region Editor events

			codeEditor.DocumentIsModifiedChanged -= EditorEventHandlers.IsDocumentModifiedChanged;
			codeEditor.DocumentTextChanged -= EditorEventHandlers.DocumentTextChanged;
            // Each removal mirrors a subscription in InitializeEvents, in the same order.
            codeEditor.DocumentTextChanged -= UndoRedoSync.OnEditorSnapshotChanged;
            codeEditor.ViewSelectionChanged -= EditorEventHandlers.ViewSelectionChanged;
            codeEditor.PasteDragDrop -= ((EditorControlViewModel)DataContext).OnPasteDragDrop;

            codeEditor.PreviewKeyDown -= ((EditorControlViewModel)DataContext).OnPreviewKeyDown;
			codeEditor.GotKeyboardFocus -= EditorEventHandlers.GotKeyboardFocus;
			codeEditor.LostKeyboardFocus -= EditorEventHandlers.LostKeyboardFocus;
			codeEditor.Loaded -= ((EditorControlViewModel)DataContext).OnLoaded;
			codeEditor.ContextMenuOpening -= EditorEventHandlers.ContextMenuOpening;
			codeEditor.IsVisibleChanged -= ((EditorControlViewModel)DataContext).IsVisibleChanged;
			codeEditor.MouseLeftButtonDown -= EditorEventHandlers.PreviewMouseLeftButtonDown;
			codeEditor.MouseMove -= EditorEventHandlers.MouseMove;
			codeEditor.MouseLeave -= ((EditorControlViewModel)DataContext).OnMouseLeave;
			codeEditor.PreviewMouseLeftButtonDown -= EditorEventHandlers.PreviewMouseLeftButtonDown;
			codeEditor.PreviewMouseWheel -= EditorEventHandlers.PreviewMouseWheel;
			codeEditor.ActiveViewChanged -= EditorEventHandlers.ActiveViewChanged;
			codeEditor.ViewSplitAdded -= ((EditorControlViewModel)DataContext).ViewSplitAdded;
			
			codeEditor.ViewSearch -= EditorEventHandlers.ViewSearch;
			codeEditor.ViewIsIncrementalSearchActiveChanged -= EditorEventHandlers.ViewIsIncrementalSearchActiveChanged;

			// Acts on whichever view is active when this runs; the upper split view's handlers are
			// removed by UnregisterEventHandlersForUpperView.
			codeEditor.ActiveView.TextAreaLayout -= ((EditorControlViewModel)DataContext).LayoutUpdated;

			codeEditor.Document.TabSizeChanged -= EditorEventHandlers.DocumentTabSizeChanged;

			// The Editor's filtering events are detached as well, since the Editor can outlive
			// this control.
			editor.DocumentFiltering.lineLimitsExceededEvent -= EditorEventHandlers.LineLimitsExceeded;
			editor.DocumentFiltering.attemptToChangeReadOnlyDocumentEvent -= EditorEventHandlers.AttemptToChangeReadOnlyDocument;
			
			#endregion
            
            #region Layout grid events

			// drag & drop events of the layout grid are redirected to the view model
			layoutGrid.PreviewDragEnter -= ((EditorControlViewModel)DataContext).OnDragEnter;
			// The drag-and-drop handlers come off layoutGrid in the same four phases they were
			// attached.
			layoutGrid.PreviewDragOver -= ((EditorControlViewModel)DataContext).OnDragOver;
			layoutGrid.PreviewDragLeave -= ((EditorControlViewModel)DataContext).OnDragLeave;
			layoutGrid.PreviewDrop -= ((EditorControlViewModel)DataContext).OnDrop;
			
			#endregion

			#region Document lines events
			// Detaches from the notifier kept in the field, the same one subscribed in
			// InitializeEvents.
			notifier.linesDeletedEvent -= EditorEventHandlers.LinesDeleted;
			notifier.linesShiftedEvent -= EditorEventHandlers.LinesShifted;

			#endregion
		}
		
		#endregion

		#region Initialize command bindings

		/// <summary>
		/// Clearing first removes codeEditor's default bindings, so only the edit actions listed
		/// here run through command bindings on this control.
		/// </summary>
		private void InitializeCommandBindings()
		{
			codeEditor.CommandBindings.Clear();

			// Each line pairs an edit action object with the routed command it handles.
			codeEditor.CommandBindings.Add(new BackspaceAction().CreateCommandBinding(EditorCommands.Backspace));
			codeEditor.CommandBindings.Add(new BackspaceToPreviousWordAction().CreateCommandBinding(EditorCommands.BackspaceToPreviousWord));
			// Both the application-wide Delete command and the editor's Delete command run a
			// DeleteAction.
			codeEditor.CommandBindings.Add(new DeleteAction().CreateCommandBinding(ApplicationCommands.Delete));
			codeEditor.CommandBindings.Add(new DeleteAction().CreateCommandBinding(EditorCommands.Delete));
			codeEditor.CommandBindings.Add(new DeleteToNextWordAction().CreateCommandBinding(EditorCommands.DeleteToNextWord));
			codeEditor.CommandBindings.Add(new InsertLineBreakAction().CreateCommandBinding(EditorCommands.InsertLineBreak));
			// The two open-line commands use actions from CustomEditorCommands rather than the
			// library's EditorCommands.
			codeEditor.CommandBindings.Add(new MISAZAOpenLineAboveAction().CreateCommandBinding(CustomEditorCommands.MISAZAOpenLineAbove));
			codeEditor.CommandBindings.Add(new MISAZAOpenLineBelowAction().CreateCommandBinding(CustomEditorCommands.MISAZAOpenLineBelow));
			codeEditor.CommandBindings.Add(new IndentAction().CreateCommandBinding(EditorCommands.Indent));
			codeEditor.CommandBindings.Add(new InsertTabStopOrIndentAction().CreateCommandBinding(EditorCommands.InsertTabStopOrIndent));
			codeEditor.CommandBindings.Add(new MoveSelectedLinesDownAction().CreateCommandBinding(EditorCommands.MoveSelectedLinesDown));
			codeEditor.CommandBindings.Add(new MoveSelectedLinesUpAction().CreateCommandBinding(EditorCommands.MoveSelectedLinesUp));
			codeEditor.CommandBindings.Add(new OutdentAction().CreateCommandBinding(EditorCommands.Outdent));
			codeEditor.CommandBindings.Add(new RemoveTabStopOrOutdentAction().CreateCommandBinding(EditorCommands.RemoveTabStopOrOutdent));
			codeEditor.CommandBindings.Add(new TabifySelectedLinesAction().CreateCommandBinding(EditorCommands.TabifySelectedLines));
			codeEditor.CommandBindings.Add(new TransposeLinesAction().CreateCommandBinding(EditorCommands.TransposeLines));
			codeEditor.CommandBindings.Add(new TransposeWordsAction().CreateCommandBinding(EditorCommands.TransposeWords));
			codeEditor.CommandBindings.Add(new UntabifySelectedLinesAction().CreateCommandBinding(EditorCommands.UntabifySelectedLines));
			codeEditor.CommandBindings.Add(new MoveDownAction().CreateCommandBinding(EditorCommands.MoveDown));
			codeEditor.CommandBindings.Add(new MoveLeftAction().CreateCommandBinding(EditorCommands.MoveLeft));
			codeEditor.CommandBindings.Add(new MovePageDownAction().CreateCommandBinding(EditorCommands.MovePageDown));
			codeEditor.CommandBindings.Add(new MovePageUpAction().CreateCommandBinding(EditorCommands.MovePageUp));
			codeEditor.CommandBindings.Add(new MoveRightAction().CreateCommandBinding(EditorCommands.MoveRight));
			codeEditor.CommandBindings.Add(new MoveToDocumentEndAction().CreateCommandBinding(EditorCommands.MoveToDocumentEnd));
			codeEditor.CommandBindings.Add(new MoveToDocumentStartAction().CreateCommandBinding(EditorCommands.MoveToDocumentStart));
			codeEditor.CommandBindings.Add(new MoveToLineEndAction().CreateCommandBinding(EditorCommands.MoveToLineEnd));
			codeEditor.CommandBindings.Add(new MoveToLineStartAction().CreateCommandBinding(EditorCommands.MoveToLineStart));
			codeEditor.CommandBindings.Add(new MoveToLineStartAfterIndentationAction().CreateCommandBinding(EditorCommands.MoveToLineStartAfterIndentation));
			codeEditor.CommandBindings.Add(new MoveToNextLineStartAfterIndentationAction().CreateCommandBinding(EditorCommands.MoveToNextLineStartAfterIndentation));
			codeEditor.CommandBindings.Add(new MoveToNextWordAction().CreateCommandBinding(EditorCommands.MoveToNextWord));
			codeEditor.CommandBindings.Add(new MoveToPreviousLineStartAfterIndentationAction().CreateCommandBinding(EditorCommands.MoveToPreviousLineStartAfterIndentation));
			codeEditor.CommandBindings.Add(new MoveToPreviousWordAction().CreateCommandBinding(EditorCommands.MoveToPreviousWord));
			codeEditor.CommandBindings.Add(new MoveToVisibleBottomAction().CreateCommandBinding(EditorCommands.MoveToVisibleBottom));
			codeEditor.CommandBindings.Add(new MoveToVisibleTopAction().CreateCommandBinding(EditorCommands.MoveToVisibleTop));
			codeEditor.CommandBindings.Add(new MoveUpAction().CreateCommandBinding(EditorCommands.MoveUp));
			codeEditor.CommandBindings.Add(new ScrollDownAction().CreateCommandBinding(EditorCommands.ScrollDown));
			codeEditor.CommandBindings.Add(new ScrollLeftAction().CreateCommandBinding(EditorCommands.ScrollLeft));
			codeEditor.CommandBindings.Add(new ScrollLineToVisibleBottomAction().CreateCommandBinding(EditorCommands.ScrollLineToVisibleBottom));
			codeEditor.CommandBindings.Add(new ScrollLineToVisibleTopAction().CreateCommandBinding(EditorCommands.ScrollLineToVisibleTop));
			codeEditor.CommandBindings.Add(new ScrollPageDownAction().CreateCommandBinding(EditorCommands.ScrollPageDown));
			codeEditor.CommandBindings.Add(new ScrollPageUpAction().CreateCommandBinding(EditorCommands.ScrollPageUp));
			codeEditor.CommandBindings.Add(new ScrollRightAction().CreateCommandBinding(EditorCommands.ScrollRight));
			codeEditor.CommandBindings.Add(new ScrollToDocumentEndAction().CreateCommandBinding(EditorCommands.ScrollToDocumentEnd));
			codeEditor.CommandBindings.Add(new ScrollToDocumentStartAction().CreateCommandBinding(EditorCommands.ScrollToDocumentStart));
			codeEditor.CommandBindings.Add(new ScrollUpAction().CreateCommandBinding(EditorCommands.ScrollUp));
			// CollapseSelection is bound here and mapped to Escape in InitializeInputBindings.
			codeEditor.CommandBindings.Add(new CollapseSelectionAction().CreateCommandBinding(EditorCommands.CollapseSelection));
			codeEditor.CommandBindings.Add(new SelectBlockDownAction().CreateCommandBinding(EditorCommands.SelectBlockDown));
			codeEditor.CommandBindings.Add(new SelectBlockLeftAction().CreateCommandBinding(EditorCommands.SelectBlockLeft));
			codeEditor.CommandBindings.Add(new SelectBlockRightAction().CreateCommandBinding(EditorCommands.SelectBlockRight));
			codeEditor.CommandBindings.Add(new SelectBlockToNextWordAction().CreateCommandBinding(EditorCommands.SelectBlockToNextWord));
			codeEditor.CommandBindings.Add(new SelectBlockToPreviousWordAction().CreateCommandBinding(EditorCommands.SelectBlockToPreviousWord));
			codeEditor.CommandBindings.Add(new SelectBlockUpAction().CreateCommandBinding(EditorCommands.SelectBlockUp));
			codeEditor.CommandBindings.Add(new SelectDownAction().CreateCommandBinding(EditorCommands.SelectDown));
			codeEditor.CommandBindings.Add(new SelectLeftAction().CreateCommandBinding(EditorCommands.SelectLeft));
			codeEditor.CommandBindings.Add(new SelectPageDownAction().CreateCommandBinding(EditorCommands.SelectPageDown));
			codeEditor.CommandBindings.Add(new SelectPageUpAction().CreateCommandBinding(EditorCommands.SelectPageUp));
			codeEditor.CommandBindings.Add(new SelectRightAction().CreateCommandBinding(EditorCommands.SelectRight));
			codeEditor.CommandBindings.Add(new SelectToDocumentEndAction().CreateCommandBinding(EditorCommands.SelectToDocumentEnd));
			codeEditor.CommandBindings.Add(new SelectToDocumentStartAction().CreateCommandBinding(EditorCommands.SelectToDocumentStart));
			codeEditor.CommandBindings.Add(new SelectToLineEndAction().CreateCommandBinding(EditorCommands.SelectToLineEnd));
			codeEditor.CommandBindings.Add(new SelectToLineStartAction().CreateCommandBinding(EditorCommands.SelectToLineStart));
			codeEditor.CommandBindings.Add(new SelectToLineStartAfterIndentationAction().CreateCommandBinding(EditorCommands.SelectToLineStartAfterIndentation));
			codeEditor.CommandBindings.Add(new SelectToNextWordAction().CreateCommandBinding(EditorCommands.SelectToNextWord));
			codeEditor.CommandBindings.Add(new SelectToPreviousWordAction().CreateCommandBinding(EditorCommands.SelectToPreviousWord));
			codeEditor.CommandBindings.Add(new SelectToVisibleBottomAction().CreateCommandBinding(EditorCommands.SelectToVisibleBottom));
			codeEditor.CommandBindings.Add(new SelectToVisibleTopAction().CreateCommandBinding(EditorCommands.SelectToVisibleTop));
			codeEditor.CommandBindings.Add(new SelectUpAction().CreateCommandBinding(EditorCommands.SelectUp));
		}

		#endregion Initialize command bindings

		#region Initialize input bindings

		/// <summary>
		/// Clearing first removes the default key gestures, so only the keys listed here trigger
		/// editor commands from the keyboard.
		/// </summary>
		private void InitializeInputBindings()
		{
			codeEditor.InputBindings.Clear();

			// Backspace works with or without Shift; with Control and Shift together it deletes
			// back to the previous word.
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.Backspace, Key.Back, ModifierKeys.None));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.Backspace, Key.Back, ModifierKeys.Shift));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.BackspaceToPreviousWord, Key.Back, (ModifierKeys.Control | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.Delete, Key.Delete, ModifierKeys.None));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.DeleteToNextWord, Key.Delete, (ModifierKeys.Control | ModifierKeys.Shift)));
			// Return inserts a line break; Shift+Return opens a line above and Control+Return a
			// line below.
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.InsertLineBreak, Key.Return, ModifierKeys.None));
			codeEditor.InputBindings.Add(new KeyBinding(CustomEditorCommands.MISAZAOpenLineAbove, Key.Return, ModifierKeys.Shift));
			codeEditor.InputBindings.Add(new KeyBinding(CustomEditorCommands.MISAZAOpenLineBelow, Key.Return, ModifierKeys.Control));
			// Control+Space asks for auto-completion and Control+Shift+Space for parameter info.
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.RequestIntelliPromptAutoComplete, Key.Space, ModifierKeys.Control));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.RequestIntelliPromptParameterInfoSession, Key.Space, (ModifierKeys.Control | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.InsertTabStopOrIndent, Key.Tab, ModifierKeys.None));
			// Alt+Up and Alt+Down move the selected lines.
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveSelectedLinesDown, Key.Down, ModifierKeys.Alt));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveSelectedLinesUp, Key.Up, ModifierKeys.Alt));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.RemoveTabStopOrOutdent, Key.Tab, ModifierKeys.Shift));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveDown, Key.Down, ModifierKeys.None));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveLeft, Key.Left, ModifierKeys.None));
			// Key.Next and Key.Prior are the Page Down and Page Up keys.
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MovePageDown, Key.Next, ModifierKeys.None));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MovePageUp, Key.Prior, ModifierKeys.None));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveRight, Key.Right, ModifierKeys.None));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveToDocumentEnd, Key.End, ModifierKeys.Control));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveToDocumentStart, Key.Home, ModifierKeys.Control));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveToLineEnd, Key.End, ModifierKeys.None));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveToLineStart, Key.Home, ModifierKeys.None));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveToNextWord, Key.Right, ModifierKeys.Control));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveToPreviousWord, Key.Left, ModifierKeys.Control));
			// With Control, Page Down and Page Up move the caret to the bottom or top of the
			// visible lines instead of by a page.
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveToVisibleBottom, Key.Next, ModifierKeys.Control));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveToVisibleTop, Key.Prior, ModifierKeys.Control));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.MoveUp, Key.Up, ModifierKeys.None));
			// Control with Up or Down scrolls the view without moving the caret.
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.ScrollDown, Key.Down, ModifierKeys.Control));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.ScrollUp, Key.Up, ModifierKeys.Control));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.CollapseSelection, Key.Escape, ModifierKeys.None));
			// Alt+Shift with the arrow keys extends a block (column) selection; adding Control
			// moves it by words.
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectBlockDown, Key.Down, (ModifierKeys.Alt | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectBlockLeft, Key.Left, (ModifierKeys.Alt | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectBlockRight, Key.Right, (ModifierKeys.Alt | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectBlockToNextWord, Key.Right, (ModifierKeys.Alt |
									  (ModifierKeys.Control | ModifierKeys.Shift))));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectBlockToPreviousWord, Key.Left, (ModifierKeys.Alt |
									  (ModifierKeys.Control | ModifierKeys.Shift))));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectBlockUp, Key.Up, (ModifierKeys.Alt | ModifierKeys.Shift)));
			// Shift with a movement key extends the normal selection to where that key would move
			// the caret.
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectDown, Key.Down, ModifierKeys.Shift));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectLeft, Key.Left, ModifierKeys.Shift));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectPageDown, Key.Next, ModifierKeys.Shift));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectPageUp, Key.Prior, ModifierKeys.Shift));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectRight, Key.Right, ModifierKeys.Shift));
			// Control+Shift with Home or End selects to the document start or end; Shift alone
			// selects to the line start or end.
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectToDocumentEnd, Key.End, (ModifierKeys.Control | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectToDocumentStart, Key.Home, (ModifierKeys.Control | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectToLineEnd, Key.End, ModifierKeys.Shift));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectToLineStart, Key.Home, ModifierKeys.Shift));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectToNextWord, Key.Right, (ModifierKeys.Control | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectToPreviousWord, Key.Left, (ModifierKeys.Control | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectToVisibleBottom, Key.Next, (ModifierKeys.Control | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectToVisibleTop, Key.Prior, (ModifierKeys.Control | ModifierKeys.Shift)));
			codeEditor.InputBindings.Add(new KeyBinding(EditorCommands.SelectUp, Key.Up, ModifierKeys.Shift));
		}

		#endregion Initialize input bindings
	}
}
