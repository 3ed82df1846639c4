// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation
{
    /// <summary>Base of the IntelliPrompt sessions: keeps the view and range while open; shows no UI itself.</summary>
    public abstract class IntelliPromptSessionBase
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        protected IntelliPromptSessionBase()
        {
        }

        public event EventHandler<CancelEventArgs> Closed;

        public bool IsOpen { get; private set; }
        public IEditorView View { get; private set; }
        public TextSnapshotRange SnapshotRange { get; private set; }

        public virtual Rect? Bounds => null;
        public virtual bool ClosesOnLostFocus => true;
        public abstract IIntelliPromptSessionType SessionType { get; }

        public void Open(IEditorView view, TextRange range)
        {
            if (view == null)
                return;
            bool reopen = IsOpen;
            View = view;
            ITextSnapshot snapshot = view.CurrentSnapshot;
            if (range.Equals(TextRange.Deleted) && view.Selection != null)
                range = view.Selection.TextRange;
            if (snapshot != null)
            {
                int start = Math.Max(0, Math.Min(range.StartOffset, snapshot.Length));
                int end = Math.Max(start, Math.Min(range.EndOffset, snapshot.Length));
                SnapshotRange = new TextSnapshotRange(snapshot, start, end);
            }
            IsOpen = true;
            IntelliPromptSessionCollection sessions = view.SyntaxEditor?.IntelliPrompt?.Sessions;
            if (sessions != null && SessionType != null)
                sessions.Set(SessionType, this);
            if (reopen)
                Reposition();
            else
                OnOpened(EventArgs.Empty);
        }

        public void Close(bool cancelled)
        {
            if (!IsOpen)
                return;
            IsOpen = false;
            View?.SyntaxEditor?.IntelliPrompt?.Sessions.Remove(this);
            OnClosed(new CancelEventArgs(cancelled));
        }

        /// <summary>
        /// Empty in this stub because it shows no popup to move; a session of the real framework
        /// moves its popup here to follow the range.
        /// </summary>
        public virtual void Reposition()
        {
        }

        protected virtual void OnOpened(EventArgs e)
        {
        }

        protected virtual void OnClosed(CancelEventArgs e) => Closed?.Invoke(this, e);

        protected void RegisterService<T>(T service) where T : class
        {
            if (service != null)
                services[typeof(T)] = service;
        }

        internal T GetService<T>() where T : class => services.TryGetValue(typeof(T), out object s) ? s as T : null;

        /// <summary>The bounds of the popup's child relative to the view's visual element, or Rect.Empty when unknown.</summary>
        protected Rect GetPopupBounds(Popup popup)
        {
            UIElement child = popup?.Child;
            FrameworkElement target = View?.VisualElement;
            if (child == null || target == null || PresentationSource.FromVisual(child) == null || PresentationSource.FromVisual(target) == null)
                return Rect.Empty;
            Point origin = target.PointFromScreen(child.PointToScreen(new Point(0, 0)));
            return new Rect(origin, child.RenderSize);
        }
    }
}
