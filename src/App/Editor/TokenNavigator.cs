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

        private ITextSnapshotReader m_Reader;
        private ITextDocument      m_Document;


        public TokenNavigator(ITextDocument document) { m_Document = document; }

        public void MoveTo(TextPosition position)      { this.UpdateReader(position); }
        public void MoveToLineEnd()                    { m_Reader.GoToCurrentSnapshotLineEnd(); }

        public bool TryGoToToken(bool untilChange, int tokenId, out TextPositionRange tokenAt)
        {
            bool __result;
            if (untilChange && m_Reader.Token != null && m_Reader.Token.Id == tokenId)
                __result = true;
            else
                __result = m_Reader.GoToNextTokenWithId(tokenId);

            tokenAt      = (__result == false) ? new TextPositionRange() : m_Reader.Token.PositionRange;

            return __result;
        }

        public bool TryGoToNextTokenExcluding(bool untilChange, int[] tokenIds, out TextPositionRange tokenAt, out int tokenId)
        {
            Predicate<IToken> __tokenPredicate = (__token) =>
            {
                if (__token != null)
                    return (Array.IndexOf(tokenIds, __token.Id) < 0) ? true : false;

                return false;
            };

            bool __result = false;
            if (untilChange && __tokenPredicate(m_Reader.Token))
                __result = true;
            else
                __result = m_Reader.GoToNextToken(__tokenPredicate);

            if (__result == true)
            {
                tokenAt = m_Reader.Token.PositionRange;
                tokenId = m_Reader.Token.Id;
            }
            else
            {
                tokenAt = new TextPositionRange();
                tokenId = -1;
            }

            return __result;
        }

        public void Reset() { m_Reader = null; }

        private void UpdateReader(TextPosition position)
        {
            if (m_Reader != null)
            {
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
            var __reader = m_Document.CurrentSnapshot.GetReader(position);

            __reader.Options.DefaultTokenLoadBufferLength = __reader.Options.InitialTokenLoadBufferLength = PAGE_SIZE;
            return __reader;
        }
    }
}
