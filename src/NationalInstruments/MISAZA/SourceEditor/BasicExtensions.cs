/*
 * Provides extension helpers over the ActiproSoftware SyntaxEditor text, tagging and outlining
 * APIs, plus a static class of editor classification types. The text helpers work on single
 * values: the net length of a text change, a terminator string mapped to a LineTerminator, a
 * line's indentation column, a tag range overlapping a line, and a tagger cached in a document's
 * properties. The view helpers collect the editor's split views, so selection events can be
 * suspended and resumed across all of them, and they clip the current selection to one line. The
 * outlining helpers walk the node tree. FindOutliningNodeChildForLine's binary search, which
 * returns a child index or the complement of an insertion point, drives the recursive
 * FindPrevOutliningNodeBoundary and FindNextOutliningNodeBoundary. MISAZAClassificationTypes
 * creates each classification type on the first read of its property and caches it in a static
 * field; GetClassificationType resolves a type by property name through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;
using App.Editor;

namespace NationalInstruments.MISAZA.SourceEditor
{
    public static class BasicExtensions
    {
        /// <summary>
        /// Adds every operation's insertion length and subtracts its deletion length, giving the
        /// net change in document length. For example, one operation that inserts 5 and deletes 2
        /// and a second that deletes 3 give 5 - 2 - 3 = 0. A change with no operations also gives
        /// 0.
        /// </summary>
        public static int CountLengthChange(this ITextChange textChange)
        {
            var lengthChange = 0;
            foreach (ITextChangeOperation op in textChange.Operations)
            {
                lengthChange += op.InsertionLength;
                lengthChange -= op.DeletionLength;
            }

            return lengthChange;
        }

        /// <summary>
        /// Only the three exact strings "\r\n", "\n" and "\r" are mapped. The dictionary indexer
        /// throws KeyNotFoundException for any other string, including "\n\r" or an empty string,
        /// and ArgumentNullException for null. The dictionary is rebuilt on every call.
        /// </summary>
        public static LineTerminator ToActiproLineTerminator(this string lineTerminator)
        {
            var lineTerminators = new Dictionary<string, LineTerminator>
            {
                { "\r\n", LineTerminator.CarriageReturnNewline },
                { "\n", LineTerminator.Newline },
                { "\r", LineTerminator.CarriageReturn }
            };
            return lineTerminators[lineTerminator];
        }

        /// <summary>
        /// Queries all four split placements and keeps only those that currently exist, so the
        /// result holds between zero and four views. They are always ordered top-right, top-left,
        /// bottom-left, bottom-right. A new list is returned on each call, so callers may change it
        /// without affecting the editor.
        /// </summary>
        public static ICollection<IEditorView> GetEditorViews(this SyntaxEditor editor)
        {
            List<IEditorView> views = new List<IEditorView>();
            IEditorView topRightView = editor.GetView(EditorViewPlacement.TopRight);
            IEditorView topLeftView = editor.GetView(EditorViewPlacement.TopLeft);
            IEditorView bottomLeftView = editor.GetView(EditorViewPlacement.BottomLeft);
            IEditorView bottomRightView = editor.GetView(EditorViewPlacement.BottomRight);

            if (topRightView != null)
                views.Add(topRightView);
            if (topLeftView != null)
                views.Add(topLeftView);
            if (bottomLeftView != null)
                views.Add(bottomLeftView);
            if (bottomRightView != null)
                views.Add(bottomRightView);

            return views;
        }

        /// <summary>
        /// Suspends selection events on each view that exists at the time of the call. The set of
        /// views is queried again by ResumeEditorViewSelectionEvents, so a view added or removed
        /// between the two calls is not paired up.
        /// </summary>
        public static void SuspendEditorViewSelectionEvents(this SyntaxEditor syntaxEditor)
        {
            foreach (var view in syntaxEditor.GetEditorViews())
                view.SuspendSelectionEvents();
        }

        /// <summary>
        /// Resumes selection events on the views that exist now, passing false to
        /// ResumeSelectionEvents on each one.
        /// </summary>
        public static void ResumeEditorViewSelectionEvents(this SyntaxEditor syntaxEditor)
        {
            foreach (var view in syntaxEditor.GetEditorViews())
                view.ResumeSelectionEvents(false);
        }
        
        /// <summary>
        /// Subtracting the line's start offset turns the document offset of the first
        /// non-whitespace character into an index within the line. For example, a line starting at
        /// offset 100 whose first visible character is at 103 gives 3. That index, the line text
        /// and the document's tab size are passed to TextUtilities.GetVisualColumn.
        /// </summary>
        public static int GetExpandedColumnOfFirstNonWhiteSpaceCharacter(this ITextSnapshotLine line)
        {
            var firstNonWhitespaceColumn = line.FirstNonWhitespaceCharacterOffset - line.StartOffset;
            return TextUtilities.GetVisualColumn(
                line.Text,
                firstNonWhitespaceColumn,
                line.Snapshot.Document.TabSize);
        }

        /// <summary>
        /// Scans the collection in order and returns the first range that, translated to the line's
        /// snapshot, equals or overlaps the line's range. It returns null when none match.
        /// Translation is needed because each range may belong to an older snapshot version. The
        /// equality test comes first, so an identical range matches whatever OverlapsWith returns
        /// for it.
        /// </summary>
        public static TagVersionRange<TTag> GetTagVersionRangeFromSnapshotLine<TTag>(
            this IEnumerable<TagVersionRange<TTag>> collection,
            ITextSnapshotLine snapshotLine) where TTag : class, ITag
        {
            TextSnapshotRange snapshotLineRange = snapshotLine.SnapshotRange;
            foreach (var versionRange in collection)
            {
                TextSnapshotRange translatedRange = versionRange.VersionRange.Translate(snapshotLine.Snapshot);
                if (translatedRange == snapshotLineRange || translatedRange.OverlapsWith(snapshotLineRange))
                    return versionRange;
            }

            return null;
        }

        /// <summary>
        /// Looks first in the document's property bag under the tagger type. Only when that lookup
        /// fails and ensureCreated is true does it ask the language's CodeDocumentTaggerProvider
        /// for a tagger. With ensureCreated false, a missing tagger gives null. The 'as' cast also
        /// gives null if the provider returns a tagger of a different type.
        /// </summary>
        public static TTagger GetTagger<TTagger, TTag>(this IEditorDocument document, bool ensureCreated) where TTagger : class, ITagger<TTag> where TTag : ITag
        {
            TTagger tagger = null;
            if (!document.Properties.TryGetValue(typeof(TTagger), out tagger) && ensureCreated)
                tagger = document.Language.GetService<CodeDocumentTaggerProvider<TTagger>>().GetTagger<TTag>(document) as TTagger;

            return tagger;
        }

        /// <summary>
        /// Removes each given item from the collection; items that are not in the collection are
        /// passed over, because ICollection.Remove returns false for them.
        /// </summary>
        public static void RemoveItems<T>(this ICollection<TagVersionRange<T>> collection, IEnumerable<TagVersionRange<T>> items) where T : ITag
        {
            foreach (var item in items)
                collection.Remove(item);
        }

        /// <summary>
        /// Clips the current selection to one line and returns that line's part of it as a position
        /// range. It uses the normalized range, so the start always comes before the end, whichever
        /// way the user dragged. Selection modes other than the two handled here, and block-mode
        /// lines outside the selection, get the default TextPositionRange.
        /// </summary>
        public static TextPositionRange GetSelectionPositionRangeForLine(this IEditorView view, int line)
        {
            TextPositionRange result = new TextPositionRange();

            ITextSnapshot snapshot = view.CurrentSnapshot;
            TextPositionRange selectionRange = view.Selection.PositionRange.NormalizedTextPositionRange;
            switch (view.Selection.Mode)
            {
                case SelectionModes.ContinuousStream:
                {
                    int startCharacter = line == selectionRange.StartPosition.Line
                        ? selectionRange.StartPosition.Character
                        : 0;
                    int endCharacter = line == selectionRange.EndPosition.Line
                        ? selectionRange.EndPosition.Character
                        : snapshot.Lines[line].Length;
                    result = new TextPositionRange(line, startCharacter, line, endCharacter);
                    break;
                }
                case SelectionModes.Block:
                    if (line >= selectionRange.StartPosition.Line && line <= selectionRange.EndPosition.Line)
                    {
                        var selectionRanges = view.Selection.GetTextRanges();
                        var index = line - selectionRange.StartPosition.Line;
                        result = snapshot.TextRangeToPositionRange(selectionRanges[index]);
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Prefers a node that starts within the line, from the line's start through its
        /// terminator, and takes the first non-null one. Otherwise it searches down from the root
        /// for the node containing the line's start offset. A result that is the root itself is
        /// reported as null, so callers only ever get a real region. A null list of starting nodes
        /// also returns null.
        /// </summary>
        public static IOutliningNode FindOutliningNodeForLine(this IOutliningManager outliningManager, ITextSnapshotLine line)
        {
            var nodes = outliningManager.GetStartingNodes(new TextSnapshotRange(line.Snapshot, line.StartOffset,
                line.EndOffsetIncludingLineTerminator));
            if (nodes == null)
                return null;

            IOutliningNode result = nodes.FirstOrDefault(x => x != null);
            if (result == null && outliningManager.RootNode != null)
            {
                result = outliningManager.RootNode.FindNodeRecursive(line.StartOffset);
                if (result != null && result.IsRoot)
                    result = null;
            }

            return result;
        }

        /// <summary>
        /// Finds the nearest outlining boundary, either a node start or a node end, above the given
        /// line. It searches only inside expanded nodes. isOnNodeEnd is set to true only when the
        /// boundary is an expanded node's end and is never reset, so the caller's starting value
        /// stands when a node start is returned.
        /// </summary>
        public static IOutliningNode FindPrevOutliningNodeBoundary(this IOutliningNode currentNode, int line, ref bool isOnNodeEnd)
        {
            // The root covers the whole document, so it skips these range checks and is never
            // returned itself.
            if (!currentNode.IsRoot)
            {
                var range = currentNode.SnapshotRange;
                // When a node ends above the line, its end is the nearest boundary within it. The
                // end counts only if the node is expanded; a collapsed node is reported with
                // isOnNodeEnd untouched.
                if (range.EndLine.Index < line)
                {
                    if (!currentNode.IsCollapsed)
                        isOnNodeEnd = true;

                    return currentNode;
                }

                range = currentNode.SnapshotRange;
                // A node that starts on or after the line holds no boundary above it, so the
                // search falls back to the caller.
                if (range.StartLine.Index >= line)
                    return null;
            }

            if (!currentNode.IsCollapsed && currentNode.Count > 0)
            {
                IOutliningNode result = null;

                var childIndex = currentNode.FindOutliningNodeChildForLine(line);

                if (childIndex >= 0)
                {
                    // The child containing the line is searched first. If it yields nothing, the
                    // previous sibling's end is the next candidate above.
                    result = FindPrevOutliningNodeBoundary(currentNode[childIndex], line, ref isOnNodeEnd);
                    if (result == null && childIndex > 0)
                        result = FindPrevOutliningNodeBoundary(currentNode[childIndex - 1], line, ref isOnNodeEnd);
                }
                else
                {
                    var exactIndex = ~childIndex - 1;
                    if (exactIndex >= 0)
                    {
                        result = FindPrevOutliningNodeBoundary(currentNode[exactIndex], line, ref isOnNodeEnd);
                    }
                }

                if (result != null)
                    return result;
            }

            // No child boundary lies closer, so this node's own start line, if it is above the
            // line, is the answer; isOnNodeEnd is left as it was.
            if (!currentNode.IsRoot)
            {
                var range = currentNode.SnapshotRange;
                if (range.StartLine.Index < line)
                    return currentNode;
            }

            return null;
        }

        /// <summary>
        /// Mirror of FindPrevOutliningNodeBoundary, looking below the line. A node starting after
        /// the line returns its start. A node ending on or before the line gives nothing. Children
        /// of an expanded node are searched before the node's own end, which is returned with
        /// isOnNodeEnd set to true.
        /// </summary>
        public static IOutliningNode FindNextOutliningNodeBoundary(this IOutliningNode currentNode, int line, ref bool isOnNodeEnd)
        {
            if (!currentNode.IsRoot)
            {
                var range = currentNode.SnapshotRange;
                if (range.StartLine.Index > line)
                    return currentNode;

                range = currentNode.SnapshotRange;
                if (range.EndLine.Index <= line)
                    return null;
            }

            if (!currentNode.IsCollapsed && currentNode.Count > 0)
            {
                IOutliningNode result = null;
                var childIndex = currentNode.FindOutliningNodeChildForLine(line);

                if (childIndex >= 0)
                {
                    result = FindNextOutliningNodeBoundary(currentNode[childIndex], line, ref isOnNodeEnd);
                    // If the child containing the line has no later boundary inside it, the next
                    // sibling is tried; its start lies below the line.
                    if (result == null && childIndex < currentNode.Count - 1)
                        result = FindNextOutliningNodeBoundary(currentNode[childIndex + 1], line, ref isOnNodeEnd);
                }
                else
                {
                    // The complement is already the index of the first child starting after the
                    // line. A value equal to Count means no child lies below.
                    var exactIndex = ~childIndex;
                    if (exactIndex < currentNode.Count)
                        result = FindNextOutliningNodeBoundary(currentNode[exactIndex], line, ref isOnNodeEnd);
                }

                if (result != null)
                    return result;
            }

            // Collapsed nodes are skipped here as in the descent above, so a hidden region's end
            // is never reported as a boundary.
            if (!currentNode.IsRoot && !currentNode.IsCollapsed)
            {
                var range = currentNode.SnapshotRange;
                if (range.EndLine.Index > line)
                {
                    isOnNodeEnd = true;
                    return currentNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Binary search over the node's children by line. The children must be in line order and
        /// must not overlap. It returns the index of the child whose start-to-end lines include the
        /// line. Otherwise it returns the bitwise complement of the index of the first child
        /// starting after the line, which is always negative. A node with no children returns ~0,
        /// which is -1.
        /// </summary>
        public static int FindOutliningNodeChildForLine(this IOutliningNode node, int line)
        {
            int left = 0;
            int right = node.Count - 1;
            while (left <= right)
            {
                var index = (left + right) / 2;
                TextSnapshotRange range = node[index].SnapshotRange;

                if (range.StartLine.Index <= line && line <= range.EndLine.Index)
                    return index;

                if (line < range.StartLine.Index)
                    right = index - 1;
                else
                    left = index + 1;
            }

            return ~left;
        }

        /// <summary>
        /// With allDescendends false, only this node changes state. When collapsing, descendants
        /// are collapsed first, children before parents, and the node itself last. When expanding,
        /// the node opens first and then its descendants, parents before children.
        /// </summary>
        public static void SetOutliningNodeState(this IOutliningNode node, bool isCollapsed, bool allDescendends)
        {
            if (isCollapsed)
            {
                if (allDescendends)
                {
                    for (int i = 0; i < node.Count; i++)
                        SetOutliningNodeState(node[i], isCollapsed, true);
                }

                node.IsCollapsed = true;
            }
            else
            {
                node.IsCollapsed = false;

                if (allDescendends)
                {
                    for (int i = 0; i < node.Count; i++)
                        SetOutliningNodeState(node[i], isCollapsed, true);
                }
            }
        }
        
        /// <summary>
        /// Moves the reader to the start of the following line and then to that line's end, leaving
        /// it at the end of the next line rather than the current one.
        /// </summary>
        public static void GoToNextSnapshotLineEnd(this ITextSnapshotReader reader)
        {
            reader.GoToNextSnapshotLineStart();
            reader.GoToCurrentSnapshotLineEnd();
        }
    }

    //------------------------------------------------------------------
    #region MISAZAClassificationTypes

    /// <summary>
    /// Contains the classification policy definitions for the application's IClassificationType instances.
    /// </summary>
    public static class MISAZAClassificationTypes
    {
        #region Private Data Members

        /// <summary>
        /// Backing fields for the properties below. Each stays null until its property is first
        /// read, then holds the single instance that property returns from then on. A name passed
        /// to GetClassificationType must match a public property name exactly, including case. A
        /// name with no matching property gets a new, uncached ClassificationType on every call.
        /// </summary>
        private static IClassificationType plainText = null;

        // User Tokens
        private static IClassificationType keyword = null;
        private static IClassificationType identifier = null;
        private static IClassificationType integerNumber = null;
        /// <summary>
        /// Backs the Operator property.
        /// </summary>
        private static IClassificationType operatorTokenType = null;
        private static IClassificationType realNumber = null;
        /// <summary>
        /// Backs the String property.
        /// </summary>
        private static IClassificationType string_ = null;
        private static IClassificationType documentComment = null;
        private static IClassificationType comment = null;
        private static IClassificationType preprocessorKeyword = null;
        private static IClassificationType delimiterMatching = null;

        // UI
        private static IClassificationType userDefinedToken = null;
        private static IClassificationType lineNumbers = null;
		private static IClassificationType indicatorMargin = null;
        private static IClassificationType dimmedText = null;
        private static IClassificationType breakpointDisabled = null;
		private static IClassificationType breakpointEnabled = null;
		private static IClassificationType breakpointConditional = null;
		private static IClassificationType breakpointFrame = null;
		private static IClassificationType bookmarkEnabled = null;
		private static IClassificationType visibleWhitespace = null;
        private static IClassificationType currentExecutionHighlight = null;
        private static IClassificationType suspendedExecutionHighlight = null;
        private static IClassificationType errorHighlight = null;
        private static IClassificationType warningHighlight = null;
        private static IClassificationType wordHighlight = null;
        private static IClassificationType semanticHighlight = null;
		private static IClassificationType errorSquiggle = null;
		private static IClassificationType warningSquiggle = null;
        private static IClassificationType noteSquiggle = null;
        #endregion

        /// <summary>
        /// Gets the IClassificationType instance names should match the property names in this class
        /// </summary>
        /// <param name="type">The IClassificationType property name that we want to find the corresponding IClassificationType</param>
        /// <returns>IClassificationType; a name that is no property here gets a new type keyed by that name</returns>
        public static IClassificationType GetClassificationType(string type) => typeof(MISAZAClassificationTypes).GetProperty(type)?.GetValue(null) as IClassificationType ?? new ClassificationType(type);
		
        #region Properties

        #region PlainText

        /// <summary>
		/// Gets the default text classification type.
		/// </summary>
        public static IClassificationType PlainText
        {
            // Creates the type from the editor's resource key on the first read and returns the
            // same instance afterwards. Reading this property directly or through
            // GetClassificationType("PlainText") yields the same object.
            get
            {
                if (plainText == null)
                    plainText = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper.EditorClassificationTypeResourceKeys.PlainText);
                return plainText;
            }
        }

        #endregion

        #region Keywords

        /// <summary>
        /// Gets the keyword classification type.
        /// </summary>
        public static IClassificationType Keyword
        {
            get
            {
                if (keyword == null)
                    keyword = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper.EditorClassificationTypeResourceKeys.Keyword);
                return keyword;
            }
        }

        #endregion

        #region Identifiers

        /// <summary>
        /// Gets the identifier classification type.
        /// </summary>
        public static IClassificationType Identifier
        {
            get
            {
                if (identifier == null)
                    identifier = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper.EditorClassificationTypeResourceKeys.Identifier);
                return identifier;
            }
        }

        #endregion

        #region Operators

        /// <summary>
        /// Gets the operator classification type.
        /// </summary>
        public static IClassificationType Operator
        {
            get
            {
                if (operatorTokenType == null)
                    operatorTokenType = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper.EditorClassificationTypeResourceKeys.Operator);
                return operatorTokenType;
            }
        }

        #endregion

        #region IntegerNumbers

        /// <summary>
        /// Gets the integer number classification type.
        /// </summary>
        public static IClassificationType IntegerNumber
        {
            get
            {
                if (integerNumber == null)
                    integerNumber = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper.EditorClassificationTypeResourceKeys.IntegerNumber);
                return integerNumber;
            }
        }

        #endregion

        #region RealNumbers

        /// <summary>
        /// Gets the real number classification type.
        /// </summary>
        public static IClassificationType RealNumber
        {
            get
            {
                // Created from the RealNumber resource key, separately from the IntegerNumber
                // instance.
                if (realNumber == null)
                    realNumber = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.RealNumber);
                return realNumber;
            }
        }

        #endregion

        #region Strings

        /// <summary>
        /// Gets the string classification type.
        /// </summary>
        public static IClassificationType String
        {
            get
            {
                if (string_ == null)
                    string_ = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.String);
                return string_;
            }
        }

        #endregion

        #region Document Comments

        /// <summary>
        /// Gets the documentation comment classification type.
        /// </summary>
        public static IClassificationType DocumentComment
        {
            get
            {
                // Built from the String resource key, like the String property, but cached in its
                // own field, so the two are distinct instances.
                if (documentComment == null)
                    documentComment = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.String);
                return documentComment;
            }
        }

        #endregion

        #region Comments

        /// <summary>
        /// Gets the comment classification type.
        /// </summary>
        public static IClassificationType Comment
        {
            get
            {
                if (comment == null)
                    comment = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper.EditorClassificationTypeResourceKeys.Comment);
                return comment;
            }
        }

        #endregion

        #region PreprocessorKeyword

        /// <summary>
        /// Gets the preprocessor keyword classification type.
        /// </summary>
        public static IClassificationType PreprocessorKeyword
        {
            get
            {
                if (preprocessorKeyword == null)
                    preprocessorKeyword = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.PreprocessorKeyword);
                return preprocessorKeyword;
            }
        }
        #endregion

        #region DelimiterMatching

        /// <summary>
        /// Gets the delimiter matching classification type.
        /// </summary>
        public static IClassificationType DelimiterMatching
        {
            get
            {
                if (delimiterMatching == null)
                    delimiterMatching = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.DelimiterMatching);
                return delimiterMatching;
            }
        }
        #endregion

        #region UserDefinedToken

        /// <summary>
        /// Gets the user-defined token classification type.
        /// </summary>
        public static IClassificationType UserDefinedToken
        {
            get
            {
                // Created from the IdentifierTokenType resource key, which is separate from the
                // Identifier key used above.
                if (userDefinedToken == null)
                    userDefinedToken = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.IdentifierTokenType);
                return userDefinedToken;
            }
        }

        #endregion

        #region LineNumbers

        /// <summary>
        /// Gets the line numbers classification type.
        /// </summary>
        public static IClassificationType LineNumbers
        {
            get
            {
                if (lineNumbers == null)
                    lineNumbers = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.LineNumbers);
                return lineNumbers;
            }
        }

        #endregion

        #region IndicatorMargin

        /// <summary>
        /// Gets the indicator margin classification type.
        /// </summary>
        public static IClassificationType IndicatorMargin
        {
            get
            {
                if (indicatorMargin == null)
                    indicatorMargin = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.IndicatorMargin);
                return indicatorMargin;
            }
        }

        #endregion

        #region DimmedText

        /// <summary>
        /// Gets the dimmed text classification type.
        /// </summary>
        public static IClassificationType DimmedText
        {
            get
            {
                // Built from the Keyword resource key, like the Keyword property, but a distinct
                // instance cached in its own field.
                if (dimmedText == null)
                    dimmedText = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.Keyword);
                return dimmedText;
            }
        }

        #endregion

        #region BreakpointDisabled

        /// <summary>
        /// Gets the breakpoint disabled classification type.
        /// </summary>
        public static IClassificationType BreakpointDisabled
        {
            get
            {
                // Each breakpoint property is built from a different resource key and kept as its
                // own instance.
                if (breakpointDisabled == null)
                    breakpointDisabled = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlElementNameType);
                return breakpointDisabled;
            }
        }

        #endregion

		#region BreakpointEnabled

		/// <summary>
		/// Gets the breakpoint enabled classification type.
		/// </summary>
        public static IClassificationType BreakpointEnabled
        {
            get
            {
                if (breakpointEnabled == null)
                    breakpointEnabled = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlSCHEMADefinedElementName);
                return breakpointEnabled;
            }
        }

		#endregion

		#region BreakpointConditional

		/// <summary>
		/// Gets the breakpoint conditional classification type.
		/// </summary>
		public static IClassificationType BreakpointConditional
		{
			get
			{
				if (breakpointConditional == null)
					breakpointConditional = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlUserDefinedDTDElementKeyword);
				return breakpointConditional;
			}
		}

		#endregion
		
		#region BreakpointFrame

		/// <summary>
		/// Gets the breakpoint frame classification type.
		/// </summary>
		public static IClassificationType BreakpointFrame
		{
			get
			{
				if (breakpointFrame == null)
					breakpointFrame = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlUserDefinedDTDElementLiteral);
				return breakpointFrame;
			}
		}

		#endregion

		#region BookmarkEnabled

		/// <summary>
		/// Gets the bookmark enabled classification type.
		/// </summary>
		public static IClassificationType BookmarkEnabled
		{
			get
			{
				// BookmarkEnabled, SuspendedExecutionHighlight and WordHighlight all use the
				// XmlQuotedLiteral key. Each getter still creates and caches its own instance.
				if (bookmarkEnabled == null)
					bookmarkEnabled = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlQuotedLiteral);
				return bookmarkEnabled;
			}
		}

		#endregion

        #region VisibleWhitespace

        /// <summary>
        /// Gets the visible whitespace classification type.
        /// </summary>
        public static IClassificationType VisibleWhitespace
        {
            get
            {
                if (visibleWhitespace == null)
                    visibleWhitespace = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.VisibleWhitespace);
                return visibleWhitespace;
            }
        }

        #endregion

        #region CurrentExecutionHighlight

        /// <summary>
        /// Gets the current execution highlight classification type.
        /// </summary>
        public static IClassificationType CurrentExecutionHighlight
        {
            get
            {
                // Created from the XmlProcessingDirective resource key on the first read.
                if (currentExecutionHighlight == null)
                    currentExecutionHighlight = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlProcessingDirective);
                return currentExecutionHighlight;
            }
        }

        #endregion

        #region SuspendedExecutionHighlight

        /// <summary>
        /// Gets the suspended execution highlight classification type.
        /// </summary>
        public static IClassificationType SuspendedExecutionHighlight
        {
            get
            {
                if (suspendedExecutionHighlight == null)
                    suspendedExecutionHighlight = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlQuotedLiteral);
                return suspendedExecutionHighlight;
            }
        }

        #endregion

        #region ErrorHighlight

        /// <summary>
        /// Gets the error highlight classification type.
        /// </summary>
        public static IClassificationType ErrorHighlight
        {
            get
            {
                // ErrorHighlight and ErrorSquiggle both use the Error key but are separate
                // instances, each cached in its own field.
                if (errorHighlight == null)
                    errorHighlight = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.Error);
                return errorHighlight;
            }
        }

        #endregion

        #region WarningHighlight

        /// <summary>
        /// Gets the warning highlight classification type.
        /// </summary>
        public static IClassificationType WarningHighlight
        {
            get
            {
                if (warningHighlight == null)
                    warningHighlight = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlDefinedEntity);
                return warningHighlight;
            }
        }

        #endregion

        #region WordHighlight

        /// <summary>
        /// Gets the word highlight classification type.
        /// </summary>
        public static IClassificationType WordHighlight
        {
            get
            {
                if (wordHighlight == null)
                    wordHighlight = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlQuotedLiteral);
                return wordHighlight;
            }
        }

        #endregion

        #region SemanticHighlight

        /// <summary>
        /// Gets the semantic highlight classification type.
        /// </summary>
        public static IClassificationType SemanticHighlight
        {
            get
            {
                // Created from the XmlVersionLiteralType resource key and cached in its own field.
                if (semanticHighlight == null)
                    semanticHighlight = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlVersionLiteralType);
                return semanticHighlight;
            }
        }

        #endregion

		#region ErrorSquiggle

		/// <summary>
		/// Gets the error squiggle classification type.
		/// </summary>
		public static IClassificationType ErrorSquiggle
		{
			get
			{
				if (errorSquiggle == null)
					errorSquiggle = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.Error);
				return errorSquiggle;
			}
		}

		#endregion

		#region WarningSquiggle

		/// <summary>
		/// Gets the warning squiggle classification type.
		/// </summary>
		public static IClassificationType WarningSquiggle
		{
			get
			{
				// Created from the XmlStartTag resource key, which no other property here uses.
				if (warningSquiggle == null)
					warningSquiggle = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlStartTag);
				return warningSquiggle;
			}
		}

		#endregion

		#region NoteSquiggle

		/// <summary>
		/// Gets the note squiggle classification type.
		/// </summary>
		public static IClassificationType NoteSquiggle
		{
			get
			{
				// Created from the XmlSCHEMADefinedElementKeyword resource key and cached like the
				// others; later reads return the same object.
				if (noteSquiggle == null)
					noteSquiggle = new ClassificationType(ActiproLanguages.LanguageResourceFactoryHelper
                        .EditorClassificationTypeResourceKeys.XmlSCHEMADefinedElementKeyword);
				return noteSquiggle;
			}
		}

        #endregion

        #endregion
    }

    #endregion
}
