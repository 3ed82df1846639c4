/*
 * Finds bracket, comment, preprocessor-region and user-region markers in an editor text snapshot
 * and pairs openings with their closings. GetEnclosers is a character-by-character state machine
 * that tracks strings, comments and line starts and yields markers in document order.
 * GetEnclosersReverse reuses it one logical line at a time to walk backwards. The public finders
 * feed each marker through UpdateNesting, which keeps a stack of pending openings and writes Pair,
 * State and NestingLevel onto the markers. MatchEncloser links a given marker to its partner by
 * running a forward or backward search from that marker's offset.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using ActiproSoftware.Text;

using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    //============================================================================
    internal static class EncloserScanner
    {
        #region Constants ----------------------------------------------------
        const int iPreprocessorDirective = 7;

        #endregion
        #region Fields -------------------------------------------------------

        /// <summary>
        /// Only IsMatch is called on these patterns, so with ExplicitCapture the groups only group;
        /// each directive pattern is anchored so that optional blanks, then '#', must start the
        /// line.
        /// </summary>
        private static readonly Regex PreprocessorOpenRegex = new Regex(@"^\s*#\s*(pragma\s+region)([^/]*?(?=//)|.*)", RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        /// <summary>
        /// A line matching this pattern closes the running preprocessor block and opens a new one
        /// on the same line (see the scanner).
        /// </summary>
        private static readonly Regex PreprocessorSplitRegex = new Regex(@"^\s*#\s*(pragma\s+ennpyne)\b", RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        private static readonly Regex PreprocessorCloseRegex = new Regex(@"^\s*#\s*(pragma\s+endregion)", RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        /// <summary>
        /// On a line that holds a triple-slash comment, the open pattern is tested before the close
        /// pattern.
        /// </summary>
        private static readonly Regex UserRegionOpenRegex = new Regex(@"//", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
        private static readonly Regex UserRegionCloseRegex = new Regex(@"//", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

        #endregion
        #region PublicMethods ------------------------------------------------

        public static List<Encloser> CollectEnclosers(ITextSnapshotReader reader, EncloserKind kind, bool groupComments) {
            List<Encloser> nesting = new List<Encloser>();
            List<Encloser> enclosers = new List<Encloser>();
            foreach (Encloser encloser in GetEnclosers(reader, kind))
            {
                UpdateNesting(encloser, nesting);
                // Count > 1 guarantees that the entry two back, read below, exists.
                if (groupComments && enclosers.Count > 1 &&
                    encloser.Direction == EncloserDirection.Closed)
                    if (encloser.Kind == EncloserKind.SingleLineComment || encloser.Kind == EncloserKind.MultiLineComment ||
                        encloser.Kind == EncloserKind.MixedCommentGroup)
                    {
                        Encloser opening = encloser.Pair;
                        // The last entry is taken to be this comment's opening, so the one before
                        // it is the closing of the preceding comment.
                        Encloser previous = enclosers[enclosers.Count - 2];
                        Encloser previousOpening = previous.Pair;
                        // Only comments whose lines are at most one apart are candidates for
                        // merging.
                        if (opening.Line - previous.Line <= 1)
                            if (previous.Kind == EncloserKind.SingleLineComment || previous.Kind == EncloserKind.MultiLineComment || previous.Kind == EncloserKind.MixedCommentGroup)
                            {
                                // The +1 starts the gap just after the previous closing character,
                                // so only the text between the two comments is checked.
                                int start = reader.Snapshot.PositionToOffset(new TextPosition(previous.Line, previous.Col, false)) + 1;
                                int end = reader.Snapshot.PositionToOffset(new TextPosition(opening.Line, opening.Col, false));
                                // Anything other than whitespace between the comments keeps them
                                // separate.
                                if (reader.Snapshot.GetSubstring(start, end - start).Trim() == "")
                                {
                                    // Relinks the outer ends: this closing now belongs to the
                                    // earlier opening and vice versa, so the inner closing and
                                    // opening drop out.
                                    encloser.Pair = previous.Pair;
                                    previousOpening.Pair = encloser;
                                    // Joining a single-line comment with a multi-line one marks
                                    // both ends as a mixed group.
                                    if (encloser.Kind != previousOpening.Kind)
                                    {
                                        previousOpening.Kind = EncloserKind.MixedCommentGroup;
                                        encloser.Kind = EncloserKind.MixedCommentGroup;
                                    }
                                    // Removes the current opening and then the previous closing,
                                    // leaving the earlier opening directly before the closing
                                    // added below.
                                    enclosers.RemoveAt(enclosers.Count - 1);
                                    enclosers.RemoveAt(enclosers.Count - 1);
                                }
                            }
                    }
                enclosers.Add(encloser);
            }
            return enclosers;
        }

        /// <summary>
        /// Scans forward from the reader's offset, or up to endOffset if one is given. When the
        /// scan starts on an opening, that opening gets nesting level 0, so the first closing that
        /// pairs back to level 0 is its match. A stray closing is returned first.
        /// </summary>
        public static Encloser FindUnbalancedEncloser(ITextSnapshotReader reader, EncloserKind kind, int endOffset = -1) {
            List<Encloser> nesting = new List<Encloser>();
            foreach (Encloser encloser in GetEnclosers(reader, kind, endOffset))
            {
                UpdateNesting(encloser, nesting);
                // A closing that UpdateNesting could not pair is returned at once.
                if (encloser.Direction == EncloserDirection.Closed &&
                    encloser.State != EncloserState.Balanced)
                    return encloser;
                // A balanced closing at level 0 closes the first opening seen in this scan.
                if (encloser.Direction == EncloserDirection.Closed &&
                    encloser.State == EncloserState.Balanced && encloser.NestingLevel == 0)
                    return encloser;
            }
            return null;
        }

        /// <summary>
        /// Mirror of FindUnbalancedEncloser: it walks backwards, treats closings as the nesting
        /// side, and returns the first opening that is stray or balanced at level 0. Comment,
        /// preprocessor and region kinds produce no markers in reverse, so for them it returns
        /// null.
        /// </summary>
        public static Encloser FindPreviousOpenEncloser(ITextSnapshotReader reader, EncloserKind kind) {
            List<Encloser> nesting = new List<Encloser>();
            foreach (Encloser encloser in GetEnclosersReverse(reader, kind))
            {
                // Passing false makes UpdateNesting push closings and pair openings against them.
                UpdateNesting(encloser, nesting, false);
                if (encloser.Direction == EncloserDirection.Open && encloser.State != EncloserState.Balanced)
                {
                    // Leaves the reader on the found opening so the caller can continue from
                    // there.
                    reader.Offset = encloser.GetOffset(reader.Snapshot);
                    return encloser;
                }
                if (encloser.Direction == EncloserDirection.Open &&
                    encloser.State == EncloserState.Balanced && encloser.NestingLevel == 0)
                {
                    reader.Offset = encloser.GetOffset(reader.Snapshot);
                    return encloser;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for a marker with no kind or no position. Otherwise it searches forward
        /// from an opening, or backwards from just past a closing so the closing itself is read
        /// first.
        /// </summary>
        public static Encloser MatchEncloser(Encloser encloser, ITextSnapshot snapshot, EncloserKind kind) {
            if (encloser == null || encloser.Kind == EncloserKind.None || encloser.Line == -1 ||
                encloser.Col == -1)
                return null;

            Encloser match = null;
            // A forward search starts on the opening, which becomes level 0 in
            // FindUnbalancedEncloser.
            if (encloser.Direction == EncloserDirection.Open)
                match = FindUnbalancedEncloser(snapshot.GetReader(encloser.GetOffset(snapshot)), kind);
            else if (encloser.Direction == EncloserDirection.Closed)
                match = FindPreviousOpenEncloser(snapshot.GetReader(encloser.GetOffset(snapshot) + 1), kind);

            // The search builds new marker objects, so a match counts only if its partner has the
            // same kind, line and column as the given marker.
            if (match != null && match.Pair != null)
                if (match.Pair.Kind == encloser.Kind && match.Pair.Line == encloser.Line && match.Pair.Col == encloser.Col)
                {
                    // Relinks the match to the caller's instance instead of the scan's copy, and
                    // marks that instance balanced.
                    match.Pair = encloser;
                    encloser.Pair = match;
                    encloser.State = EncloserState.Balanced;
                    return match;
                }
            return null;
        }

        #endregion
        #region PrivateMethods -----------------------------------------------

        private static IEnumerable<Encloser> GetEnclosers(ITextSnapshotReader reader, EncloserKind kind, int endOffset = -1, bool includeComments = false)
        {
            char previous;
            bool handled;
            bool inComment = false;
            bool lineHasContent = false;
            bool inString = false;
            char quote = '\0';
            char current = '\0';
            TextPosition position;
            string lineText;
            string directive;

            // -1 means scan to the end of the snapshot.
            if (endOffset == -1)
                endOffset = reader.Length;

            while (reader.Offset < endOffset)
            {
                previous = current;
                // Preprocessor directives count only when '#' is the first non-blank character, so
                // this flag resets on each new snapshot line.
                if (reader.IsAtSnapshotLineStart)
                    lineHasContent = false;
                position = reader.Position;
                current = reader.ReadCharacter();

                #region STRING LITERALS
                if (!inComment)
                {
                    // A backslash inside a string consumes the next character, so an escaped quote
                    // cannot end the string.
                    if (inString && current == '\\')
                    {
                        // Clearing current keeps the escaped character from acting as 'previous'
                        // on the next step.
                        current = '\0';
                        reader.ReadCharacter();
                        continue;
                    }

                    if (inString && current == quote && previous != '\\')
                    {
                        inString = false;
                        continue;
                    }

                    // Both double and single quotes open a literal, and only the same quote
                    // character closes it.
                    if (!inString)
                        if (current == '"' || current == '\'')
                        {
                            inString = true;
                            quote = current;
                            continue;
                        }
                }
                #endregion
                if (inString)
                {
                    // An unescaped newline ends a string, so an unterminated literal cannot
                    // swallow the rest of the file.
                    if (current == '\n' && previous != '\\')
                    {
                        inString = false;
                        continue;
                    }
                }
                else
                {
                    #region SINGLE LINE COMMENT, USER DEFINED REGION
                    // The position is that of the second slash, so columns below subtract 1 to
                    // point at the first slash.
                    if (!inComment && IsSingleLineCommentStart(previous, current))
                    {
                        handled = false;
                        // A third slash right after // makes this a candidate user-defined region
                        // line.
                        if (kind.MatchesKinds(EncloserKind.UserDefinedRegion) && reader.PeekCharacter() == '/')
                        {
                            lineText = reader.SnapshotLine.Text;
                            if (UserRegionOpenRegex.IsMatch(lineText))
                            {
                                yield return new Encloser(EncloserKind.UserDefinedRegion, EncloserDirection.Open,
                                    position.Line, position.Character - 1);
                                handled = true;
                            }
                            else if (UserRegionCloseRegex.IsMatch(lineText))
                            {
                                // A region closing is placed at the last character of the
                                // preceding line; the reader then returns to the start of the
                                // current line.
                                reader.GoToPreviousSnapshotLineEnd();
                                position = reader.Position;
                                yield return new Encloser(EncloserKind.UserDefinedRegion, EncloserDirection.Closed,
                                    position.Line, position.Character - 1);
                                reader.GoToNextSnapshotLineStart();
                                handled = true;
                            }
                            lineText = null;
                        }
                        // A plain // comment spans from its first slash to the end of its logical
                        // line, including backslash-continued lines; its closing is placed at that
                        // line's last character.
                        if (kind.MatchesKinds(EncloserKind.SingleLineComment | EncloserKind.MixedCommentGroup) && !handled)
                        {
                            yield return new Encloser(EncloserKind.SingleLineComment, EncloserDirection.Open,
                                position.Line, position.Character - 1);
                            GoToLogicalLineEnd(reader);
                            position = reader.Position;
                            yield return new Encloser(EncloserKind.SingleLineComment, EncloserDirection.Closed,
                                position.Line, position.Character - 1);
                        }
                        // The rest of the comment line is skipped whatever kinds were requested,
                        // so brackets inside it are never reported.
                        GoToLogicalLineEnd(reader);
                        reader.GoToNextSnapshotLineStart();
                        current = '\0';
                        continue;
                    }
                    #endregion

                    #region MULTILINE AND NESTED COMMENTS
                    if ((inComment | includeComments) && IsMultiLineCommentEnd(previous, current))
                    {
                        inComment = false;
                        if (kind.MatchesKinds(EncloserKind.MultiLineComment | EncloserKind.MixedCommentGroup))
                        {
                            yield return new Encloser(EncloserKind.MultiLineComment, EncloserDirection.Closed,
                                position.Line, position.Character);
                        }
                        current = '\0';
                        continue;
                    }

                    if ((!inComment | includeComments) && IsMultiLineCommentStart(previous, current))
                    {
                        inComment = true;
                        if (kind.MatchesKinds(EncloserKind.MultiLineComment | EncloserKind.MixedCommentGroup))
                        {
                            yield return new Encloser(EncloserKind.MultiLineComment, EncloserDirection.Open,
                                position.Line, position.Character - 1);
                        }
                        current = '\0';
                        continue;
                    }
                    #endregion
                }

                #region PREPROCESSOR
                // Only a '#' before any other non-blank character on the line is taken as a
                // directive.
                if (kind.MatchesKinds(EncloserKind.Preprocessor) && !inComment && !lineHasContent)
                {
                    if (current == '#')
                    {
                        directive = reader.SnapshotLine.Text;
                        if (PreprocessorOpenRegex.IsMatch(directive))
                        {
                            // An opening directive is reported at the '#' column, and the rest of
                            // its line is skipped.
                            yield return new Encloser(EncloserKind.Preprocessor, EncloserDirection.Open,
                                position.Line, position.Character);
                            reader.GoToNextSnapshotLineStart();
                            current = '\0';
                            continue;
                        }
                        else if (PreprocessorSplitRegex.IsMatch(directive))
                        {
                            // The split yields a closing at the last character of the previous
                            // line, then an opening at this '#'.
                            reader.GoToPreviousSnapshotLineEnd();
                            TextPosition end = reader.Position;

                            yield return new Encloser(EncloserKind.Preprocessor, EncloserDirection.Closed,
                                end.Line, end.Character - 1);
                            yield return new Encloser(EncloserKind.Preprocessor, EncloserDirection.Open,
                                position.Line, position.Character);
                            // The first move returns from the previous line's end to this line's
                            // start; the second skips the directive line.
                            reader.GoToNextSnapshotLineStart();
                            reader.GoToNextSnapshotLineStart();
                            current = '\0';
                            continue;
                        }
                        else if (PreprocessorCloseRegex.IsMatch(directive))
                        {
                            // A closing directive is placed at the end of the previous line, so
                            // the block ends before the directive text.
                            reader.GoToPreviousSnapshotLineEnd();
                            position = reader.Position;

                            yield return new Encloser(EncloserKind.Preprocessor, EncloserDirection.Closed,
                                position.Line, position.Character - 1);
                            reader.GoToNextSnapshotLineStart();
                            reader.GoToNextSnapshotLineStart();
                            current = '\0';
                            continue;
                        }
                        directive = null;
                    }
                }
                #endregion

                // Any non-blank character, including a bracket, ends the window in which a
                // directive is recognised on this line.
                if (!lineHasContent && !char.IsWhiteSpace(current))
                    lineHasContent = true;

                // Brackets are reported only outside strings and comments, one marker per
                // character at its own position.
                if (!inComment && !inString &&
                    IsEncloserCharacter(current, kind))
                {
                    yield return new Encloser(current, -1, -1) { Line = position.Line, Col = position.Character };
                }
                position = new TextPosition();
            }
        }

        #region GetEnclosersReverse ------------------------------------------

        /// <summary>
        /// Walks backwards one logical line at a time and yields that line's markers last-to-first.
        /// It yields nothing at all when the requested kinds include comment, preprocessor or
        /// region kinds.
        /// </summary>
        private static IEnumerable<Encloser> GetEnclosersReverse(ITextSnapshotReader reader, EncloserKind kind)
        {
            if (kind.MatchesKinds(EncloserKind.SingleLineComment | EncloserKind.MultiLineComment | EncloserKind.MixedCommentGroup | EncloserKind.Preprocessor | EncloserKind.UserDefinedRegion))
                yield break;

            bool inComment = false;
            char previous = '\0';
            List<Encloser> enclosers = new List<Encloser>(16);

            while (!reader.IsAtSnapshotStart)
            {
                while (inComment && !reader.IsAtSnapshotStart)
                {
                    char character = reader.ReadCharacterReverse();

                    // Arguments are swapped because reading in reverse gives the later character
                    // first: this tests for '/' followed by '*'.
                    if (IsMultiLineCommentStart(character, previous))
                    {
                        inComment = false;
                        previous = '\0';
                        break;
                    }

                    previous = character;
                }

                // The forward pass for this line ends here, at the reader's current offset.
                int endOffset = reader.Offset;

                reader.GoToCurrentSnapshotLineStart();
                int lineStart = reader.Offset;
                // Offset minus 2 is the last character before the previous line break; a backslash
                // there means the previous line continues into this one, so the start moves back
                // to include it.
                while (reader.Offset > 2)
                {
                    reader.Offset -= 2;
                    if (reader.Character != '\\')
                        break;
                    reader.GoToCurrentSnapshotLineStart();
                    lineStart = reader.Offset;
                }

                reader.Offset = lineStart;
                enclosers.Clear();
                // MultiLineComment is always added and comment markers are honoured
                // unconditionally, so the loop below can see where comments begin and end on this
                // stretch.
                foreach (Encloser encloser in GetEnclosers(reader, kind | EncloserKind.MultiLineComment, endOffset, true))
                    enclosers.Add(encloser);

                int index;
                for (index = 0; index < enclosers.Count; index++)
                {
                    if (enclosers[index].Kind == EncloserKind.MultiLineComment &&
                        enclosers[index].Direction == EncloserDirection.Open)
                        break;

                    if (enclosers[index].Kind == EncloserKind.MultiLineComment &&
                        enclosers[index].Direction == EncloserDirection.Closed)
                    {
                        inComment = true;
                        enclosers.RemoveRange(0, index);
                        break;
                    }
                }

                // Reverse order gives the caller markers as if read backwards. Comment markers are
                // only used for bookkeeping and are not yielded.
                for (index = enclosers.Count - 1; index >= 0; index--)
                {
                    if (enclosers[index].Kind == EncloserKind.MultiLineComment)
                        continue;

                    yield return (enclosers[index]);
                }

                // Steps onto the line break before this line, so the next pass handles the
                // previous line.
                reader.Offset = Math.Max(lineStart - 1, 0);
            }
        }

        #endregion

        #region Private methods ----------------------------------------------

        /// <summary>
        /// Moves to the end of the current line, and on past each line whose last character is a
        /// backslash, so a continued line is handled as one.
        /// </summary>
        private static void GoToLogicalLineEnd(ITextSnapshotReader reader)
        {
            reader.GoToCurrentSnapshotLineEnd();
            while (!reader.IsAtSnapshotEnd)
            {
                if (reader.PeekCharacterReverse() != '\\')
                    break;
                reader.GoToNextSnapshotLineEnd();
            }
        }

        /// <summary>
        /// Keeps a stack of unpaired openings. In reverse mode (isForward false) closings play the
        /// opening role. An opening gets the current depth as its nesting level.
        /// </summary>
        private static void UpdateNesting(Encloser encloser, List<Encloser> nesting, bool isForward = true)
        {
            EncloserDirection openDirection = isForward ? EncloserDirection.Open : EncloserDirection.Closed;
            if (encloser.Direction == openDirection)
            {
                encloser.NestingLevel = nesting.Count;
                nesting.Add(encloser);
                return;
            }

            // Region and preprocessor openings cannot be closed by an inner kind: a region on top
            // is dropped for any non-region marker, and a preprocessor block is dropped for
            // anything but a preprocessor or region marker. Dropped entries become unbalanced with
            // level -1.
            while (nesting.Count > 0 &&
                   (nesting[nesting.Count - 1].Kind == EncloserKind.UserDefinedRegion && encloser.Kind != EncloserKind.UserDefinedRegion ||
                    nesting[nesting.Count - 1].Kind == EncloserKind.Preprocessor && encloser.Kind != EncloserKind.Preprocessor && encloser.Kind != EncloserKind.UserDefinedRegion))
            {
                nesting[nesting.Count - 1].NestingLevel = -1;
                nesting[nesting.Count - 1].State = EncloserState.Unbalanced;
                nesting.RemoveAt(nesting.Count - 1);
            }

            // Pairing requires an exact kind match: a '}' with a '[' on top does not pair.
            if (nesting.Count != 0 && nesting[nesting.Count - 1].Kind == encloser.Kind)
            {
                Encloser opening = nesting[nesting.Count - 1];
                nesting.RemoveAt(nesting.Count - 1);
                opening.Pair = encloser;
                encloser.Pair = opening;
                opening.State = EncloserState.Balanced;
                encloser.State = EncloserState.Balanced;
                encloser.NestingLevel = opening.NestingLevel;
                return;
            }

            // An unmatched bracket invalidates every pending opening. For "( [ }", the '}' leaves
            // '(', '[' and '}' all unbalanced. An unmatched region or preprocessor closing leaves
            // the stack untouched.
            encloser.State = EncloserState.Unbalanced;
            encloser.NestingLevel = -1;
            if (encloser.Kind == EncloserKind.Preprocessor || encloser.Kind == EncloserKind.UserDefinedRegion)
                return;

            for (int index = 0; index < nesting.Count; index++)
            {
                nesting[index].NestingLevel = -1;
                nesting[index].State = EncloserState.Unbalanced;
            }
            nesting.Clear();
        }

        /// <summary>
        /// Tests the character against each bracket family that the requested kind includes;
        /// several families can be requested at once.
        /// </summary>
        private static bool IsEncloserCharacter(char character, EncloserKind kind)
        {
            if (kind.MatchesKinds(EncloserKind.CurlyBrace))
                switch (character)
                {
                    case '{':
                    case '}':
                        return true;
                }
            if (kind.MatchesKinds(EncloserKind.SquareBrace))
                switch (character)
                {
                    case '[':
                    case ']':
                        return true;
                }
            if (kind.MatchesKinds(EncloserKind.Paranthesis))
            {
                if (character == '(')
                    return true;
                if (character == ')')
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The first argument is the earlier character in text order.
        /// </summary>
        private static bool IsMultiLineCommentStart(char first, char second) { return first == '/' && second == '*'; }

        private static bool IsMultiLineCommentEnd(char first, char second) { return first == '*' && second == '/'; }

        private static bool IsSingleLineCommentStart(char first, char second) { return first == '/' && second == '/'; }

        #endregion
        #endregion
    }
}
