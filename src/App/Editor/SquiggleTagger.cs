/*
 * Builds squiggle tags for an editor document from a stored diagnostics collection. SetDiagnostics
 * keeps a collection only when its snapshot belongs to this tagger's document, and clears it
 * otherwise. It then raises a tags-changed event over the whole current snapshot so the editor
 * asks GetTags again. GetTags maps each requested range into the diagnostics' snapshot and walks
 * the lines it covers. For each diagnostic on those lines that touches the range, it yields a tag
 * mapped back to the requested snapshot.
 */
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using System;
using System.Collections.Generic;
using NationalInstruments.MISAZA.SourceEditor;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Logging;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace App.Editor
{
	/// <summary>
	/// A tagger implementation that provides squiggle tags.
	/// </summary>
	internal class SquiggleTagger : TaggerBase<ISquiggleTag>
	{
		/// <summary>
		/// Stays null until SetDiagnostics accepts a collection, and GetTags yields nothing while
		/// it is null.
		/// </summary>
		CDiagnosticsCollection m_diagnostics;

		public SquiggleTagger(ICodeDocument document) : base(nameof(SquiggleTagger), OrderingCache.GetSixteenOrderings(), document, true)
		{
		}

		/// <summary>
		/// Picks the squiggle classification type from each diagnostic's severity.
		/// </summary>
		private static Dictionary<DiagSeverity, IClassificationType> squiggleTypes = new Dictionary<DiagSeverity, IClassificationType>
			{
				{ DiagSeverity.Err, MISAZAClassificationTypes.ErrorSquiggle },
				{ DiagSeverity.Warn, MISAZAClassificationTypes.WarningSquiggle },
				{ DiagSeverity.Note, MISAZAClassificationTypes.NoteSquiggle },
			};

		public override IEnumerable<TagSnapshotRange<ISquiggleTag>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter)
		{
			if ((snapshotRanges == null) || (snapshotRanges.Count == 0) || (m_diagnostics == null)) yield break;

			foreach (TextSnapshotRange snapshotRange in snapshotRanges)
			{
				TextSnapshotRange rangeInDiagnostics = snapshotRange.TranslateTo(m_diagnostics.Snapshot, TextRangeTrackingModes.Default);
				int start = rangeInDiagnostics.StartPosition.Line;
				int end = rangeInDiagnostics.EndPosition.Character == 0 && rangeInDiagnostics.EndPosition.Line != rangeInDiagnostics.StartPosition.Line ? rangeInDiagnostics.EndPosition.Line - 1 : rangeInDiagnostics.EndPosition.Line;
				for (int line = start; line <= end; ++line)
				{
                    List<DiagnosticInfo> diags = m_diagnostics[line];
					foreach (DiagnosticInfo diagnostic in diags)
					{
                        // An empty range, such as a caret position, is matched with
                        // IntersectsWith, while a non-empty range must overlap the diagnostic.
                        if (rangeInDiagnostics.IsZeroLength)
                        {
                            if (!rangeInDiagnostics.TextRange.IntersectsWith(diagnostic.Range))
                                continue;
                        }
                        else if (!diagnostic.Range.OverlapsWith(rangeInDiagnostics.TextRange))
                            continue;

						TextSnapshotRange diagnosticRange = new TextSnapshotRange(m_diagnostics.Snapshot, diagnostic.Range);
						// These modes let the tag grow when text is inserted at either edge of the
						// diagnostic while it is mapped to the newer snapshot.
						TextSnapshotRange tagRange = diagnosticRange.TranslateTo(snapshotRange.Snapshot, TextRangeTrackingModes.IncludeStartIfGrowing | TextRangeTrackingModes.IncludeEndIfGrowing);
						var classificationType = squiggleTypes[diagnostic.Severity];
						yield return new TagSnapshotRange<ISquiggleTag>(tagRange, new SquiggleTag(classificationType, new PlainTextContentProvider(diagnostic.Message)));
					}
				}
			}
		}

		public void SetDiagnostics(CDiagnosticsCollection diagnostics)
		{
			// A collection taken from another document's snapshot would give wrong ranges here, so
			// it is dropped.
			if (diagnostics.Snapshot.Document != this.Document)
				m_diagnostics = null;
			else
				m_diagnostics = diagnostics;


			this.OnTagsChanged(new TagsChangedEventArgs(this.Document.CurrentSnapshot.SnapshotRange));
		}

		public CDiagnosticsCollection GetDiagnostics() { return m_diagnostics; }

	}
}
