/*
 * Describes one bracket in a text snapshot: its kind, whether it opens or closes, its line and
 * column, and its balancing state, nesting level and partner, which other code sets. Constructors
 * classify a given character, read the character at a snapshot reader's position, or take the kind
 * and direction directly; each one starts with State Unknown. IsValidForBalancing uses the lexer
 * token at the bracket's offset to decide whether the bracket takes part in balancing.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Lexing;
using System;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public class Encloser
    {
        /// <summary>
        /// Maps the six characters [ ] { } ( ) to a kind and an open or closed direction; any other
        /// character, including '\0', gives Unknown for both. Line and column default to -1 when
        /// not supplied.
        /// </summary>
        private void AssignKind(char ch, int line = -1, int column = -1)
        {
            this.State = EncloserState.Unknown;
            this.Line  = line;
            this.Col   = column;

            switch (ch)
            {
                case '[':
                    this.Kind      = EncloserKind.SquareBrace;
                    this.Direction = EncloserDirection.Open;
                    break;
                case ']':
                    this.Kind      = EncloserKind.SquareBrace;
                    this.Direction = EncloserDirection.Closed;
                    break;
                case '{':
                    this.Kind      = EncloserKind.CurlyBrace;
                    this.Direction = EncloserDirection.Open;
                    break;
                case '}':
                    this.Kind      = EncloserKind.CurlyBrace;
                    this.Direction = EncloserDirection.Closed;
                    break;
                case '(':
                    this.Kind      = EncloserKind.Paranthesis;
                    this.Direction = EncloserDirection.Open;
                    break;
                case ')':
                    this.Kind      = EncloserKind.Paranthesis;
                    this.Direction = EncloserDirection.Closed;
                    break;
                default:
                    this.Kind      = EncloserKind.Unknown;
                    this.Direction = EncloserDirection.Unknown;
                    break;
            }
        }

        public Encloser(char ch, int line = -1, int column = -1)
        {
            this.AssignKind(ch, line, column);
        }

        public Encloser(ITextSnapshotReader reader)
        {
            if (reader != null)
            {
                this.AssignKind(reader.Character, reader.Position.Line, reader.Position.Character);
            }
            else
            {
                // A null reader yields an Unknown encloser at line -1, column -1.
                this.AssignKind('\0');
            }
        }

        public Encloser(EncloserKind kind,
            EncloserDirection direction,
            int               line,
            int               column)
        {
            this.State     = EncloserState.Unknown;
            this.Kind      = kind;
            this.Direction = direction;
            this.Line      = line;
            this.Col       = column;
        }

        /// <summary>
        /// GetPosition and GetOffset read Line and Col, so an offset is only meaningful when they
        /// name a real position in the snapshot passed in.
        /// </summary>
        public int Line { get; set; }

        public int Col
        {
            get;
            set;
        }

        public TextPosition GetPosition()
        {
            return new TextPosition(Line, Col);
        }

        public int GetOffset(ITextSnapshot snapshot)
        {
            return snapshot.PositionToOffset(GetPosition());
        }

        /// <summary>
        /// No constructor sets NestingLevel, so it stays 0 until other code assigns it.
        /// </summary>
        public int NestingLevel
        {
            get;
            set;
        }

        public EncloserState State
        {
            get;
            set;
        }

        public EncloserDirection Direction
        {
            get;
            set;
        }

        public EncloserKind Kind
        {
            get;
            set;
        }

        /// <summary>
        /// StructureMatcher.Match reads Pair and uses it only when the pair's State is Balanced.
        /// </summary>
        public Encloser Pair
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true only for a bracket kind whose token at its own offset has key Boolean,
        /// Reference, Identifier, Whitespace, NumericConstant or Unknown. Any other key, a missing
        /// token or a non-bracket kind gives false. MatchesKinds receives all three bracket kinds
        /// combined as flags.
        /// </summary>
        public bool IsValidForBalancing(ITextSnapshot snapshot)
        {
            if (Kind.MatchesKinds(EncloserKind.Paranthesis | EncloserKind.SquareBrace | EncloserKind.CurlyBrace))
            {
                var offset = this.GetOffset(snapshot);
                var reader = snapshot.GetReader(offset);

                var token = reader.Token;
                if (token != null)
                {
                    if (token.Key == "Boolean" ||
                        token.Key == "Reference" ||
                        token.Key == "Identifier" ||
                        token.Key == "Whitespace")
                    {
                        return true;
                    }

                    if (token.Key == "NumericConstant")
                    {
                        return true;
                    }

                    return token.Key == "Unknown";
                }
            }

            return false;
        }
    }
}
