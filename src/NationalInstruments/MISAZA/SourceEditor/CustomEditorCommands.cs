/*
 * Exposes editor commands as static properties, each wrapping a newly created edit action in an
 * EditActionCommand named after its property. Each getter builds its command on first access and
 * stores it in the matching static field. Later reads return that same instance, so handlers
 * attached to a command stay attached.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor.Implementation;

using App.Editor;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public static class CustomEditorCommands
    {
        /// <summary>
        /// Each field stays null until its property is first read, and nothing here resets it
        /// afterwards.
        /// </summary>
        private static EditActionCommand s_InvalidateVisualsAndWaitForRender;
        private static EditActionCommand s_ConvertLeadingSpacesToTabsWholeDocument;
        private static EditActionCommand s_ConvertTabsToSpacesWholeDocument;
        private static EditActionCommand s_MISAZAOpenLineAbove;
        private static EditActionCommand s_MISAZAOpenLineBelow;

        /// <summary>
        /// Wraps RefreshEditorAction. The command name comes from nameof, so renaming the property
        /// also renames the command.
        /// </summary>
        public static EditActionCommand InvalidateVisualsAndWaitForRender
        {
            get
            {
                if (s_InvalidateVisualsAndWaitForRender == null)
                    s_InvalidateVisualsAndWaitForRender = new EditActionCommand(nameof(InvalidateVisualsAndWaitForRender), new RefreshEditorAction());
                return s_InvalidateVisualsAndWaitForRender;
            }
        }

        /// <summary>
        /// Gets a command that converts the leading spaces to tabs in the whole document.
        /// </summary>
        public static EditActionCommand ConvertLeadingSpacesToTabsWholeDocument
        {
            get
            {
                // A null field means the command has not been built yet. The first read creates it
                // once, and every later read takes the cached instance.
                if (s_ConvertLeadingSpacesToTabsWholeDocument == null)
                    s_ConvertLeadingSpacesToTabsWholeDocument =
                        new EditActionCommand(nameof(ConvertLeadingSpacesToTabsWholeDocument), new ConvertLeadingSpacesToTabsWholeDocumentAction());
                return s_ConvertLeadingSpacesToTabsWholeDocument;
            }
        }

        /// <summary>
        /// Gets a command that converts the tabs to spaces in the whole document.
        /// </summary>
        public static EditActionCommand ConvertTabsToSpacesWholeDocument
        {
            get
            {
                if (s_ConvertTabsToSpacesWholeDocument == null)
                    s_ConvertTabsToSpacesWholeDocument =
                        new EditActionCommand(nameof(ConvertTabsToSpacesWholeDocument), new ConvertTabsToSpacesWholeDocumentAction());
                return s_ConvertTabsToSpacesWholeDocument;
            }
        }
        
        /// <summary>
        /// Wraps MISAZAOpenLineAboveAction under the name MISAZAOpenLineAbove, created lazily like
        /// the other commands.
        /// </summary>
        public static EditActionCommand MISAZAOpenLineAbove
        {
            get
            {
                if (s_MISAZAOpenLineAbove == null)
                    s_MISAZAOpenLineAbove = new EditActionCommand(nameof(MISAZAOpenLineAbove), new MISAZAOpenLineAboveAction());
                return s_MISAZAOpenLineAbove;
            }
        }

        /// <summary>
        /// Same lazy pattern as MISAZAOpenLineAbove, but wrapping MISAZAOpenLineBelowAction under
        /// the name MISAZAOpenLineBelow.
        /// </summary>
        public static EditActionCommand MISAZAOpenLineBelow
        {
            get
            {
                if (s_MISAZAOpenLineBelow == null)
                    s_MISAZAOpenLineBelow = new EditActionCommand(nameof(MISAZAOpenLineBelow), new MISAZAOpenLineBelowAction());
                return s_MISAZAOpenLineBelow;
            }
        }
    }
}
