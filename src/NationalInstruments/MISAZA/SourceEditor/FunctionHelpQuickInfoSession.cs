/*
 * Shows function help in a popup next to a range of editor text, hosting either a WPF TextBox or a
 * WebBrowser as its Content. The editor's key and mouse sinks, the popup's focus events and a
 * global mouse hook (browser only) all feed into Close, and OnClosed undoes everything that
 * OnOpened attached. Content must be set before the session opens, and Placement, Width, Height
 * and HeightOffset are read only when the popup is built or repositioned. On close, the owner's
 * handler receives ClosePrototype, which tells it whether the related prototype popup should close
 * too.
 */
using App.Editor;
using mshtml;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;
using ActiproSoftware.Text;
using TextRange = ActiproSoftware.Text.TextRange;

namespace NationalInstruments.MISAZA.SourceEditor
{
	public class FunctionHelpQuickInfoSession : IntelliPromptSessionBase, INotifyPropertyChanged, IEditorViewKeyInputEventSink, IEditorViewMouseInputEventSink, IQuickInfoSession
	{
		public event PropertyChangedEventHandler PropertyChanged;
		public event RequestNavigateEventHandler RequestNavigate;

		private object content;
		private object context;
		private const double DefaultMaxHeight = 150;
		private const double DefaultMinWidth = 350;
		private const double DefaultMinHeight = 50;
		private IntelliPromptQuickInfo quickInfoControl;
		private bool hasFocus;
		private Popup popup;
		private TextSnapshotRange snapshotRange;
		/// <summary>
		/// Called at the end of OnClosed with ClosePrototype. Escape, empty Content and a placement
		/// that cannot be computed all pass false.
		/// </summary>
		private FunctionHelpClosedHandler sessionCloseHandler;

		public FunctionHelpQuickInfoSession(FunctionHelpClosedHandler sessionCloseHandler)
		{
			// Registering both sinks is how the editor routes its key and mouse input to this
			// session while it is open.
			RegisterService<IEditorViewKeyInputEventSink>(this);
			RegisterService<IEditorViewMouseInputEventSink>(this);

			this.sessionCloseHandler = sessionCloseHandler;
		}

		void IEditorViewKeyInputEventSink.NotifyKeyDown(IEditorView view, KeyEventArgs e)
		{
			OnViewKeyDown(view, e);
		}

		void IEditorViewKeyInputEventSink.NotifyKeyUp(IEditorView view, KeyEventArgs e)
		{
		}

		void IEditorViewMouseInputEventSink.NotifyMouseDown(IEditorView view, MouseButtonEventArgs e)
		{
			OnViewMouseDown(view, e);
		}

		void IEditorViewMouseInputEventSink.NotifyMouseEnter(IEditorView view, MouseEventArgs e)
		{
		}

		void IEditorViewMouseInputEventSink.NotifyMouseHover(IEditorView view, MouseEventArgs e)
		{
		}

		void IEditorViewMouseInputEventSink.NotifyMouseLeave(IEditorView view, MouseEventArgs e)
		{
		}

		void IEditorViewMouseInputEventSink.NotifyMouseMove(IEditorView view, MouseEventArgs e)
		{
		}

		void IEditorViewMouseInputEventSink.NotifyMouseUp(IEditorView view, MouseButtonEventArgs e)
		{
		}

		void IEditorViewMouseInputEventSink.NotifyMouseWheel(IEditorView view, MouseWheelEventArgs e)
		{
		}

