using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using System;
using System.Collections.Generic;
using NationalInstruments.MISAZA.SourceEditor;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Logging;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace App.Editor
{
	/// <summary>
	/// A tagger implementation that provides squiggle tags.
	/// </summary>
	internal class SquiggleTagger : TaggerBase<ISquiggleTag>
	{
		CDiagnosticsCollection m_diagnostics;

		public SquiggleTagger(ICodeDocument document) : base(nameof(SquiggleTagger), OrderingCache.GetSixteenOrderings(), document, true)
		{
		}

		private static Dictionary<DiagSeverity, IClassificationType> ersDict = new Dictionary<DiagSeverity, IClassificationType>
			{
				{ DiagSeverity.Err, MISAZAClassificationTypes.ErrorSquiggle },
				{ DiagSeverity.Warn, MISAZAClassificationTypes.WarningSquiggle },
				{ DiagSeverity.Note, MISAZAClassificationTypes.NoteSquiggle },
			};

		public override IEnumerable<TagSnapshotRange<ISquiggleTag>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter)
		{
			if ((snapshotRanges == null) || (snapshotRanges.Count == 0) || (m_diagnostics == null)) yield break;

			foreach (TextSnapshotRange tsr in snapshotRanges)
			{
				TextSnapshotRange b = tsr.TranslateTo(m_diagnostics.Snapshot, TextRangeTrackingModes.Default);
				int start = b.StartPosition.Line;
				int end = b.EndPosition.Character == 0 && b.EndPosition.Line != b.StartPosition.Line ? b.EndPosition.Line - 1 : b.EndPosition.Line;
				for (int line = start; line <= end; ++line)
				{
                    List<DiagnosticInfo> diags = m_diagnostics[line];
					foreach (DiagnosticInfo di in diags)
					{
                        if (b.IsZeroLength)
                        {
                            if (!b.TextRange.IntersectsWith(di.Range))
                                continue;
                        }
                        else if (!di.Range.OverlapsWith(b.TextRange))
                            continue;

						TextSnapshotRange r = new TextSnapshotRange(m_diagnostics.Snapshot, di.Range);
						TextSnapshotRange trr = r.TranslateTo(tsr.Snapshot, TextRangeTrackingModes.IncludeStartIfGrowing | TextRangeTrackingModes.IncludeEndIfGrowing);
						var tag = ersDict[di.Severity];
						yield return new TagSnapshotRange<ISquiggleTag>(trr, new SquiggleTag(tag, new PlainTextContentProvider(di.Message)));
					}
				}
			}
		}

		public void SetDiagnostics(CDiagnosticsCollection diagnostics)
		{
			if (diagnostics.Snapshot.Document != this.Document)
				m_diagnostics = null;
			else
				m_diagnostics = diagnostics;


			this.OnTagsChanged(new TagsChangedEventArgs(this.Document.CurrentSnapshot.SnapshotRange));
		}

		public CDiagnosticsCollection GetDiagnostics() { return m_diagnostics; }

	}
}
