using System.ComponentModel;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace NationalInstruments.MISAZA.SourceEditor
{
	public delegate void DataTooltipSendValueHandler(string expression, string newValue);

	public delegate void DataTooltipClosedHandler();

	/// <summary>
	/// Shows the debugger's data tooltip (an expression and its value) and sends an edited value back to the host.
	/// </summary>
	public class DataTooltipProvider : QuickInfoProviderBase
	{
		private DataTooltipQuickInfoSession m_activeSession;

		private DataTooltipSendValueHandler m_sendValueHandler;

		private DataTooltipClosedHandler m_closedHandler;

		public DataTooltipProvider(DataTooltipSendValueHandler sendValueHandler, DataTooltipClosedHandler closedHandler)
		{
			m_sendValueHandler = sendValueHandler;
			m_closedHandler = closedHandler;
		}

		public string Expression { get; set; }

		public string ExpressionValue { get; set; }

		public bool Editable { get; set; }

		/// <summary>
		/// The value is a string's text: it is shown between quotes.
		/// </summary>
		public bool IsString { get; set; }

		/// <summary>
		/// The user asked for the tooltip (rather than hovering): its value gets the keyboard focus.
		/// </summary>
		public bool ManualInvoke { get; set; }

		/// <summary>
		/// Whether the user is editing the value.
		/// </summary>
		public bool EditModeOn => m_activeSession != null && m_activeSession.EditModeOn;

		protected override bool RequestSession(IEditorView view, object context)
		{
			CloseSession();
			m_activeSession = new DataTooltipQuickInfoSession(this);
			m_activeSession.Context = context;
			m_activeSession.Closed += OnSessionClosed;
			m_activeSession.Open(view, (TextRange)context);
			return true;
		}

		private void OnSessionClosed(object sender, CancelEventArgs e)
		{
			m_activeSession.Closed -= OnSessionClosed;
			m_activeSession = null;
			m_closedHandler();
		}

		public void CloseSession()
		{
			if (m_activeSession != null)
			{
				m_activeSession.Close(true);
			}
		}

		internal void SendValue(string value) => m_sendValueHandler(Expression, value);
	}
}