		private void OnViewKeyDown(IEditorView view, KeyEventArgs args)
		{
			if (args == null)
			{
				// Only a null argument throws here; keys other than Up, Down and Escape fall
				// through the switch and stay unhandled.
				throw new ArgumentNullException(HTMLDocumentEvents2_onkeypressEventHandler.b("`WGCRGk\\]T_LTZEDwjuf{ky", 9));
			}
			switch (args.Key)
			{
				case Key.Up:
				case Key.Down:
					// A TextBox scrolls directly. A WebBrowser has its own native window, so the
					// key is re-sent there as two window messages carrying the key code.
					if (!(Content is WebBrowser))
					{
						TextBox textBox = Content as TextBox;
						ScrollTextBox(textBox, args.Key == Key.Down);
					}
					else
					{
						IntPtr handle = GetBrowserWindowHandle();
						uint keyCode;
						if (args.Key == Key.Up)
						{
							keyCode = 38;
						}
						else
						{
							keyCode = 40;
						}
						WindowMessage.Create(256u, new IntPtr((long)keyCode), 1, 0, 0, 0, 0, 0).Send(handle);
						WindowMessage.Create(257u, new IntPtr((long)keyCode), 1, 0, 0, 0, 1, 1).Send(handle);
					}
					// Marking the key handled stops the editor from also acting on Up, Down or
					// Escape while the help popup is open.
					args.Handled = true;
					break;
				case Key.Escape:
					// Escape dismisses only the help, so the owner keeps the prototype open.
					ClosePrototype = false;
					Close(true);
					args.Handled = true;
					break;
			}
		}

		protected virtual void OnViewMouseDown(IEditorView view, MouseButtonEventArgs e)
		{
			if (e != null)
			{
				// A click that some other handler already consumed leaves the popup open. Any
				// other click in the editor closes it.
				if (!e.Handled)
				{
					Close(true);
					return;
				}
			}
		}

		private void OnQuickInfoRequestNavigate(object sender, RequestNavigateEventArgs args)
		{
			OnRequestNavigate(args);
		}

		private void OnPopupLostFocus(object sender, RoutedEventArgs args)
		{
			hasFocus = false;
		}

		private void OnPopupGotFocus(object sender, RoutedEventArgs args)
		{
			hasFocus = true;
		}

		/// <summary>
		/// Used for both the popup's Closed event and the browser's Unloaded event. The IsOpen
		/// check stops an event that arrives after the session has ended from closing it again.
		/// </summary>
		private void OnContentClosed(object sender, object args)
		{
			if (IsOpen)
			{
				Close(true);
			}
		}

		public override Rect? Bounds
		{
			get
			{
				// Null before OnOpened builds the popup and again after OnClosed clears it.
				if (popup == null)
				{
					return null;
				}
				return new Rect?(GetPopupBounds(popup));
			}
		}

		public override bool ClosesOnLostFocus
		{
			get
			{
				// The base session closes on lost focus only while the popup does not hold focus,
				// so clicking into the help keeps it open.
				return !HasFocus;
			}
		}

		public bool HasFocus
		{
			get
			{
				return hasFocus;
			}
		}

		public object Content
		{
			get
			{
				return content;
			}
			set
			{
				if (content == value)
				{
					return;
				}
				content = value;
				NotifyPropertyChanged(HTMLDocumentEvents2_onkeypressEventHandler.b("oIQk\\A}E", 14));
			}
		}

		public object Context
		{
			get
			{
				return context;
			}
			set
			{
				if (context == value)
				{
					return;
				}
				context = value;
				NotifyPropertyChanged(HTMLDocumentEvents2_onkeypressEventHandler.b("wIGHA", 7));
			}
		}

		public double ControlKeyDownOpacity
		{
			get
			{
				return 1.0;
			}
		}

		public bool ClosePrototype
		{
			get
			{
				return closePrototype;
			}
			set
			{
				closePrototype = value;
			}
		}

		/// <summary>
		/// In Bottom placement, this is added to the anchor rectangle's Y so the popup sits below
		/// the text line (default 22).
		/// </summary>
		private double heightOffset = 22;

		private double height = 50;

		private double width = 350;

		private bool closePrototype = true;

		private PlacementMode placement = PlacementMode.Bottom;

		protected virtual IntelliPromptQuickInfo CreatePopupContent()
		{
			IntelliPromptQuickInfo quickInfo = new IntelliPromptQuickInfo(this);
			if (quickInfo != null)
			{
				quickInfo.MinHeight = MinHeight;
				quickInfo.MinWidth = MinWidth;
				quickInfo.MaxHeight = MaxHeight;
				// Clearing MaxWidth lets the width grow freely, while height stays between 50 and
				// 150.
				quickInfo.ClearValue(FrameworkElement.MaxWidthProperty);
				quickInfo.Height = height;
				quickInfo.Width = width;
			}
			return quickInfo;
		}

