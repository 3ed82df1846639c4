/*
 * Shows the data tooltip that DataTooltipProvider.RequestSession opens over the expression's text
 * range, and sends an edited value back through that provider. OnOpened builds the content from
 * the provider's properties and opens its own Popup. Key presses in the value box then decide how
 * the session ends. OnClosed gives focus back to the editor and hides the popup. The provider
 * listens on Closed to drop its session and tell the host.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives;

namespace NationalInstruments.MISAZA.SourceEditor
{
	/// <summary>
	/// The data tooltip's pop-up: "expression = value" below the expression; when editable, Enter sends the value
	/// in the box to the debugger. Escape closes it.
	/// </summary>
	public class DataTooltipQuickInfoSession : IntelliPromptSessionBase, IQuickInfoSession
	{
		private DataTooltipProvider m_provider;

		/// <summary>
		/// Created in OnOpened. EditModeOn and OnClosed both read it, so they rely on the session
		/// having been opened.
		/// </summary>
		private TextBox m_valueBox;

		private Popup m_popup;

		public DataTooltipQuickInfoSession(DataTooltipProvider provider)
		{
			m_provider = provider;
		}

		public object Content { get; set; }

		public object Context { get; set; }

		/// <summary>
		/// A hovered tooltip is not in edit mode until the user clicks into an editable value.
		/// </summary>
		public bool EditModeOn => !m_valueBox.IsReadOnly && m_valueBox.IsKeyboardFocusWithin;

		public override IIntelliPromptSessionType SessionType => IntelliPromptSessionTypes.QuickInfo;

		/// <summary>
		/// The placement arguments are not used here. The placement set in OnOpened applies
		/// instead.
		/// </summary>
		public void Open(IEditorView view, PlacementMode placement, UIElement placementTarget, Rect placementRectangle)
		{
			Open(view, TextRange.Deleted);
		}

		protected override void OnOpened(EventArgs e)
		{
			m_valueBox = new TextBox { Text = m_provider.ExpressionValue, IsReadOnly = !m_provider.Editable, BorderThickness = new Thickness(0.0), Background = Brushes.Transparent };
			m_valueBox.PreviewKeyDown += OnValueBoxPreviewKeyDown;
			if (m_provider.ManualInvoke)
			{
				// Focusing waits for Loaded because the box cannot take focus before it is in the
				// visual tree.
				m_valueBox.Loaded += delegate { m_valueBox.Focus(); };
			}
			StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, Background = SystemColors.InfoBrush };
			// When IsString is set, expression s with value Hello reads s = "Hello".
			panel.Children.Add(new TextBlock { Text = m_provider.Expression + " = " + (m_provider.IsString ? "\"" : string.Empty), VerticalAlignment = VerticalAlignment.Center });
			panel.Children.Add(m_valueBox);
			panel.Children.Add(new TextBlock { Text = m_provider.IsString ? "\"" : string.Empty, VerticalAlignment = VerticalAlignment.Center });
			Content = panel;
			// The popup sits below the first character of the range, whose bounds are mapped from
			// text-area to view coordinates. StaysOpen keeps outside clicks from closing it, so
			// only Close hides it.
			m_popup = new Popup
			{
				Child = new IntelliPromptQuickInfo(this),
				PlacementTarget = View.VisualElement,
				Placement = PlacementMode.Bottom,
				PlacementRectangle = View.TransformFromTextArea(View.GetCharacterBounds(SnapshotRange.StartOffset).Rect),
				StaysOpen = true,
				IsOpen = true
			};
			base.OnOpened(e);
		}

		private void OnValueBoxPreviewKeyDown(object sender, KeyEventArgs args)
		{
			// Enter does nothing in a read-only box, while Escape closes the tooltip in either
			// mode.
			if (args.Key == Key.Return && !m_valueBox.IsReadOnly)
			{
				m_provider.SendValue(m_valueBox.Text);
				Close(false);
				// Marking the key handled stops it from routing any further once the session is
				// closing.
				args.Handled = true;
			}
			else if (args.Key == Key.Escape)
			{
				Close(true);
				args.Handled = true;
			}
		}

		protected override void OnClosed(CancelEventArgs e)
		{
			// give the keys back to the editor if they were going to the value
			if (m_valueBox.IsKeyboardFocusWithin)
			{
				View.SyntaxEditor.Focus();
			}
			m_popup.IsOpen = false;
			base.OnClosed(e);
		}
	}
}
