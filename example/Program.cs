/*
 * Starts a WPF application whose single window hosts one source editor view showing a short C
 * program. The pop-up texts are registered before the editor is created. The editor is destroyed
 * after the window's message loop ends.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using NationalInstruments.MISAZA.SourceEditor;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// WPF needs its UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var application = new Application();
            var window = new Window { Title = "Source editor example", Width = 800, Height = 600 };

            // the texts the editor shows in its pop-ups, in the order MessagesManager lists their names
            Manager.Instance.InitializeMessages(new List<string>
            {
                "Loop variable", "Command", "Graph", "None", "Unknown",
                "Functions", "Macros", "Variables", "Types", "Other"
            });

            Editor editor = Manager.Instance.CreateEditor();
            editor.SetLanguage("CSyntaxLanguage");
            editor.SetText("#include <stdio.h>\n\nint main(void)\n{\n\tprintf(\"Hello\\n\");\n\treturn 0;\n}\n");
            window.Content = editor.CreateView(new HostEventHandlers(window));

            // Run blocks until the window closes, so DestroyEditor runs only after the view is
            // gone.
            application.Run(window);
            Manager.Instance.DestroyEditor(editor);
        }
    }
}
