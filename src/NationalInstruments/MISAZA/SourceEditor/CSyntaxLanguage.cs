/*
 * Builds the C language for the syntax editor: the lexer and its states are loaded from a
 * serialized language definition held as an embedded resource, then each state's and group's token
 * key is mapped to a numeric CTokensIds value, and the quick info, structure-matching and snippet
 * services are registered. Three editor preferences are read once and sent through the
 * HandlePreferencesValueChanged override, which also receives later change events, so startup and
 * runtime updates take one path. Two of those preferences rewrite named pattern groups in the
 * lexer, each edit inside a change batch and followed by a redraw of visible editors using this
 * language.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    using ActiproSoftware.Text;
    using ActiproSoftware.Text.Analysis;
    using ActiproSoftware.Text.Implementation;
    using ActiproSoftware.Text.Lexing;
    using ActiproSoftware.Text.Lexing.Implementation;
    using ActiproSoftware.Text.Tagging.Implementation;
    using ActiproSoftware.Text.Utility;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
    using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
    using ActiproSoftware.Windows.Extensions;
    using App.Editor;
    using System;
    using System.IO;
    using System.Linq;

    public class CSyntaxLanguage : CommonSyntaxLanguage
    {
        /// <summary>
        /// Whether the extra comment delimiter patterns are currently in the lexer; it starts
        /// false, so an initial false preference adds nothing.
        /// </summary>
        bool useExtraCommentDelims = false;
        /// <summary>
        /// Delimiters from the ExtraCommentDelimiters preference, split on spaces; both adding and
        /// removing patterns use the current contents.
        /// </summary>
        string[] extraCommentDelimiters;
        /// <summary>
        /// Last keyword string applied to the DisabledKeywords group, used to skip identical
        /// updates; it starts null, so the first call always applies, even with an empty string.
        /// </summary>
        string newKeywordString;
        /// <summary>
        /// Kept so the snippets-on-tab preference can change the same provider instance that is
        /// registered as a service.
        /// </summary>
        CodeSnippetSessionProvider codeSnippetSessionProvider;

        public CSyntaxLanguage() : base("C")
        {
            // Must run first: the token-id mapping and the pattern-group edits below look up the
            // lexer and named states that this definition creates.
            LoadLanguageDefinition();
            InitializeKeywordAndTypeTokenIdsToMatchEnums();
            RegisterIndicatorQuickInfoProviderService();
            RegisterStructureMatcherService();
            RegisterCodeSnippetSessionProvider();
            RegisterQuickInfoSessionFilter();

            // apply the current values; later changes arrive through HandlePreferencesValueChanged
            foreach (string key in new[] { Preferences.ExtraCommentDelimitersKey, Preferences.ShowAllCommentDelimitersKey, Preferences.ShowFunctionAndVariableSnippetsOnTabKey })
                HandlePreferencesValueChanged(key, Manager.Instance.Preferences.GetEditorPreference<object>(key));
        }

        private void LoadLanguageDefinition()
        {
            SyntaxLanguageDefinitionSerializer serializer = new SyntaxLanguageDefinitionSerializer();
            using (Stream langDefStream = new MemoryStream(LocalizedResources.GetBlobA()))
            {
                // Populates this language from the stream; the stream is disposed once
                // initialization returns.
                serializer.InitializeFromStream(this, langDefStream);
            }
        }

        private void RegisterIndicatorQuickInfoProviderService()
        {
            RegisterService<IndicatorQuickInfoProvider>(new IndicatorQuickInfoProvider());
        }

        private void RegisterStructureMatcherService()
        {
            this.RegisterStructureMatcher(new StructureMatcher());
            // Delimiter highlighting is provided per text view, separately from the document-level
            // taggers registered in the base class.
            this.RegisterService<TextViewTaggerProvider<DelimiterHighlightTagger>>(new TextViewTaggerProvider<DelimiterHighlightTagger>(typeof(DelimiterHighlightTagger)));
        }

        private void RegisterCodeSnippetSessionProvider()
        {
            ICodeSnippetFolder rootFolder = CodeSnippetSessionProvider.LoadCodeSnippetFolderFromResources(false);
            this.codeSnippetSessionProvider = new CodeSnippetSessionProvider();
            this.codeSnippetSessionProvider.RootFolder = rootFolder;
            // The one provider is registered twice, under its own type and as CodeSnippetProvider,
            // so lookups by either type find the same instance.
            this.RegisterService(this.codeSnippetSessionProvider);
            this.RegisterService<CodeSnippetProvider>(this.codeSnippetSessionProvider);
        }

        private void HandleShowFunctionAndVariableSnippetsOnTab(bool showSnippetsOnTab) => this.codeSnippetSessionProvider.ShowSnippetsOnTab = showSnippetsOnTab;

        private void RegisterQuickInfoSessionFilter()
        {
            this.RegisterService(new QuickInfoSessionFilter());
        }

        private void ShowExtraCommentDelims(bool newShowExtraCommentDelimsValue)
        {
            // Acts only on a change of value, so a repeated true never adds the delimiter patterns
            // a second time.
            if (newShowExtraCommentDelimsValue != useExtraCommentDelims)
            {
                AddOrRemoveExtraLexicalPatternsForCommentLexicalState(newShowExtraCommentDelimsValue);
                useExtraCommentDelims = newShowExtraCommentDelimsValue;
            }
        }

        private void HandleDisabledKeywordsInfoAvaliable(string newKeywords)
        {
            // Skips identical strings so the lexer is not rebuilt and the views are not redrawn
            // for no change.
            if (newKeywords != newKeywordString)
            {
                ModifyKeywordLexicalPatternGroup(newKeywords);
                newKeywordString = newKeywords;
            }
        }

        private void AddOrRemoveExtraLexicalPatternsForCommentLexicalState(bool addPatterns)
        {
            // Both the state and the group are looked up by the name "ExtraCommentDelimiters",
            // which must exist in the loaded language definition.
            DynamicLexicalState dynamicLexicalState = (this.GetService<ILexer>() as DynamicLexer).LexicalStates["ExtraCommentDelimiters"];
            DynamicLexicalPatternGroup dynamicLexicalPatternGroup = dynamicLexicalState.LexicalPatternGroups["ExtraCommentDelimiters"];

            // The batch groups the pattern edits into one lexer change that takes effect when it
            // is disposed.
            using (IDisposable lexerChangeBatch = (this.GetService<ILexer>() as MergableLexerBase).CreateChangeBatch())
            {
                if (addPatterns)
                {
                    // Adds one literal pattern per delimiter; extraCommentDelimiters must already
                    // be set, which the constructor's key order ensures.
                    Array.ForEach(extraCommentDelimiters,
                        new Action<string>(value => dynamicLexicalPatternGroup.Patterns.Add(new DynamicLexicalPattern(value))));
                }
                else
                {
                    // Removes every pattern whose text exactly equals one of the current
                    // delimiters.
                    dynamicLexicalPatternGroup.Patterns.RemoveAll(AreExtraCommentDelims);
                }
            }

            // Redraws visible editors whose document uses this language, so text is lexed again
            // with the new patterns.
            Manager.Instance.InvalidateEditorViews(this);
        }

        private void ModifyKeywordLexicalPatternGroup(string keywords)
        {
            DynamicLexicalState dynamicLexicalState = (this.GetService<ILexer>() as DynamicLexer).LexicalStates["DisabledKeywords"];
            DynamicLexicalPatternGroup dynamicLexicalPatternGroup = dynamicLexicalState.LexicalPatternGroups["DisabledKeywords"];

            using (IDisposable lexerChangeBatch = (this.GetService<ILexer>() as MergableLexerBase).CreateChangeBatch())
            {
                // The group is rebuilt from scratch; for example "foo bar" leaves exactly two
                // patterns, "foo" and "bar", and an empty string leaves none.
                dynamicLexicalPatternGroup.Patterns.Clear();
                if (keywords != string.Empty)
                    Array.ForEach(keywords.Split(' '),
                        new Action<string>(value => dynamicLexicalPatternGroup.Patterns.Add(new DynamicLexicalPattern(value))));
            }

            Manager.Instance.InvalidateEditorViews(this);
        }

        /// <summary>
        /// Gives each lexical state, scope start and end group, and pattern group the numeric id of
        /// the CTokensIds member named by its token key; a key that does not parse as a CTokensIds
        /// value keeps the id it already had.
        /// </summary>
        private void InitializeKeywordAndTypeTokenIdsToMatchEnums()
        {
            CTokensIds tokenId;
            var lexer = (this.GetService<ILexer>() as DynamicLexer);
            foreach (var lexicalState in lexer.LexicalStates)
            {
                if (Enum.TryParse<CTokensIds>(lexicalState.DefaultTokenKey, out tokenId))
                    lexicalState.DefaultTokenId = (int)tokenId;
                foreach (var lexicalScope in lexicalState.LexicalScopes)
                {
                    if (Enum.TryParse<CTokensIds>(lexicalScope.StartLexicalPatternGroup.TokenKey, out tokenId))
                        lexicalScope.StartLexicalPatternGroup.TokenId = (int)tokenId;
                    if (Enum.TryParse<CTokensIds>(lexicalScope.EndLexicalPatternGroup.TokenKey, out tokenId))
                        lexicalScope.EndLexicalPatternGroup.TokenId = (int)tokenId;
                }

                foreach (var patternGroup in lexicalState.LexicalPatternGroups)
                {
                    if (Enum.TryParse<CTokensIds>(patternGroup.TokenKey, out tokenId))
                        patternGroup.TokenId = (int)tokenId;
                }
            }
        }

        /// <summary>
        /// Handles this language's three keys and passes any other name to the base class; the
        /// values are cast directly, so each key must carry a bool or a string as used below.
        /// </summary>
        protected override void HandlePreferencesValueChanged(string name, object newValue)
        {
            if (name == Preferences.ShowAllCommentDelimitersKey)
            {
                ShowExtraCommentDelims((bool)newValue);
            }
            else if (name == Preferences.ExtraCommentDelimitersKey)
            {
                // The constructor applies this key before ShowAllCommentDelimitersKey, so the
                // array is filled before patterns can be added; "!! @@" gives two entries, and
                // runs of spaces give no empty entries.
                extraCommentDelimiters = ((string)newValue).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // The same space-separated string also replaces the DisabledKeywords pattern
                // group.
                HandleDisabledKeywordsInfoAvaliable((string)newValue);
            }
            else if (name == Preferences.ShowFunctionAndVariableSnippetsOnTabKey)
            {
                HandleShowFunctionAndVariableSnippetsOnTab((bool)newValue);
            }
            else
            {
                base.HandlePreferencesValueChanged(name, newValue);
            }
        }

        /// <summary>
        /// Match is by exact pattern text against the current delimiter array.
        /// </summary>
        private bool AreExtraCommentDelims(DynamicLexicalPattern pattern) => extraCommentDelimiters.Contains(pattern.Pattern);
    }
}
