/*
 * Gathers string constants for the editor's look: the registry key Editor, the monospaced font
 * family, and one classification name per highlighting style. The styles cover syntax kinds such
 * as preprocessor directives, strings, character constants and comments, and also marks for
 * debugging, search, bookmarks, traces, watches and spell checking. Every classification constant
 * except the blank one holds the text after its ClassificationTypeMisaza_ prefix, so a new style
 * follows the same pattern.
 */
namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Names of the editor's highlighting styles and the key of its style registry.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// This value is also the value of the blank classification below, so changing it changes
        /// both.
        /// </summary>
        public const string Editor = "Editor";
        /// <summary>
        /// Consolas is a fixed-width font family that ships with Windows, so columns of code line
        /// up.
        /// </summary>
        public const string MonospacedFontFamilyName = "Consolas";
        /// <summary>
        /// Points at Editor instead of a name of its own, so the blank classification and the
        /// registry key are one and the same string.
        /// </summary>
        public const string ClassificationTypeMisaza_blank = Editor;
        public const string ClassificationTypeMisaza_preprocessor_directive_name = "preprocessor_directive_name";
        public const string ClassificationTypeMisaza_preprocessor_directive_definition = "preprocessor_directive_definition";
        public const string ClassificationTypeMisaza_preprocessor_directive_file_name = "preprocessor_directive_file_name";
        public const string ClassificationTypeMisaza_string = "string";
        public const string ClassificationTypeMisaza_character_constant = "character_constant";
        public const string ClassificationTypeMisaza_comment_block = "comment_block";
        public const string ClassificationTypeMisaza_winapi = "winapi";
        /// <summary>
        /// From here on, the names are for marks and backgrounds laid over the text, not for syntax
        /// kinds; the value of each, not the constant name, is the string the rest of the code
        /// sees.
        /// </summary>
        public const string ClassificationTypeMisaza_search_result_background = "search_result_background";
        public const string ClassificationTypeMisaza_search_tag = "search_tag";
        public const string ClassificationTypeMisaza_link_text = "link_text";
        public const string ClassificationTypeMisaza_code_execution_cursor_position_bar = "code_execution_cursor_position_bar";
        public const string ClassificationTypeMisaza_watch_cache_data = "watch_cache_data";
        public const string ClassificationTypeMisaza_syntax_error = "syntax_error";
        public const string ClassificationTypeMisaza_project_tree = "project_tree";
        public const string ClassificationTypeMisaza_bookmark_mark = "bookmark_mark";
        public const string ClassificationTypeMisaza_default_text = "default_text";
        public const string ClassificationTypeMisaza_code_execution_arrow = "code_execution_arrow";
        public const string ClassificationTypeMisaza_break_point = "break_point";
        public const string ClassificationTypeMisaza_current_line_background = "current_line_background";
        public const string ClassificationTypeMisaza_single_trace_background = "single_trace_background";
        public const string ClassificationTypeMisaza_full_trace_background = "full_trace_background";
        public const string ClassificationTypeMisaza_trace_function_background = "trace_function_background";
        public const string ClassificationTypeMisaza_watch_expression_value = "watch_expression_value";
        public const string ClassificationTypeMisaza_watch_expression_icon = "watch_expression_icon";
        /// <summary>
        /// The two spell-check names must stay different strings: two constants with equal values
        /// cannot be told apart by their value.
        /// </summary>
        public const string ClassificationTypeMisaza_spell_check_error = "spell_check_error";
        public const string ClassificationTypeMisaza_spell_check_highlight = "spell_check_highlight";
    }
}