		public PlacementMode Placement
		{
			set
			{
				placement = value;
			}
		}

		public double MaxWidth
		{
			get
			{
				return double.NaN;
			}
		}

		public double MaxHeight
		{
			get
			{
				return DefaultMaxHeight;
			}
		}

		public double MinWidth
		{
			get
			{
				return DefaultMinWidth;
			}
		}

		public double MinHeight
		{
			get
			{
				return DefaultMinHeight;
			}
		}

		public double Width
		{
			set
			{
				width = value;
			}
		}

		public double Height
		{
			set
			{
				height = value;
			}
		}

		public double HeightOffset
		{
			set
			{
				heightOffset = value;
			}
		}

		protected void NotifyPropertyChanged(string name)
		{
			PropertyChangedEventHandler propertyChanged = PropertyChanged;
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		protected override void OnClosed(CancelEventArgs e)
		{
			// The stored range is marked deleted so a closed session no longer refers to live
			// text.
			snapshotRange = TextSnapshotRange.Deleted;
			hasFocus = false;
			if (popup != null)
			{
				// Mirrors the choice made in OnOpened: a TextBox had key and focus handlers
				// attached, and anything else started the mouse hook.
				TextBox textBox = Content as TextBox;
				if (textBox != null)
				{
					textBox.PreviewLostKeyboardFocus -= new KeyboardFocusChangedEventHandler(OnTextBoxPreviewLostKeyboardFocus);
					textBox.PreviewKeyDown -= new KeyEventHandler(OnTextBoxPreviewKeyDown);
				}
				else
				{
					MouseHook.Stop();
					MouseHook.MouseAction -= new MouseHook.MouseActionHandler(OnMouseAction);
				}
				// Closed is detached before IsOpen is set to false, so hiding the popup here does
				// not re-enter OnContentClosed.
				popup.Closed -= new EventHandler(OnContentClosed);
				popup.GotFocus -= new RoutedEventHandler(OnPopupGotFocus);
				popup.LostFocus -= new RoutedEventHandler(OnPopupLostFocus);
				popup.IsOpen = false;
				popup.PlacementTarget = null;
				popup = null;
			}
			if (quickInfoControl != null)
			{
				quickInfoControl.RemoveHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(OnQuickInfoRequestNavigate));
				quickInfoControl = null;
			}
			base.OnClosed(e);
			// Runs after base.OnClosed, so the owner is told only once the session has finished
			// closing.
			sessionCloseHandler(ClosePrototype);
		}

		protected virtual void OnDocumentTextChanging(SyntaxEditor editor, EditorSnapshotChangingEventArgs e)
		{
		}

		protected override void OnOpened(EventArgs e)
		{
			// Without content there is nothing to show, so the session closes at once and leaves
			// the prototype open.
			if (Content == null)
			{
				ClosePrototype = false;
				Close(true);
				return;
			}
			snapshotRange = SnapshotRange;
			quickInfoControl = CreatePopupContent();
			quickInfoControl.AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(OnQuickInfoRequestNavigate));
			popup = new Popup();
			popup.Child = quickInfoControl;
			popup.PlacementTarget = View.VisualElement;
			popup.Placement = placement;
			// Reposition can itself close the session when no anchor rectangle is found, and
			// OnClosed then sets popup to null; this is why popup is checked again.
			Reposition();
			if (popup != null)
			{
				popup.GotFocus += new RoutedEventHandler(OnPopupGotFocus);
				popup.LostFocus += new RoutedEventHandler(OnPopupLostFocus);
				popup.Closed += new EventHandler(OnContentClosed);
				popup.IsOpen = true;
				// StaysOpen keeps WPF from closing the popup on outside clicks; the editor sinks
				// and the mouse hook decide closing instead.
				popup.StaysOpen = true;
				WebBrowser webBrowser = Content as WebBrowser;
				if (webBrowser != null)
				{
					// The HTML document exists only after loading, so page-level key handlers are
					// attached in OnBrowserLoadCompleted.
					webBrowser.LoadCompleted += new LoadCompletedEventHandler(OnBrowserLoadCompleted);
					webBrowser.ContextMenu = null;
					webBrowser.Unloaded += new RoutedEventHandler(OnContentClosed);
					MouseHook.Start();
					MouseHook.MouseAction += new MouseHook.MouseActionHandler(OnMouseAction);
				}
				else
				{
					// Content is expected to be a TextBox when it is not a WebBrowser; any other
					// type would fail on the next line.
					TextBox textBox = Content as TextBox;
					textBox.PreviewLostKeyboardFocus += new KeyboardFocusChangedEventHandler(OnTextBoxPreviewLostKeyboardFocus);
					textBox.PreviewKeyDown += new KeyEventHandler(OnTextBoxPreviewKeyDown);
				}
			}
			base.OnOpened(e);
		}

