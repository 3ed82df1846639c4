// Stand-in for the editor framework, written from the project's calls.
using System;

namespace ActiproSoftware.Text.Tagging.Implementation
{
    /// <summary>A language's document tagger provider, found among its services whatever its tagger type.</summary>
    internal interface IDocumentTaggerProvider
    {
        Type TaggerType { get; }
        object GetOrCreateTagger(ICodeDocument document);
    }

    /// <summary>A language's view tagger provider, found among its services whatever its tagger type.</summary>
    internal interface IViewTaggerProvider
    {
        Type TaggerType { get; }
    }

    /// <summary>Creates one tagger of type <typeparamref name="T"/> per code document.</summary>
    public class CodeDocumentTaggerProvider<T> : IDocumentTaggerProvider where T : class
    {
        public CodeDocumentTaggerProvider(Type taggerType)
        {
            this.TaggerType = taggerType ?? typeof(T);
        }

        public Type TaggerType { get; }

        /// <summary>Returns the document's tagger, creating it through its ctor(ICodeDocument) and storing it in
        /// the document's Properties under typeof(T) the first time.</summary>
        public ITagger<TTag> GetTagger<TTag>(ICodeDocument document) where TTag : ITag
        {
            return GetOrCreate(document, this.TaggerType) as ITagger<TTag>;
        }

        object IDocumentTaggerProvider.GetOrCreateTagger(ICodeDocument document) => GetOrCreate(document, this.TaggerType);

        internal static T GetOrCreate(ICodeDocument document, Type taggerType)
        {
            if (document == null)
                return null;
            object value;
            if (document.Properties.TryGetValue(typeof(T), out value) && value is T existing)
                return existing;
            T tagger = Activator.CreateInstance(taggerType, document) as T;
            if (tagger != null)
                document.Properties[typeof(T)] = tagger;
            return tagger;
        }
    }

    /// <summary>Names the tagger type that each editor view creates, through its ctor(IEditorView), for a document of the language.</summary>
    public class TextViewTaggerProvider<T> : IViewTaggerProvider where T : class
    {
        public TextViewTaggerProvider(Type taggerType)
        {
            this.TaggerType = taggerType ?? typeof(T);
        }

        public Type TaggerType { get; }
    }
}
