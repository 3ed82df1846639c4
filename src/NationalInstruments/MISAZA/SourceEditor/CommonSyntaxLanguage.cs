/*
 * Base language for the source editor that registers the shared taggers, line commenter,
 * word-break finder, parser, outliner, mouse sink and completion host. Indenting follows the
 * AutoIndenting preference: when it is off, a ZeroIndentProvider replaces the language's default
 * indenter, both at construction and whenever the preference changes. Changes arrive through the
 * singleton Manager's Preferences event, which the constructor subscribes to; Dispose must be
 * called to unsubscribe, or the event keeps the language referenced and keeps calling it.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    using ActiproSoftware.Text;
    using ActiproSoftware.Text.Implementation;
    using ActiproSoftware.Text.Lexing;
    using ActiproSoftware.Text.Parsing;
    using ActiproSoftware.Text.Tagging;
    using ActiproSoftware.Text.Tagging.Implementation;
    using ActiproSoftware.Text.Utility;
    using ActiproSoftware.Windows.Controls.SyntaxEditor;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;
    using ActiproSoftware.Windows.Themes;
    using App.Editor;
    using System;
    using System.Windows;

    public class CommonSyntaxLanguage : SyntaxLanguage, IDisposable
    {
        public CommonSyntaxLanguage(string language) : base(language)
        {
            RegisterServices();
            this.RegisterLineCommenter(new LanguageCommenter());
            this.RegisterWordBreakFinder(new DollarWordBreakFinder());

            this.RegisterService<CollapsedRegionQuickInfoProvider>(new CollapsedRegionQuickInfoProvider());
            this.RegisterService<IParser>(new SourceParser());
            this.RegisterService<IOutliner>(new CodeOutliner());
            this.RegisterService<LineSelectMouseSink>(new LineSelectMouseSink());
            if (!Manager.Instance.Preferences.GetEditorPreference<bool>(Preferences.AutoIndentingKey))
            {
                // By default, the C language has an auto-indent service.  This overrides the behavior when
                //  the user has selected a setting that does not resulting in auto-indenting
                this.RegisterIndentProvider(new ZeroIndentProvider());
            }

            // The handler is virtual, so derived languages receive the same events through their
            // overrides.
            Manager.Instance.Preferences.preferencesValueChangedEvent += this.HandlePreferencesValueChanged;
        }

        public void Dispose()
        {
            Manager.Instance.Preferences.preferencesValueChangedEvent -= this.HandlePreferencesValueChanged;
        }

        /// <summary>
        /// Registers each document tagger provider under its own closed generic type, so each
        /// tagger kind is looked up separately; ExecutionLineIndicator is provided per text view
        /// instead.
        /// </summary>
        private void RegisterServices()
        {
            this.RegisterService<CodeDocumentTaggerProvider<BookmarkIndicatorTagger>>(new CodeDocumentTaggerProvider<BookmarkIndicatorTagger>(typeof(BookmarkIndicatorTagger)));
            this.RegisterService<CodeDocumentTaggerProvider<DimmedTextTagger>>(new CodeDocumentTaggerProvider<DimmedTextTagger>(typeof(DimmedTextTagger)));
            this.RegisterService<CodeDocumentTaggerProvider<ClassificationTagger>>(new CodeDocumentTaggerProvider<ClassificationTagger>(typeof(ClassificationTagger)));
            this.RegisterService<CodeDocumentTaggerProvider<HighlightTagger>>(new CodeDocumentTaggerProvider<HighlightTagger>(typeof(HighlightTagger)));
            this.RegisterService<CodeDocumentTaggerProvider<ErrorIndicatorTagger>>(new CodeDocumentTaggerProvider<ErrorIndicatorTagger>(typeof(ErrorIndicatorTagger)));
            this.RegisterService<CodeDocumentTaggerProvider<WarningIndicatorTagger>>(new CodeDocumentTaggerProvider<WarningIndicatorTagger>(typeof(WarningIndicatorTagger)));
            this.RegisterService<CodeDocumentTaggerProvider<ExecutionStateTagger>>(new CodeDocumentTaggerProvider<ExecutionStateTagger>(typeof(ExecutionStateTagger)));
            this.RegisterService<CodeDocumentTaggerProvider<SquiggleTagger>>(new CodeDocumentTaggerProvider<SquiggleTagger>(typeof(SquiggleTagger)));
            this.RegisterService<CodeDocumentTaggerProvider<BreakpointIndicatorTagger>>(new CodeDocumentTaggerProvider<BreakpointIndicatorTagger>(typeof(BreakpointIndicatorTagger)));
            this.RegisterService<CodeDocumentTaggerProvider<PreferenceTokenTagger>>(new CodeDocumentTaggerProvider<PreferenceTokenTagger>(typeof(PreferenceTokenTagger)));
            this.RegisterService<TextViewTaggerProvider<ExecutionLineIndicator>>(new TextViewTaggerProvider<ExecutionLineIndicator>(typeof(ExecutionLineIndicator)));
            this.RegisterService(new CompletionSessionHost());
        }

        /// <summary>
        /// Only AutoIndenting is handled here; overrides pass their unhandled names down to this
        /// method.
        /// </summary>
        protected virtual void HandlePreferencesValueChanged(string name, object newValue)
        {
            if (name == Preferences.AutoIndentingKey)
            {
                bool newAutoIndentValue = (bool)newValue;
                if (newAutoIndentValue)
                {
                    // Unregistering restores the language's default indent behavior rather than
                    // installing a different provider.
                    this.UnregisterIndentProvider();
                }
                else
                {
                    this.RegisterIndentProvider(new ZeroIndentProvider());
                }
            }
        }
    }
}
