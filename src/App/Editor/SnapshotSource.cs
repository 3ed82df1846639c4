/*
 * Builds the outlining regions for one text snapshot when constructed. A static constructor sets
 * up the shared node definitions and the mask of encloser kinds to scan for. The instance
 * constructor scans the whole snapshot for paired enclosers and adds one node per matched opening
 * encloser, choosing the definition by kind.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining.Implementation;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
    internal class SnapshotSource : RangeOutliningSourceBase
    {
        static SnapshotSource()
        {
            // Only the kinds in this mask are collected by the scanner and reach the switch in the
            // instance constructor.
            outlinedKinds = EncloserKind.CurlyBrace | EncloserKind.SingleLineComment |
                            EncloserKind.MultiLineComment | EncloserKind.MixedCommentGroup |
                            EncloserKind.Preprocessor | EncloserKind.UserDefinedRegion;
            codeBlockDefinition = new OutliningNodeDefinition("")
            {
                DefaultCollapsedContent = "",
                IsImplementation = true
            };
            preprocessorDefinition = new OutliningNodeDefinition("")
            {
                DefaultCollapsedContent = "",
                IsImplementation = true
            };
            regionDefinition = new OutliningNodeDefinition("")
            {
                DefaultCollapsedContent = "",
                IsImplementation = true
            };
            commentDefinition = new SnapshotPreviewOutliningNodeDefinition("")
            {
                IsImplementation = true
            };
        }

        public SnapshotSource(ITextSnapshot snapshot) : base(snapshot)
        {
            foreach (Encloser encloser in EncloserScanner.CollectEnclosers(snapshot.GetReader(0), outlinedKinds, true))
            {
                // Only opening enclosers with a matched partner start a node; closing and
                // unmatched ones are ignored.
                if (encloser.Direction != EncloserDirection.Open || encloser.Pair == null) continue;
                int startOffset = snapshot.PositionToOffset(encloser.GetPosition());
                // One past the partner's position, so the range includes the character at that
                // position.
                int endOffset = snapshot.PositionToOffset(encloser.Pair.GetPosition()) + 1;
                switch (encloser.Kind)
                {
                    case EncloserKind.CurlyBrace:
                        // Braces and comment groups whose partner is on the same line are not
                        // outlined, since they span no line break to fold.
                        if (encloser.Pair.Line - encloser.Line < 1)
                        {
                            break;
                        }

                        AddNode(new TextRange(startOffset, endOffset), codeBlockDefinition);
                        break;
                    case EncloserKind.SingleLineComment:
                    case EncloserKind.MultiLineComment:
                    case EncloserKind.MixedCommentGroup:
                        if (encloser.Pair.Line - encloser.Line < 1)
                        {
                            break;
                        }

                        AddNode(new TextRange(startOffset, endOffset), commentDefinition);
                        break;
                    case EncloserKind.Preprocessor:
                    {
                        // Preprocessor and region nodes start one offset before the first offset
                        // of the following line, so the opening directive line's text stays
                        // outside the node.
                        startOffset = snapshot.PositionToOffset(new TextPosition(encloser.Line + 1, 0)) - 1;
                        AddNode(new TextRange(startOffset, endOffset), preprocessorDefinition);
                        break;
                    }
                    case EncloserKind.UserDefinedRegion:
                        startOffset = snapshot.PositionToOffset(new TextPosition(encloser.Line + 1, 0)) - 1;
                        AddNode(new TextRange(startOffset, endOffset), regionDefinition);
                        break;
                }
            }
        }

        /// <summary>
        /// Shared by all instances and assigned only in the static constructor.
        /// </summary>
        private static IOutliningNodeDefinition codeBlockDefinition;

        private static IOutliningNodeDefinition preprocessorDefinition;

        private static IOutliningNodeDefinition regionDefinition;

        private static IOutliningNodeDefinition commentDefinition;

        private static EncloserKind outlinedKinds;
    }
}
