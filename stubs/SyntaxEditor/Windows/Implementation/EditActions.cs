// Stand-in for the editor framework, written from the project's calls.
using System.Windows.Input;
using ActiproSoftware.Text.Implementation;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation
{
    /// <summary>An action performed on an editor view, e.g. in response to a command.</summary>
    public abstract class EditActionBase
    {
        protected EditActionBase() { }

        public abstract void Execute(IEditorView view);

        public virtual bool CanExecute(IEditorView view) => true;

        /// <summary>Binds a command to this action on the <see cref="SyntaxEditor"/> that raises it (its active view).</summary>
        public CommandBinding CreateCommandBinding(ICommand command) =>
            new CommandBinding(command, OnExecuted, OnCanExecute);

        private void OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IEditorView view = (sender as SyntaxEditor)?.ActiveView;
            if (view == null) return;
            Execute(view);
            e.Handled = true;
        }

        private void OnCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            IEditorView view = (sender as SyntaxEditor)?.ActiveView;
            e.CanExecute = view != null && CanExecute(view);
            e.Handled = true;
        }
    }

    /// <summary>A routed command that carries the edit action it stands for.</summary>
    public class EditActionCommand : RoutedUICommand
    {
        public EditActionCommand(string name, EditActionBase action)
            : base(name, string.IsNullOrEmpty(name) ? nameof(EditActionCommand) : name, typeof(EditActionCommand))
        {
            Action = action;
        }

        public EditActionBase Action { get; }
    }

    /// <summary>Text change options for changes made through a view.</summary>
    public class EditorViewTextChangeOptions : TextChangeOptions
    {
        public EditorViewTextChangeOptions(IEditorView view) { View = view; }

        internal IEditorView View { get; }
        public bool CheckReadOnly { get; set; }
        public bool VirtualCharacterFill { get; set; }
    }
}
