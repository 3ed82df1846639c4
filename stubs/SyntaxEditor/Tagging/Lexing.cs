// Stand-in for the editor framework, written from the project's calls.

namespace ActiproSoftware.Text.Lexing
{
    /// <summary>A token produced by a lexer.</summary>
    public interface IToken
    {
        int Id { get; }

        string Key { get; }

        TextPositionRange PositionRange { get; }
    }

    /// <summary>A lexer service of a syntax language.</summary>
    public interface ILexer
    {
    }
}
