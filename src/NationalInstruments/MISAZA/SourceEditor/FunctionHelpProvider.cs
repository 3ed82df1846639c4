/*
 * Shows function help as a quick-info popup in the syntax editor. The host sets Content,
 * IsHtmlHelp, the font and PrototypeBounds, and a session request then builds either a browser for
 * HTML or a read-only text box. The request sizes and places that content against the prototype
 * bounds and opens it on the current selection. The active session and editor are shared state,
 * cleared when the session raises Closed or when CloseSession runs. Reposition recomputes the
 * placement while a session is open.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Navigation;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using App.Editor;

namespace NationalInstruments.MISAZA.SourceEditor
{
	public delegate void FunctionHelpClosedHandler(bool closeAllBrowseInfoSessions);

	public class FunctionHelpProvider : QuickInfoProviderBase
	{
		private IEditorView m_activeEditor;

		private FunctionHelpQuickInfoSession m_activeSession;

		private string m_content;

		private string m_fontName;

		private int m_fontSize;

		private bool m_isHtmlHelp;

		/// <summary>
		/// When this is null, RequestSession leaves the session's size and placement unset, and
		/// Reposition can only force top placement.
		/// </summary>
		private Rect? m_prototypeBounds;

		private NavigatingCancelEventHandler m_navigatingEventHandler;

		private FunctionHelpClosedHandler m_functionHelpClosedHandler;

		public FunctionHelpProvider(NavigatingCancelEventHandler navigatingEventHandler, FunctionHelpClosedHandler functionHelpClosedHandler)
		{
			m_navigatingEventHandler = navigatingEventHandler;
			m_functionHelpClosedHandler = functionHelpClosedHandler;
		}

		protected override System.Collections.Generic.IEnumerable<Type> ContextTypes
		{
			get
			{
				// Only TextRange contexts are accepted, which matches what GetContext returns and
				// what RequestSession casts to.
				return new Type[1] { typeof(TextRange) };
			}
		}

		public string Content
		{
			get
			{
				return m_content;
			}
			set
			{
				m_content = value;
			}
		}

		public bool IsHtmlHelp
		{
			get
			{
				return m_isHtmlHelp;
			}
			set
			{
				m_isHtmlHelp = value;
			}
		}

		public string FontName
		{
			set
			{
				m_fontName = value;
			}
		}

		public int FontSize
		{
			set
			{
				m_fontSize = value;
			}
		}

		public bool IsOpen
		{
			get
			{
				if (m_activeSession != null)
				{
					return m_activeSession.IsOpen;
				}
				return false;
			}
		}

		public Rect? PrototypeBounds
		{
			set
			{
				m_prototypeBounds = value;
			}
		}

		public bool HasFocus
		{
			get
			{
				if (m_activeSession != null)
				{
					return m_activeSession.HasFocus;
				}
				return false;
			}
		}

		/// <summary>
		/// The offset is ignored; help is tied to the view's current selection range.
		/// </summary>
		public override object GetContext(IEditorView view, int offset)
		{
			return view.Selection.TextRange;
		}

		private void RemoveWidthAttributes()
		{
			Regex regex = new Regex("width=\"denominator\"");
			m_content = regex.Replace(m_content, "");
		}

		private object CreateContent()
		{
			if (m_isHtmlHelp)
			{
				WebBrowser webBrowser = new WebBrowser();
				// Rewrites m_content itself, so Content returns the stripped text afterwards.
				RemoveWidthAttributes();
				webBrowser.NavigateToString(Content);
				// Lets the host's handler observe, and cancel, navigations inside the browser.
				webBrowser.Navigating += m_navigatingEventHandler;
				return webBrowser;
			}
			// Plain-text help uses the values set through FontName and FontSize. The empty Style
			// keeps implicit TextBox styles from applying.
			return new TextBox
			{
				Style = new Style(),
				BorderThickness = new Thickness(0.0),
				IsReadOnly = true,
				Text = Content,
				FontFamily = new FontFamily(m_fontName),
				FontSize = m_fontSize,
				Background = new SolidColorBrush(TextUtilities.ToColor(16514245, false)),
				HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
				VerticalScrollBarVisibility = ScrollBarVisibility.Auto
			};
		}

		protected override bool RequestSession(IEditorView view, object context)
		{
			// The editor must be stored before UpdatePlacement runs, because UpdatePlacement does
			// nothing without it.
			m_activeEditor = view;
			m_activeSession = new FunctionHelpQuickInfoSession(m_functionHelpClosedHandler);
			m_activeSession.Context = context;
			object content = CreateContent();
			m_activeSession.Content = content;
			if (m_prototypeBounds.HasValue)
			{
				Rect value = m_prototypeBounds.Value;
				m_activeSession.Width = value.Width;
				// The session matches the prototype's width and is offset 3 units past its height,
				// the same gap that UpdatePlacement subtracts.
				m_activeSession.HeightOffset = value.Height + 3.0;
				UpdatePlacement(value.Top, value.Height);
			}
			m_activeSession.Closed += OnSessionClosed;
			m_activeSession.Open(view, (TextRange)context);
			return true;
		}

		/// <summary>
		/// Clearing these fields makes IsOpen and HasFocus report false until the next request.
		/// </summary>
		private void OnSessionClosed(object sender, CancelEventArgs e)
		{
			m_activeSession.Closed -= OnSessionClosed;
			m_activeSession = null;
			m_activeEditor = null;
		}

		public void CloseSession()
		{
			if (m_activeSession != null)
			{
				m_activeSession.ClosePrototype = false;
				m_activeSession.Close(false);
				m_activeSession = null;
				m_activeEditor = null;
			}
		}

		/// <summary>
		/// With showHelpOnTop, placement is forced to top and the height is not recalculated.
		/// Otherwise height and placement are recomputed from the stored prototype bounds, and
		/// without bounds the previous placement is kept.
		/// </summary>
		public void Reposition(bool showHelpOnTop)
		{
			if (m_activeSession != null)
			{
				if (showHelpOnTop)
				{
					m_activeSession.Placement = PlacementMode.Top;
				}
				else if (m_prototypeBounds.HasValue)
				{
					Rect value = m_prototypeBounds.Value;
					UpdatePlacement(value.Top, value.Height);
				}
				m_activeSession.Reposition();
			}
		}

		private void UpdatePlacement(double top, double height)
		{
			if (m_activeEditor != null)
			{
				double spaceBelow = m_activeEditor.VisualElement.ActualHeight - (top + height + 3.0);
				double spaceAbove = top - 3.0;
				// The space below is used unless it is at most MinHeight and also smaller than the
				// space above. Example: an editor height of 500, top 400 and height 20 give
				// spaceBelow 77 and spaceAbove 397; with MinHeight 100 the help goes above, 397
				// high.
				if (!(spaceBelow <= m_activeSession.MinHeight) || !(spaceBelow < spaceAbove))
				{
					m_activeSession.Height = spaceBelow;
					m_activeSession.Placement = PlacementMode.Bottom;
				}
				else
				{
					m_activeSession.Height = spaceAbove;
					m_activeSession.Placement = PlacementMode.Top;
				}
			}
		}
	}
}
