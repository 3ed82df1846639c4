/*
 * Supplies a parameter-info session that shows the single signature from PrototypeData, and owns a
 * FunctionHelpProvider for a separate help popup. When the prototype session closes, the help
 * closes with it, and the help is placed using the prototype's Bounds. ShowFunctionHelp and
 * UpdateSessionPosition dereference session, so they need RequestSession to have run first.
 */
using System.ComponentModel;
using System.Windows.Navigation;

using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace NationalInstruments.MISAZA.SourceEditor
{
	public class FunctionPrototypeProvider : ParameterInfoProviderBase
	{
		private FunctionPrototypeSession session;
		private FunctionHelpProvider helpProvider;
		private RequestNavigateEventHandler paramAssistEventHandler;
		private FunctionPrototypeData prototypeData;

		void OnSessionClosed(object sender, CancelEventArgs args)
		{
			helpProvider.CloseSession();
		}

		public FunctionPrototypeProvider(RequestNavigateEventHandler paramAssistEventHandler, System.Windows.Navigation.NavigatingCancelEventHandler functionHelpEventHandler, FunctionHelpClosedHandler functionHelpCloseHandler)
		{
			PrototypeData = new FunctionPrototypeData();
			helpProvider = new FunctionHelpProvider(functionHelpEventHandler, functionHelpCloseHandler);
			this.paramAssistEventHandler = paramAssistEventHandler;
		}

		public override bool RequestSession(IEditorView view)
		{
			if (view == null)
			{
				return false;
			}
			// Each request creates a new session; the earlier reference is overwritten without
			// being closed here.
			session = new FunctionPrototypeSession(helpProvider);
			session.Items.Add(new SignatureItem(PrototypeData.GetFunctionPrototype()));
			session.RequestNavigate += paramAssistEventHandler;
			// Closing the prototype session, whether by this class or by the editor, also closes
			// the function help.
			session.Closed += new System.EventHandler<System.ComponentModel.CancelEventArgs>(OnSessionClosed);
			session.Open(view, view.Selection.TextRange);
			return true;
		}

		public void CloseSession()
		{
			if (IsOpen)
			{
				// Closed is detached only after Close returns, so OnSessionClosed still runs and
				// takes the help down with the prototype.
				session.RequestNavigate -= paramAssistEventHandler;
				session.Close(true);
				session.Closed -= new System.EventHandler<System.ComponentModel.CancelEventArgs>(OnSessionClosed);
				session = null;
			}
		}

		public void UpdateSessionPosition(bool showHelpOnTop)
		{
			session.Reposition();
			// The prototype is repositioned first, so the help is placed against its updated
			// bounds.
			helpProvider.PrototypeBounds = session.Bounds;
			helpProvider.Reposition(showHelpOnTop);
		}

		public void ShowFunctionHelp(string content, bool isHtmlHelp, string fontName, int fontSize)
		{
			helpProvider.Content = content;
			helpProvider.IsHtmlHelp = isHtmlHelp;
			helpProvider.FontName = fontName;
			helpProvider.FontSize = fontSize;
			helpProvider.PrototypeBounds = session.Bounds;
			helpProvider.RequestSession(session.View, session.View.Selection.TextRange, true);
		}

		public void CloseFunctionHelp()
		{
			helpProvider.CloseSession();
		}

		public bool IsOpen
		{
			get
			{
				return session != null && session.IsOpen;
			}
		}

		public bool IsFunctionHelpOpen
		{
			get
			{
				return helpProvider.IsOpen;
			}
		}

		public bool CloseOnLostFocus
		{
			set
			{
				// Has no effect when no session exists.
				if (session != null)
				{
					session.HideAllowed = value;
				}
			}
		}

		public FunctionPrototypeData PrototypeData
		{
			get
			{
				return prototypeData;
			}
			private set
			{
				prototypeData = value;
			}
		}
	}
}
