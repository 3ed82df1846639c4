/*
 * Keeps the source editor's settings in memory: two string-keyed dictionaries hold the editor and
 * printing preferences, and a highlighting style registry maps classification types to colors,
 * borders and fonts. The constructor fills in the defaults in a fixed chain: editor values first,
 * then printing values, then the style registry, which is itself stored as an editor preference
 * under Resources.Editor. Callers read values through typed getters, whose type argument must
 * match the exact boxed type of the stored default. Editor values change through
 * SetEditorPreference, which raises preferencesValueChangedEvent only when the value actually
 * differs. The style setters register an entry the first time a type name is used and update that
 * entry afterwards, and changing the background of the Resources.Editor type can switch the
 * application theme between a light one and a dark one.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting.Implementation;
using ActiproSoftware.Windows.Themes;
using App.Editor;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Each instance owns its own dictionaries and registry, so two instances never share defaults
    /// or later changes.
    /// </summary>
    public class Preferences
    {
        /// <summary>
        /// Keys that alias an EditorPreferences, Resources or Constants value address the same
        /// dictionary entry as that constant, so AutoIndentingKey and
        /// EditorPreferences.EnableSmartIndent read and write one value. Each plain string key in
        /// this block gets its default in SetDefaultEditorPreferences.
        /// </summary>
        public const string AutoIndentingKey = EditorPreferences.EnableSmartIndent;
        public const string ShowAllCommentDelimitersKey = "ShowAllCommentDelimiters";
        public const string ExtraCommentDelimitersKey = "ExtraCommentDelimiters";
        public const string ShowFunctionAndVariableSnippetsOnTabKey = "ShowFunctionAndVariableSnippetsOnTab";
        public const string PreferenceShowIndicatorMarks = "ShowIndicatorMarks";
        public const string IndentationGuideVisiblePropKey = "IndentationGuideVisible";
        public const string LineNumberVisiblePropKey = EditorPreferences.ShowLineNumbers;
        public const string LineGlyphVisiblePropKey = "LineGlyphVisible";
        public const string OverTypeModePropKey = EditorPreferences.EnableOverstrikeMode;
        /// <summary>
        /// This equals Resources.Editor, the key under which SetDefaultClassificationStyles stores
        /// the registry, so
        /// GetEditorPreference&lt;IHighlightingStyleRegistry&gt;(HighlightingStylesRegPropKey)
        /// returns that registry. The same string is also used as a classification type name in
        /// SetHighlightingStyleBackground and SetForegroundLuminanceColor.
        /// </summary>
        public const string HighlightingStylesRegPropKey = Resources.Editor;
        /// <summary>
        /// The default is the double 1d, so this key must be read with
        /// GetEditorPreference&lt;double&gt;.
        /// </summary>
        public const string ZoomLevelPropKey = "TextView.ZoomLevel";
        public const string WhitespaceVisiblePropKey = EditorPreferences.ShowWhitespace;
        public const string OutliningMarginVisiblePropKey = "OutliningMarginVisible";
        public const string WordWrapEnabledPropKey = EditorPreferences.EnableWordWrap;
        public const string WordWrapGlyphsVisiblePropKey = "WordWrapGlyphsVisible";
        public const string CaretColorPropKey = "CaretColor";
        public const string AutomaticallyMoveCursorAfterPastePropKey = "AutomaticallyMoveCursorAfterPaste";

        // Keys of document properties that the Editor sets
        public const string ReadOnlyIgnoreProperty = Editor.ReadOnlyKey;
        public const string FilteringIgnoredCharPreference = Editor.ContentsCodepageKey;
        public const string AllowInvalidTextPreference = Editor.ContentsCodepageKey;

        /// <summary>
        /// Both dictionaries must exist before SetDefaultEditorPreferences runs, because it and the
        /// methods it chains to add entries into them.
        /// </summary>
        public Preferences()
        {
            editorPreferencesDictionary = new Dictionary<string, object>();
            printingPreferencesDictionary = new Dictionary<string, object>();
            SetDefaultEditorPreferences();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so a new default must use a
        /// key not already in this list, including keys reached through EditorPreferences or
        /// Constants aliases. The keys added here are the only ones SetEditorPreference accepts,
        /// because that method reads the old value first. The printing and style defaults are
        /// chained from the end, so the constructor needs a single call.
        /// </summary>
        private void SetDefaultEditorPreferences()
        {
            editorPreferencesDictionary.Add(EditorPreferences.DefaultBaseIndent, 5);
            editorPreferencesDictionary.Add(EditorPreferences.HighlightIdentifiers, true);
            editorPreferencesDictionary.Add(EditorPreferences.HighlightMatchingBrace, true);
            editorPreferencesDictionary.Add(EditorPreferences.EnableBraceCompletion, true);
            editorPreferencesDictionary.Add(EditorPreferences.EnableSmartIndent, true);
            editorPreferencesDictionary.Add(EditorPreferences.EnableAutomaticFormatting, false);
            editorPreferencesDictionary.Add(EditorPreferences.EnableAutomaticCommenting, false);
            editorPreferencesDictionary.Add(EditorPreferences.DefaultFormattingStyleFilename, string.Empty);
            editorPreferencesDictionary.Add(EditorPreferences.LiveSpellChecking, true);
            editorPreferencesDictionary.Add(EditorPreferences.UseFileExtensionLayout, true);
            editorPreferencesDictionary.Add(EditorPreferences.ScrollableContextView, false);
            // Stored as a double, not an int, which matters for the exact-type cast in
            // GetEditorPreference.
            editorPreferencesDictionary.Add(EditorPreferences.ContextViewMaxLines, 1d);
            editorPreferencesDictionary.Add(EditorPreferences.EnableOverstrikeMode, false);
            editorPreferencesDictionary.Add(EditorPreferences.MaintainSelectionUponInsert, true);
            editorPreferencesDictionary.Add(EditorPreferences.ShowLineNumbers, true);
            editorPreferencesDictionary.Add(EditorPreferences.EnableWordWrap, false);
            editorPreferencesDictionary.Add(EditorPreferences.ShowWhitespace, false);
            // Stored as an int, so reading it as double or long throws InvalidCastException.
            editorPreferencesDictionary.Add(EditorPreferences.TabLengthInSpaces, 4);
            editorPreferencesDictionary.Add(EditorPreferences.IndentTabsMode, false);
            editorPreferencesDictionary.Add(EditorPreferences.DefaultFormattingStyle, 0);
            editorPreferencesDictionary.Add(EditorPreferences.UseAltArrowKeysToManipulateText, true);
            editorPreferencesDictionary.Add(ShowAllCommentDelimitersKey, false);
            editorPreferencesDictionary.Add(ExtraCommentDelimitersKey, string.Empty);
            editorPreferencesDictionary.Add(ShowFunctionAndVariableSnippetsOnTabKey, false);
            editorPreferencesDictionary.Add(PreferenceShowIndicatorMarks, true);
            editorPreferencesDictionary.Add(IndentationGuideVisiblePropKey, false);
            editorPreferencesDictionary.Add(LineGlyphVisiblePropKey, true);
            editorPreferencesDictionary.Add(ZoomLevelPropKey, 1d);
            editorPreferencesDictionary.Add(OutliningMarginVisiblePropKey, true);
            editorPreferencesDictionary.Add(WordWrapGlyphsVisiblePropKey, false);
            // The caret color default is the int 0, not a Color or a brush.
            editorPreferencesDictionary.Add(CaretColorPropKey, 0);
            editorPreferencesDictionary.Add(AutomaticallyMoveCursorAfterPastePropKey, true);
            editorPreferencesDictionary.Add(Constants.UndoLevelsPref, 100);
            editorPreferencesDictionary.Add(Constants.AlwaysSpacesInsteadOfTabsPref, false);
            editorPreferencesDictionary.Add(Constants.EnableCodeOutlinerPref, true);
            // These two calls depend on both dictionaries already existing; the style step also
            // adds its own registry entry into the editor dictionary.
            SetDefaultPrintingPreferences();
            SetDefaultClassificationStyles();
        }

        private void SetDefaultPrintingPreferences()
        {
            printingPreferencesDictionary.Add(PrintingPreferences.PrintWithColor, false);
            printingPreferencesDictionary.Add(PrintingPreferences.PrintWithLineNumbers, false);
            printingPreferencesDictionary.Add(PrintingPreferences.PreviewWithColor, false);
            printingPreferencesDictionary.Add(PrintingPreferences.PreviewWithLineNumbers, false);
            printingPreferencesDictionary.Add(PrintingPreferences.PrintWithPageNumbers, false);
            printingPreferencesDictionary.Add(PrintingPreferences.PreviewWithPageNumbers, false);
            printingPreferencesDictionary.Add(PrintingPreferences.PrintWithHeader, false);
        }

        private void SetDefaultClassificationStyles()
        {
            // The registry must be created before SetDefaultClassificationTypeStyles, because
            // every style setter indexes it. The dictionary holds this same object, so style
            // changes made later through the setters are seen by anyone who fetched it through
            // HighlightingStylesRegPropKey.
            HighlightingStyleRegistry = new HighlightingStyleRegistry { Description = NationalInstruments.MISAZA.SourceEditor.Strings.ClassicStyleTheme };
            editorPreferencesDictionary.Add(Resources.Editor, HighlightingStyleRegistry);
            SetDefaultClassificationTypeStyles();
        }

        /// <summary>
        /// Each call either registers a new style for the named type or changes one property of the
        /// style already registered, so several calls on one name build up a single style. For
        /// example, the current line background gets its fill, its border brush and a solid border
        /// style in three calls. When the same property is set twice for one name, the value from
        /// the later call is the one that remains.
        /// </summary>
        private void SetDefaultClassificationTypeStyles()
        {
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_blank, Color.FromArgb(255, 0, 0, 0));
            SetHighlightingStyleBackground(Resources.ClassificationTypeMisaza_blank, Color.FromArgb(255, 255, 255, 255));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_preprocessor_directive_name, Color.FromArgb(255, 0, 0, 255));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_preprocessor_directive_definition, Color.FromArgb(255, 255, 128, 0));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_preprocessor_directive_file_name, Color.FromArgb(255, 204, 0, 222));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_string, Color.FromArgb(255, 128, 0, 0));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_character_constant, Color.FromArgb(255, 0, 102, 0));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_comment_block, Color.FromArgb(255, 0, 128, 0));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_winapi, Color.FromArgb(255, 0, 0, 255));
            // An alpha of 196 out of 255 makes this fill partly transparent, so the text
            // underneath stays visible.
            SetHighlightingStyleBackground(Resources.ClassificationTypeMisaza_search_result_background, Color.FromArgb(196, 184, 195, 215));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_search_tag, Color.FromArgb(255, 51, 153, 204));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_link_text, Color.FromArgb(255, 43, 145, 175));
            SetHighlightingStyleBackground(Resources.ClassificationTypeMisaza_code_execution_cursor_position_bar, Color.FromArgb(255, 255, 255, 255));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_watch_cache_data, Color.FromArgb(255, 153, 153, 153));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_syntax_error, Color.FromArgb(255, 229, 21, 0));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_syntax_error, Color.FromArgb(255, 211, 211, 211));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_project_tree, Color.FromArgb(255, 255, 215, 0));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_project_tree, Color.FromArgb(255, 255, 255, 255));
            SetHighlightingStyleBackground(Resources.ClassificationTypeMisaza_bookmark_mark, Color.FromArgb(255, 149, 179, 215));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_default_text, Color.FromArgb(255, 192, 192, 192));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_code_execution_arrow, Color.FromArgb(255, 187, 0, 0));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_break_point, Color.FromArgb(255, 116, 95, 67));
            // An alpha of 96 gives a translucent fill, while the border uses the same hue at full
            // opacity. The two trace backgrounds and the trace function background follow the same
            // scheme.
            SetHighlightingStyleBackground(Resources.ClassificationTypeMisaza_current_line_background, Color.FromArgb(96, 0, 255, 255));
            SetHighlightingStyleBorderColor(Resources.ClassificationTypeMisaza_current_line_background, Color.FromArgb(255, 0, 255, 255));
            SetHighlightingStyleLineStyle(Resources.ClassificationTypeMisaza_current_line_background, HighlightingStyleLineStyle.Solid);
            SetHighlightingStyleBackground(Resources.ClassificationTypeMisaza_single_trace_background, Color.FromArgb(96, 255, 255, 0));
            SetHighlightingStyleBorderColor(Resources.ClassificationTypeMisaza_single_trace_background, Color.FromArgb(255, 255, 255, 0));
            SetHighlightingStyleLineStyle(Resources.ClassificationTypeMisaza_single_trace_background, HighlightingStyleLineStyle.Solid);
            SetHighlightingStyleBackground(Resources.ClassificationTypeMisaza_full_trace_background, Color.FromArgb(96, 192, 192, 192));
            SetHighlightingStyleBorderColor(Resources.ClassificationTypeMisaza_full_trace_background, Color.FromArgb(255, 192, 192, 192));
            SetHighlightingStyleLineStyle(Resources.ClassificationTypeMisaza_full_trace_background, HighlightingStyleLineStyle.Solid);
            SetHighlightingStyleBackground(Resources.ClassificationTypeMisaza_trace_function_background, Color.FromArgb(96, 128, 0, 32));
            SetHighlightingStyleBorderColor(Resources.ClassificationTypeMisaza_trace_function_background, Color.FromArgb(255, 128, 0, 32));
            SetHighlightingStyleLineStyle(Resources.ClassificationTypeMisaza_trace_function_background, HighlightingStyleLineStyle.Solid);
            // The font size is not stored as given: SetHighlightingStyleFontSize scales 13 by
            // pointsAndPixelsRatio to 9.75.
            SetHighlightingStyleFontFamilyName(Resources.ClassificationTypeMisaza_watch_expression_value, Resources.MonospacedFontFamilyName);
            SetHighlightingStyleFontSize(Resources.ClassificationTypeMisaza_watch_expression_value, 13);
            SetHighlightingStyleFontFamilyName(Resources.ClassificationTypeMisaza_watch_expression_icon, Resources.MonospacedFontFamilyName);
            SetHighlightingStyleFontSize(Resources.ClassificationTypeMisaza_watch_expression_icon, 13);
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_spell_check_error, Color.FromArgb(255, 255, 0, 0));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_spell_check_highlight, Color.FromArgb(255, 255, 128, 0));
            SetHighlightingStyleForeground(Resources.ClassificationTypeMisaza_spell_check_highlight, Color.FromArgb(255, 0, 255, 0));
        }

        /// <summary>
        /// This public overload turns the packed argb value into a Color with TextUtilities.ToColor
        /// and then defers to the private overload. The background and border overloads work the
        /// same way.
        /// </summary>
        public void SetHighlightingStyleForeground(string classificationType, int argb, bool useAlpha)
        {
            SetHighlightingStyleForeground(classificationType, TextUtilities.ToColor(argb, useAlpha));
        }

        /// <summary>
        /// A new brush is built on every call. For a name not yet registered, the classification
        /// type object comes from MISAZAClassificationTypes.GetClassificationType, and the new
        /// style carries only a foreground, leaving its other properties unset until other setters
        /// fill them.
        /// </summary>
        private void SetHighlightingStyleForeground(string classificationTypeName, System.Windows.Media.Color color)
        {
            SolidColorBrush solidColorBrush = new SolidColorBrush(color);
            IClassificationType classificationType = HighlightingStyleRegistry[classificationTypeName];
            if (classificationType != null)
            {
                HighlightingStyleRegistry[classificationType].Foreground = solidColorBrush;
            }
            else
            {
                HighlightingStyleRegistry.Register(MISAZAClassificationTypes.GetClassificationType(classificationTypeName), new HighlightingStyle()
                {
                    Foreground = solidColorBrush
                });
            }
        }

        public void SetHighlightingStyleBackground(string classificationType, int argb, bool useAlpha)
        {
            SetHighlightingStyleBackground(classificationType, TextUtilities.ToColor(argb, useAlpha));
        }

        /// <summary>
        /// This follows the same register-or-update pattern as the foreground setter, with one
        /// extra step for the Resources.Editor name.
        /// </summary>
        private void SetHighlightingStyleBackground(string classificationTypeName, System.Windows.Media.Color color)
        {
            SolidColorBrush solidColorBrush;
            IClassificationType classificationType;
            solidColorBrush = new SolidColorBrush(color);
            classificationType = HighlightingStyleRegistry[classificationTypeName];
            // The theme check runs before the new brush is assigned, because
            // SetForegroundLuminanceColor compares against the background currently stored for
            // Resources.Editor. With the steps swapped, it would compare the new color with itself
            // and never switch the theme.
            if (classificationTypeName == Resources.Editor)
            {
                SetForegroundLuminanceColor(color);
            }
            if (classificationType != null)
            {
                HighlightingStyleRegistry[classificationType].Background = solidColorBrush;
            }
            else
            {
                HighlightingStyleRegistry.Register(MISAZAClassificationTypes.GetClassificationType(classificationTypeName), new HighlightingStyle()
                {
                    Background = solidColorBrush
                });
            }
        }

        public void SetHighlightingStyleBorderColor(string classificationType, int argb, bool useAlpha)
        {
            SetHighlightingStyleBorderColor(classificationType, TextUtilities.ToColor(argb, useAlpha));
        }

        /// <summary>
        /// This creates or updates only BorderBrush, so a border brush set on a type never changes
        /// that type's foreground or background.
        /// </summary>
        private void SetHighlightingStyleBorderColor(string classificationTypeName, System.Windows.Media.Color color)
        {
            SolidColorBrush solidColorBrush = new SolidColorBrush(color);
            IClassificationType classificationType = HighlightingStyleRegistry[classificationTypeName];
            if (classificationType != null)
            {
                HighlightingStyleRegistry[classificationType].BorderBrush = solidColorBrush;
            }
            else
            {
                HighlightingStyleRegistry.Register(MISAZAClassificationTypes.GetClassificationType(classificationTypeName), new HighlightingStyle()
                {
                    BorderBrush = solidColorBrush
                });
            }
        }

        /// <summary>
        /// The line style is stored in BorderStyle. No brush is created, so the border color comes
        /// only from SetHighlightingStyleBorderColor.
        /// </summary>
        private void SetHighlightingStyleLineStyle(string classificationTypeName, HighlightingStyleLineStyle lineStyle)
        {
            IClassificationType classificationType = HighlightingStyleRegistry[classificationTypeName];
            if (classificationType != null)
            {
                HighlightingStyleRegistry[classificationType].BorderStyle = lineStyle;
            }
            else
            {
                HighlightingStyleRegistry.Register(MISAZAClassificationTypes.GetClassificationType(classificationTypeName), new HighlightingStyle()
                {
                    BorderStyle = lineStyle
                });
            }
        }

        /// <summary>
        /// A font family is registered or updated on the style in the same way as the color
        /// setters, replacing only FontFamilyName.
        /// </summary>
        public void SetHighlightingStyleFontFamilyName(string classificationType, string fontFamilyName)
        {
            IClassificationType registeredType = HighlightingStyleRegistry[classificationType];
            if (registeredType != null)
            {
                HighlightingStyleRegistry[registeredType].FontFamilyName = fontFamilyName;
            }
            else
            {
                HighlightingStyleRegistry.Register(MISAZAClassificationTypes.GetClassificationType(classificationType), new HighlightingStyle
                {
                    FontFamilyName = fontFamilyName
                });
            }
        }

        public void SetHighlightingStyleFontSize(string classificationType, int fontSize)
        {
            IClassificationType registeredType = HighlightingStyleRegistry[classificationType];
            // The integer size is scaled before storing, so passing 13 stores a FontSize of 9.75.
            double wpfFontSizeInPoints = fontSize * pointsAndPixelsRatio;
            if (registeredType != null)
            {
                HighlightingStyleRegistry[registeredType].FontSize = wpfFontSizeInPoints;
            }
            else
            {
                HighlightingStyleRegistry.Register(MISAZAClassificationTypes.GetClassificationType(classificationType), new HighlightingStyle
                {
                    FontSize = wpfFontSizeInPoints
                });
            }
        }

        /// <summary>
        /// Picks a theme only when the editor background crosses the 0.5 luminance threshold. For
        /// example, a stored luminance of 0.2 and a new one of 0.8 lie on opposite sides, so Vista
        /// is chosen, while 0.8 followed by 0.7 changes nothing. When no background has been stored
        /// yet, white is used as the current color.
        /// </summary>
        private void SetForegroundLuminanceColor(System.Windows.Media.Color backgroundColor)
        {
            IClassificationType classificationType = HighlightingStyleRegistry[Resources.Editor];
            System.Windows.Media.Color currentBackgroundColor = Colors.White;
            double luminance = TextUtilities.GetLuminance(backgroundColor);
            if (HighlightingStyleRegistry[classificationType].Background != null)
            {
                currentBackgroundColor = (HighlightingStyleRegistry[classificationType].Background as SolidColorBrush).Color;
            }
            double currentBackgroundLuminance = TextUtilities.GetLuminance(currentBackgroundColor);
            if (currentBackgroundLuminance < luminanceMidPointRange && luminance >= luminanceMidPointRange ||
                currentBackgroundLuminance >= luminanceMidPointRange && luminance < luminanceMidPointRange)
            {
                // A light new background, at or above the midpoint, selects Vista and a dark one
                // selects ExpressionDark. The theme is set by the enum member's name as a string.
                ThemeName themeName = luminance >= luminanceMidPointRange ? ThemeName.Vista : ThemeName.ExpressionDark;
                ThemeManager.CurrentTheme = themeName.ToString();
            }
        }

        /// <summary>
        /// The indexer read throws KeyNotFoundException for a key that has no default, so this
        /// method cannot add keys. The static object.Equals compares the boxed values, so setting 4
        /// over a stored 4 does nothing, but setting 4 over a stored 4d counts as a change,
        /// replaces the stored type and raises the event.
        /// </summary>
        public void SetEditorPreference(string key, object value)
        {
            if (!Equals(editorPreferencesDictionary[key], value))
            {
                editorPreferencesDictionary[key] = value;
                // The event is raised after the new value is stored, so a handler that reads it
                // back through GetEditorPreference sees the new value.
                preferencesValueChangedEvent(key, value);
            }
        }

        public T GetEditorPreference<T>(string key)
        {
            // This is an unboxing cast, so T must be the exact stored type. For example,
            // GetEditorPreference<double>(EditorPreferences.TabLengthInSpaces) throws
            // InvalidCastException because the stored value is the int 4.
            return (T)editorPreferencesDictionary[key];
        }

        public void SetPrintingPreference(string key, object value)
        {
            // Unlike SetEditorPreference, this indexer assignment adds unknown keys, does no
            // equality check and raises no event.
            printingPreferencesDictionary[key] = value;
        }

        public T GetPrintingPreference<T>(string key)
        {
            // All printing defaults are bool, so T must be bool unless a caller has stored a
            // different type under the key.
            return (T)printingPreferencesDictionary[key];
        }

        private Dictionary<string, object> editorPreferencesDictionary;

        private Dictionary<string, object> printingPreferencesDictionary;

        /// <summary>
        /// The property is private. Outside code reaches the registry only through the editor
        /// dictionary entry keyed by HighlightingStylesRegPropKey.
        /// </summary>
        private IHighlightingStyleRegistry HighlightingStyleRegistry { get; set; }

        /// <summary>
        /// The empty delegate initializer means SetEditorPreference can raise the event without a
        /// null check, even when there are no subscribers.
        /// </summary>
        public event PreferencesValueChangedHandler preferencesValueChangedEvent = delegate { };

        public delegate void PreferencesValueChangedHandler(string name, object newValue);

        /// <summary>
        /// Fixed at 300 milliseconds and exposed only through the read-only property below; nothing
        /// in this class reads it.
        /// </summary>
        private readonly Duration defaultZoomActivationDuration = new Duration(TimeSpan.FromMilliseconds(300));
        public Duration DefaultZoomActivationDuration
        {
            get
            {
                return defaultZoomActivationDuration;
            }
        }

        /// <summary>
        /// SetHighlightingStyleFontSize multiplies its integer argument by this before storing it,
        /// so a size of 12 becomes 9.
        /// </summary>
        private const double pointsAndPixelsRatio = 0.75;

        /// <summary>
        /// In SetForegroundLuminanceColor, a luminance at or above this value counts as light and
        /// anything below it counts as dark, and only a change between the two sides switches the
        /// theme.
        /// </summary>
        private const double luminanceMidPointRange = 0.5;
    }
}
