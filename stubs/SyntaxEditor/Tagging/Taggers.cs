// Stand-in for the editor framework, written from the project's calls.
using System.Collections.Generic;
using ActiproSoftware.Text.Lexing;
using ActiproSoftware.Windows.Controls.SyntaxEditor;

namespace ActiproSoftware.Text.Tagging.Implementation
{
    /// <summary>Holds the bookmark indicators of a document.</summary>
    public class BookmarkIndicatorTagger : CollectionTagger<BookmarkIndicatorTag>
    {
        public BookmarkIndicatorTagger(ICodeDocument document)
            : base("Bookmark", null, document, true)
        {
        }
    }

    /// <summary>Classifies the tokens of a document. There is no lexer in the stand-in, so it yields no tags.</summary>
    public class TokenTagger : TaggerBase<IClassificationTag>
    {
        public TokenTagger(ICodeDocument document)
            : base("Token", null, document, true)
        {
        }

        public virtual IClassificationType ClassifyToken(IToken token)
        {
            return null;
        }

        public override IEnumerable<TagSnapshotRange<IClassificationTag>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter)
        {
            yield break;
        }

        protected void RaiseTagsChanged(TagsChangedEventArgs e)
        {
            this.OnTagsChanged(e);
        }
    }

    /// <summary>Delimiter highlighting tagger of a text view (a shell; view taggers are UI). Each view creates
    /// one for its document's language; it keeps the view.</summary>
    public class DelimiterHighlightTagger
    {
        public DelimiterHighlightTagger(IEditorView view)
        {
            this.View = view;
        }

        public IEditorView View { get; }
    }
}
