// Stand-in for the editor framework, written from the project's calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Primitives
{
    /// <summary>The line number margin of a view.</summary>
    public class EditorLineNumberMargin : FrameworkElement { }

    /// <summary>The indicator (glyph) margin of a view.</summary>
    public class EditorIndicatorMargin : FrameworkElement { }

    /// <summary>The outlining margin of a view.</summary>
    public class EditorOutliningMargin : FrameworkElement { }

    /// <summary>Pop-up content of a quick-info session; shows the session's Content property.</summary>
    public class IntelliPromptQuickInfo : ContentControl
    {
        public IntelliPromptQuickInfo(IQuickInfoSession session)
        {
            Session = session;
            if (session != null) SetBinding(ContentProperty, new Binding("Content") { Source = session });
        }

        internal IQuickInfoSession Session { get; }
    }
}