		private void OnMouseAction(object sender, int x, int y)
		{
			WebBrowser webBrowser = Content as WebBrowser;
			// Compares the reported x, y with the browser's on-screen rectangle. For example, with
			// the browser at (100, 200) and a size of 300×150, a point at x = 450 lies past 400,
			// so the session closes. Close(false) is used here rather than Close(true).
			Point point = webBrowser.PointToScreen(new Point(0, 0));
			if (point.X > x || point.Y > y || point.X + webBrowser.ActualWidth < x || point.Y + webBrowser.ActualHeight < y)
			{
				Close(false);
				return;
			}
		}

		private void OnTextBoxPreviewKeyDown(object sender, KeyEventArgs args)
		{
			Key key = args.Key;
			if (key == Key.Escape)
			{
				ClosePrototype = false;
				Close(true);
				return;
			}
			if (key == Key.Up || key == Key.Down)
			{
				TextBox textBox = Content as TextBox;
				ScrollTextBox(textBox, args.Key == Key.Down);
			}
		}

		private void OnTextBoxPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
		{
			// While the TextBox still has focus, cancelling the preview keeps keyboard focus
			// inside the help instead of letting it move away.
			if ((Content as TextBox).IsFocused)
			{
				args.Handled = true;
				return;
			}
		}

		private void OnBrowserLoadCompleted(object sender, NavigationEventArgs args)
		{
			// keys typed in the page go to the browser's own window, not to WPF: take them from the loaded document
			HTMLDocumentEvents2_Event documentEvents = (HTMLDocumentEvents2_Event)((WebBrowser)sender).Document;
			documentEvents.onkeydown += new HTMLDocumentEvents2_onkeydownEventHandler(OnHtmlKeyDown);
			documentEvents.onkeyup += new HTMLDocumentEvents2_onkeyupEventHandler(OnHtmlKeyUp);
		}

		private bool OnHtmlKeyUp(IHTMLEventObj eventObj)
		{
			return false;
		}

		private bool OnHtmlKeyDown(IHTMLEventObj eventObj)
		{
			// Key code 27 gets the same handling as Escape in OnViewKeyDown: the help closes and
			// the prototype stays open.
			if (eventObj.keyCode == 27)
			{
				ClosePrototype = false;
				Close(true);
				return true;
			}
			// Only Ctrl without Alt or Shift reaches the document command below; every other key
			// returns false.
			if (eventObj.ctrlKey && !eventObj.altKey && !eventObj.shiftKey)
			{
				if (eventObj.keyCode == 3)
				{
					WebBrowser webBrowser = Content as WebBrowser;
					if (webBrowser != null)
					{
						(webBrowser.Document as IHTMLDocument2).execCommand(HTMLDocumentEvents2_onkeypressEventHandler.b("!C\\Z\\Y@", 0), false, null);
					}
				}
			}
			return false;
		}

		protected virtual void OnRequestNavigate(RequestNavigateEventArgs e)
		{
			RequestNavigateEventHandler requestNavigate = RequestNavigate;
			if (requestNavigate != null)
			{
				requestNavigate(this, e);
			}
		}

		private void ScrollTextBox(TextBox textBox, bool down)
		{
			int offset;
			if (down)
			{
				// Each Up or Down press moves the TextBox by 6 units of vertical offset.
				offset = 6;
			}
			else
			{
				offset = -6;
			}
			textBox.ScrollToVerticalOffset(textBox.VerticalOffset + offset);
		}

