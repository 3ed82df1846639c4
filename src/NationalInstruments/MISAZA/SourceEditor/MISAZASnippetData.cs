/*
 * Holds support types for a source editor, which share no state with one another. ResourceManager
 * caches WPF bitmaps under string ids and forwards snippet operations to static calls on
 * CodeSnippetSessionProvider. The encoding helpers test, coerce or measure strings against a
 * Windows code page or UTF-8. CDiagnosticsCollection groups diagnostics by line and turns line and
 * column into absolute offsets using the snapshot given at construction.
 * ErrorIndicatorColumnElement defines a sort order that puts error-like entries before all others.
 */
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Text;
using System;
using System.IO;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using NationalInstruments.MISAZA.GUI.Wpf;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Holds Code Snippet data
    /// </summary>
    public class ResourceManager
    {
        /// <summary>
        /// Image cache keyed by identifier; setting an existing id replaces the earlier image.
        /// </summary>
        private Dictionary<string, BitmapSource> m_dictionary;

        /// <summary>
        /// Folder paths in the order they were added, duplicates kept; CodeSnippetsPath hands out
        /// this same list, so callers can change it directly.
        /// </summary>
        private List<string> m_codeSnippetsPath;
        public ResourceManager()
        {
            this.m_dictionary = new Dictionary<string, BitmapSource>();
            this.m_codeSnippetsPath = new List<string>();

            // Registers two images at construction, so lookups for these ids work without further
            // setup.
            SetImageResource(ActiproImageResourceIds.CodeSnippets, ActiproNativeImageResourceManager.GetImageResource_globals());
            SetImageResource(ActiproImageResourceIds.CodeSnippetFolderClosed, ActiproNativeImageResourceManager.GetImageResource_IDB_CODE_SNIPPET_FOLDER());
        }

        public void SetImageResource(string identifier, int width, int height, int bufferSize, IntPtr pixelBuffer)
        {
            var format = System.Windows.Media.PixelFormats.Pbgra32;
            // The stride is one row in bytes: Pbgra32 has 32 bits per pixel, so a width of 16
            // gives (16 * 32) / 8 = 64 bytes, and bufferSize must cover stride times height.
            BitmapSource source = BitmapSource.Create(width, height, 96, 96, format, null, pixelBuffer, bufferSize, (width * format.BitsPerPixel) / 8);
            this.m_dictionary[identifier] = source;
        }
        public void SetImageResource(string identifier, byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                BitmapImage source = new BitmapImage();
                source.BeginInit();
                // OnLoad reads the whole stream during EndInit, which is required because the
                // MemoryStream is disposed when the using block ends.
                source.CacheOption = BitmapCacheOption.OnLoad;
                source.StreamSource = stream;
                source.EndInit();

                // Freezing makes the image immutable, so it can be used from threads other than
                // the one that created it.
                if (source.CanFreeze) source.Freeze();
                this.m_dictionary[identifier] = source;
            }
        }

        /// <summary>
        /// Gets an image from the <see cref="BitmapSource"/>.
        /// </summary>
        /// <param name="id">The id of the image</param>
        /// <returns>A <see cref="BitmapSource"/> that represents the image.</returns>
        public BitmapSource GetImageResource(string id)
        {
            // An unknown id returns null instead of throwing.
            if (this.m_dictionary.ContainsKey(id))
            {
                return this.m_dictionary[id];
            }
            return null;
        }
        public List<string> CodeSnippetsPath => this.m_codeSnippetsPath;
        
        public void AddCodeSnippetFolder(string path)
        {
            this.m_codeSnippetsPath.Add(path);
        }

        /// <summary>
        /// These snippet members hold no state of their own; each forwards to a static call on
        /// CodeSnippetSessionProvider.
        /// </summary>
        public List<CodeSnippetData> GetCodeSnippets()
        {
            return CodeSnippetSessionProvider.GetCodeSnippets();
        }
        public void SetCodeSnippets(List<string> snippets)
        {
            CodeSnippetSessionProvider.SetCodeSnippets(snippets);
        }
        public void ResetCodeSnippets()
        {
            CodeSnippetSessionProvider.ResetCodeSnippets();
        }
        public void LoadCodeSnippetFolderFromResources()
        {
            CodeSnippetSessionProvider.LoadCodeSnippetFolderFromResources(true);
        }
    }

    public class TextEncodingSupport
    {
        /// <summary>
        /// Works in two passes: a strict encoder with an exception fallback first detects whether
        /// any character is unmappable. Only then does it re-encode with a replacement fallback and
        /// decode again. For example, "aЖ" with code page 1252 and "?" becomes "a?" and sets
        /// stringWasIncompatible to true.
        /// </summary>
        public static string MakeStringAnsiCompatible(string str, string replacementStr, int codePage, out bool stringWasIncompatible)
        {
            var decoderFallback = new System.Text.DecoderExceptionFallback();
            var encoding = System.Text.Encoding.GetEncoding(codePage, new System.Text.EncoderExceptionFallback(), decoderFallback);
            var foundNotCompatible = false;
            try
            {
                encoding.GetBytes(str);
            }
            catch (System.Text.EncoderFallbackException)
            {
                foundNotCompatible = true;
            }

            string ret;
            if (foundNotCompatible)
            {
                encoding = System.Text.Encoding.GetEncoding(codePage, new System.Text.EncoderReplacementFallback(replacementStr), decoderFallback);
                var bytes = encoding.GetBytes(str);
                // The replaced bytes are ordinary code-page bytes, so the exception-throwing
                // decoder accepts them.
                ret = encoding.GetString(bytes);
                stringWasIncompatible = true;
            }
            else
            {
                // A compatible string comes back as the same instance, unchanged.
                ret = str;
                stringWasIncompatible = false;
            }
            return ret;
        }

        public static int GetAnsiLength(string str, string replacementStr, int codePage)
        {
            // Counts bytes after replacement, so each unmappable character counts as the encoded
            // size of replacementStr; "aЖ" in code page 1252 with "?" gives 2.
            var encoding = System.Text.Encoding.GetEncoding(codePage, new System.Text.EncoderReplacementFallback(replacementStr), new System.Text.DecoderExceptionFallback());
            return encoding.GetByteCount(str);
        }

        public static int GetUtf8Length(string str)
        {
            // 65001 is the UTF-8 code page, so "é" counts as 2 bytes.
            var encoding = System.Text.Encoding.GetEncoding(65001);
            return encoding.GetByteCount(str);
        }
    }

    public class TextChangeCustomOptions
    {
        private bool m_preserveLineMarks;
        private KeepDocumentCodepageUndoItem m_undoItem;

        /// <summary>
        /// Both values stay settable after construction; the class only carries them together.
        /// </summary>
        public bool preserveLineMarks { get => this.m_preserveLineMarks; set => this.m_preserveLineMarks = value; }
        public KeepDocumentCodepageUndoItem undoItem { get => this.m_undoItem; set => this.m_undoItem = value; }

        public TextChangeCustomOptions(bool preserveLineMarks, KeepDocumentCodepageUndoItem undoItem)
        {
            this.preserveLineMarks = preserveLineMarks;
            this.undoItem = undoItem;
        }
    }
    public class CDiagnosticsCollection
    {
        /// <summary>
        /// Exposes the live dictionary, not a copy.
        /// </summary>
        public Dictionary<int, List<DiagnosticInfo>> Diagnostics => m_diagnostics;
        public ActiproSoftware.Text.ITextSnapshot Snapshot { get => m_snapshot; private set => m_snapshot = value; }
        /// <summary>
        /// A line with no entries gets one shared static empty list, so callers must not add to the
        /// returned list.
        /// </summary>
        internal List<DiagnosticInfo> this[int lineNumber]
        {
            get
            {
                List<DiagnosticInfo> list;
                if (!m_diagnostics.TryGetValue(lineNumber, out list))
                    list = emptyList;
                return list;
            }
        }
        private readonly Dictionary<int, List<DiagnosticInfo>> m_diagnostics = new Dictionary<int, List<DiagnosticInfo>>();
        private ActiproSoftware.Text.ITextSnapshot m_snapshot;


        public CDiagnosticsCollection(ActiproSoftware.Text.ITextSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public void Add(int line, int col, int length, DiagSeverity severity, string message)
        {
            // The line and column become an absolute snapshot offset; the stored span runs from
            // that offset to offset plus length, e.g. 120 and 5 give 120 to 125.
            var position = Snapshot.PositionToOffset(new ActiproSoftware.Text.TextPosition(line, col));
            // Creates the line's list first; indexing an absent key would throw
            // KeyNotFoundException.
            EnsureLine(line);
            m_diagnostics[line].Add(new DiagnosticInfo(position, position + length, severity, message));
        }

        private void EnsureLine(int lineNumber)
        {
            if (!m_diagnostics.ContainsKey(lineNumber))
                m_diagnostics[lineNumber] = new List<DiagnosticInfo>();
        }

        static List<DiagnosticInfo> emptyList = new List<DiagnosticInfo>();
    }
    public class ErrorIndicatorColumnElement : IComparable<ErrorIndicatorColumnElement>
    {
        public ErrorIndicatorColumnElement(int column, string text, ErrorIndicatorSeverity severity)
        {
            Column = column;
            Text = text;
            Severity = severity;
        }

        public int Column { get => this.m_column; set => this.m_column = value; }
        public string Text { get => this.m_text; set => this.m_text = value; }
        public ErrorIndicatorSeverity Severity { get => this.m_severity; set => this.m_severity = value; }

        /// <summary>
        /// Error and WarningAtIncludeDirective entries sort before all other severities, whatever
        /// their columns, so an Error at column 10 precedes a warning at column 2. Within each
        /// group the order is by column, then by severity's enum value, then by text.
        /// </summary>
        public int CompareTo(ErrorIndicatorColumnElement other)
        {
            bool isError = Severity == ErrorIndicatorSeverity.Error || Severity == ErrorIndicatorSeverity.WarningAtIncludeDirective;
            bool otherIsError = other.Severity == ErrorIndicatorSeverity.Error || other.Severity == ErrorIndicatorSeverity.WarningAtIncludeDirective;
            if (isError != otherIsError)
                return isError ? -1 : 1;

            if (Column == other.Column)
            {
                if (Severity != other.Severity)
                {
                    if (Severity < other.Severity)
                        return -1;
                    return 1;
                }
                // This is a culture-sensitive string comparison, and it throws if Text is null.
                return Text.CompareTo(other.Text);
            }
            if (Column < other.Column) return -1;
            return 1;
        }
        int m_column;
        string m_text;
        ErrorIndicatorSeverity m_severity;
    }
    /// <summary>
    /// Adds no members; it only names this dictionary shape of integer keys to lists of text
    /// ranges.
    /// </summary>
    public class SemanticHighlightRangesCollection : Dictionary<int, List<ActiproSoftware.Text.TextRange>>
    {
    }
}
