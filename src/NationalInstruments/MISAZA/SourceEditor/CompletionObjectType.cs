namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// The kind of symbol a completion item stands for; it picks the item's image and filter.
    /// </summary>
    public enum CompletionObjectType
    {
        Function,
        Macro,
        Variable,
        Parameter,
        Enum,
        Struct,
        Typedef,
        Union,
        EnumMember,
        StructOrUnionField,
        Snippet,
        Unknown
    }
}