		private IntPtr GetBrowserWindowHandle()
		{
			// Walks two levels down the native window tree from the browser's handle to find the
			// window that receives the forwarded keys.
			return HookNativeMethods.GetWindow(HookNativeMethods.GetWindow((Content as WebBrowser).Handle, 5u), 5u);
		}

		/// <summary>
		/// Returns an anchor rectangle of zero width that spans from the top of the range's first
		/// character to the bottom of its last character, in view coordinates. If one end is on a
		/// hidden line, it returns only the visible end's character bounds. If both ends are
		/// hidden, it returns Rect.Empty.
		/// </summary>
		internal Rect GetPlacementBounds()
		{
			Rect rect = Rect.Empty;
			if (IsOpen)
			{
				// ExpandLastEdge lets the range grow with text typed at its end, so the anchor
				// follows edits.
				TextSnapshotRange range = SnapshotRange.TranslateTo(View.CurrentSnapshot, TextRangeTrackingModes.ExpandLastEdge);
				IEditorViewLine firstViewLine = View.GetViewLine(range.StartOffset);
				// The range end is exclusive, so the last character is at EndOffset - 1. For range
				// 10..15 that is 14; for an empty range 10..10, Math.Max keeps it at 10.
				int lastOffset = Math.Max(range.StartOffset, range.EndOffset - 1);
				IEditorViewLine lastViewLine = View.GetViewLine(lastOffset);
				if (firstViewLine.Visibility != TextViewLineVisibility.Hidden)
				{
					if (lastViewLine.Visibility != TextViewLineVisibility.Hidden)
					{
						Rect firstBounds = View.TransformFromTextArea(firstViewLine.GetCharacterBounds(range.StartOffset).Rect);
						Rect lastBounds = View.TransformFromTextArea(lastViewLine.GetCharacterBounds(lastOffset).Rect);
						rect = new Rect(firstBounds.Left, firstBounds.Top, 0.0, lastBounds.Bottom - firstBounds.Top);
					}
					else
					{
						rect = View.TransformFromTextArea(firstViewLine.GetCharacterBounds(range.StartOffset).Rect);
					}
				}
				else
				{
					if (lastViewLine.Visibility != TextViewLineVisibility.Hidden)
					{
						rect = View.TransformFromTextArea(lastViewLine.GetCharacterBounds(lastOffset).Rect);
					}
				}
				if (rect != Rect.Empty)
				{
					if (placement == PlacementMode.Bottom)
					{
						rect.Y += heightOffset;
					}
				}
			}
			return rect;
		}

		public void Open(IEditorView view, PlacementMode placement, UIElement placementTarget, Rect placementRectangle)
		{
			if (view == null)
			{
				// The placement arguments are not used: the session opens on a deleted range, and
				// OnOpened positions it through GetPlacementBounds.
				throw new ArgumentNullException(HTMLDocumentEvents2_onkeypressEventHandler.b(";ODKXYV`APDtds", 4));
			}
			Open(view, TextRange.Deleted);
		}

		public override void Reposition()
		{
			if (popup != null)
			{
				popup.Placement = placement;
				Rect rect = GetPlacementBounds();
				// An anchor that is not visible closes the help but not the prototype.
				if (rect.IsEmpty)
				{
					ClosePrototype = false;
					Close(true);
				}
				else
				{
					// Grows the anchor by 1 unit above and 1 unit below, so the popup does not
					// touch the text line.
					rect.Offset(0.0, -1.0);
					rect.Height += 2.0;
					if (popup.PlacementRectangle != rect)
					{
						popup.PlacementRectangle = rect;
					}
					else
					{
						// When the rectangle has not changed, setting it again would not trigger
						// anything, so the offset is nudged forward and back to make the popup
						// recompute its position.
						popup.HorizontalOffset += 1.0;
						popup.HorizontalOffset -= 1.0;
					}
				}
			}
		}

		public override IIntelliPromptSessionType SessionType
		{
			get
			{
				return IntelliPromptSessionTypes.QuickInfo;
			}
		}
	}
}
