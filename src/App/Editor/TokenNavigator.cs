/*
 * Walks the lexer tokens of a document's current snapshot through one reusable snapshot reader.
 * MoveTo must run first, because the other navigation calls use the reader it creates. It keeps
 * that reader while the document's snapshot is unchanged and creates a new one after an edit or
 * after Reset.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Lexing;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using System;

namespace App.Editor
{
    class TokenNavigator
    {
        /// <summary>
        /// Chars per page.
        /// </summary>
        private const int PAGE_SIZE = 1000000;

        /// <summary>
        /// Null until the first MoveTo, and null again after Reset.
        /// </summary>
        private ITextSnapshotReader m_Reader;
        private ITextDocument      m_Document;


        public TokenNavigator(ITextDocument document) { m_Document = document; }

        public void MoveTo(TextPosition position)      { this.UpdateReader(position); }
        public void MoveToLineEnd()                    { m_Reader.GoToCurrentSnapshotLineEnd(); }

        /// <summary>
        /// With untilChange set, a reader already on a token with tokenId returns that token
        /// without moving; otherwise the reader advances to the next match. On failure tokenAt is a
        /// default range.
        /// </summary>
        public bool TryGoToToken(bool untilChange, int tokenId, out TextPositionRange tokenAt)
        {
            bool result;
            if (untilChange && m_Reader.Token != null && m_Reader.Token.Id == tokenId)
                result = true;
            else
                result = m_Reader.GoToNextTokenWithId(tokenId);

            tokenAt      = (result == false) ? new TextPositionRange() : m_Reader.Token.PositionRange;

            return result;
        }

        public bool TryGoToNextTokenExcluding(bool untilChange, int[] tokenIds, out TextPositionRange tokenAt, out int tokenId)
        {
            // Accepts any non-null token whose Id is not in tokenIds. For example, with tokenIds
            // {3, 5} and the reader on a token with Id 5, the current token is rejected even with
            // untilChange, so the reader advances to the next token whose Id is neither 3 nor 5.
            Predicate<IToken> tokenPredicate = (token) =>
            {
                if (token != null)
                    return (Array.IndexOf(tokenIds, token.Id) < 0) ? true : false;

                return false;
            };

            bool result = false;
            if (untilChange && tokenPredicate(m_Reader.Token))
                result = true;
            else
                result = m_Reader.GoToNextToken(tokenPredicate);

            if (result == true)
            {
                tokenAt = m_Reader.Token.PositionRange;
                tokenId = m_Reader.Token.Id;
            }
            else
            {
                tokenAt = new TextPositionRange();
                // -1 signals that no token was found.
                tokenId = -1;
            }

            return result;
        }

        public void Reset() { m_Reader = null; }

        private void UpdateReader(TextPosition position)
        {
            if (m_Reader != null)
            {
                // The loop body returns on its first pass, so it works as a single check. The
                // reader is kept only while its snapshot is still the current one, and it is
                // repositioned only when the position differs.
                while (m_Reader.Snapshot == m_Document.CurrentSnapshot)
                {
                    if (m_Reader.Position != position)
                    {
                        m_Reader.Offset = m_Document.CurrentSnapshot.PositionToOffset(position);
                        return;
                    }
                    else
                        return;
                }
            }

            m_Reader = CreateReader(position);
        }

        private ITextSnapshotReader CreateReader(TextPosition position)
        {
            var reader = m_Document.CurrentSnapshot.GetReader(position);

            // Both token load buffer lengths are set to PAGE_SIZE, one million characters.
            reader.Options.DefaultTokenLoadBufferLength = reader.Options.InitialTokenLoadBufferLength = PAGE_SIZE;
            return reader;
        }
    }
}
