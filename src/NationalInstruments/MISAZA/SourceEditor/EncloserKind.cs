using System;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Kinds of enclosers (braces, comment delimiters and regions); kinds combine as flags.
    /// </summary>
    [Flags]
    public enum EncloserKind
    {
        None = 0,
        Unknown = 1,
        CurlyBrace = 2,
        SquareBrace = 4,
        Paranthesis = 8,
        SingleLineComment = 16,
        MultiLineComment = 32,
        MixedCommentGroup = 64,
        Preprocessor = 128,
        UserDefinedRegion = 256
    }

    /// <summary>
    /// Whether an encloser opens or closes its block.
    /// </summary>
    public enum EncloserDirection
    {
        Unknown,
        Open,
        Closed
    }

    /// <summary>
    /// Whether an encloser has been paired with its match.
    /// </summary>
    public enum EncloserState
    {
        Unknown,
        Balanced,
        Unbalanced
    }
}
