/*
 * Builds a document with the read-only flag cleared and a contents code page stored in its
 * properties, where UTF-8 (65001) is the default. It gives the document a language that registers
 * five tagger providers, and only then sets the text. Tests read or override these properties and
 * get their taggers through these providers.
 */
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Tagging.Implementation;
using App.Editor;

namespace NationalInstruments.MISAZA.SourceEditor.Tests
{
    // documents set up as the Editor sets up its own: the properties it keeps and the tagger providers its language registers
    internal static class TestDocuments
    {
        public static EditorDocument Create(string text, int codepage = 65001)
        {
            var document = new EditorDocument();
            // Tests that need a read-only document overwrite this entry after creation.
            document.Properties[Editor.ReadOnlyKey] = false;
            document.Properties[Editor.ContentsCodepageKey] = codepage;
            var language = new SyntaxLanguage("Test");
            language.RegisterService(new CodeDocumentTaggerProvider<DimmedTextTagger>(typeof(DimmedTextTagger)));
            language.RegisterService(new CodeDocumentTaggerProvider<ClassificationTagger>(typeof(ClassificationTagger)));
            language.RegisterService(new CodeDocumentTaggerProvider<HighlightTagger>(typeof(HighlightTagger)));
            language.RegisterService(new CodeDocumentTaggerProvider<ExecutionStateTagger>(typeof(ExecutionStateTagger)));
            language.RegisterService(new CodeDocumentTaggerProvider<SquiggleTagger>(typeof(SquiggleTagger)));
            document.Language = language;
            document.SetText(text);
            return document;
        }
    }
}
