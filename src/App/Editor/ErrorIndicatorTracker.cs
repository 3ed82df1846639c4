/*
 * Keeps a list of error and warning indicators keyed by document line and keeps it aligned with
 * edits through the line-change notifier's shifted and deleted events. The list is stored in the
 * document's properties under its own type, so code holding only the document can reach it. Adding
 * or clearing indicators marks the warning tagger, the error tagger or both as pending.
 * DisposeIndicatorsDeferredIfWarranted then refreshes each pending tagger, unless refreshes are
 * held between SuspendUpdates and ResumeUpdates. Dispose must be called to unhook the event
 * handlers.
 */
using System;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Tagging;
using System.Windows.Controls;
using System.Windows;
using ActiproSoftware.Text.Tagging.Implementation;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
	internal class ErrorIndicatorTracker : IDisposable
	{
		private IEditorDocument document;
		private EditorDocumentLinesChangedNotifier linesChangedNotifier;
		/// <summary>
		/// While true, refreshes are held back and the pending flags stay set until ResumeUpdates.
		/// </summary>
		private bool suspendPatching;

		public void Dispose()
		{
			this.UnregisterLinesChangedNotifierCallbacks();
		}

		/// <summary>
		/// Looked up from the document on every access rather than cached in a field.
		/// </summary>
		ErrorIndicatorTagger errorTagger
		{ 
			 get
			{
				return document.GetTagger<ErrorIndicatorTagger, IIndicatorTag>(true);
			}
		}
		WarningIndicatorTagger warningTagger
		{ 
			 get
			{
				return document.GetTagger<WarningIndicatorTagger, IIndicatorTag>(true);
			}
		}
		
		/// <summary>
		/// Set when the warning tagger needs a refresh, and cleared once that refresh has run.
		/// </summary>
		bool DisposeLineIndicatorsImmediately
		{
			get
			{
				return disposeLineIndicatorsImmediately;
			}

			set
			{
				disposeLineIndicatorsImmediately = value;
			}
		}

		/// <summary>
		/// Set when the error tagger needs a refresh, and cleared once that refresh has run.
		/// </summary>
		bool DisposeColumnIndicatorsImmediately
		{
			get
			{
				return disposeColumnIndicatorsImmediately;
			}

			set
			{
				disposeColumnIndicatorsImmediately = value;
			}
		}
	
		public ErrorIndicatorLineList LineStore
		{
			 get
			{
				return errorIndicatorLines;
			}
		}
	

		bool disposeLineIndicatorsImmediately;
		bool disposeColumnIndicatorsImmediately;
		// does the actual error indicator data handling and patching
		ErrorIndicatorLineList errorIndicatorLines = new ErrorIndicatorLineList();
		
		public ErrorIndicatorTracker(IEditorDocument document, EditorDocumentLinesChangedNotifier linesChangedNotifier)
		{
			this.DisposeLineIndicatorsImmediately = false;
			this.DisposeColumnIndicatorsImmediately = false;
			
			this.document = document;
			// Registered under its own type key so that other code holding only the document can
			// fetch the same list instance.
			this.document.Properties[typeof(ErrorIndicatorLineList)] = errorIndicatorLines;
			this.linesChangedNotifier = linesChangedNotifier;
			
			// The handlers edit errorIndicatorLines, so each tracker stays subscribed until
			// Dispose removes them.
			this.RegisterLinesChangedNotifierCallbacks();
		}
		
		public void AddIndicator(int errorIndicatorLine, int column, string tagName, ErrorIndicatorSeverity severity)
		{

			ErrorIndicatorColumnElement columnElement = new ErrorIndicatorColumnElement(column, tagName, severity);
			
			// Include-directive warnings, warnings and notes mark the warning tagger as pending,
			// and every other severity marks the error tagger.
			if (severity == ErrorIndicatorSeverity.WarningAtIncludeDirective
				|| severity == ErrorIndicatorSeverity.Warning ||
				severity == ErrorIndicatorSeverity.Note)
			{
				this.DisposeLineIndicatorsImmediately = true;
			}
			else
			{
				this.DisposeColumnIndicatorsImmediately = true;
			}
		
			errorIndicatorLines.AddColumnElement(errorIndicatorLine, columnElement);
			
			
			// Refreshes at once unless suspended, so several AddIndicator calls made under
			// SuspendUpdates cost only one refresh per tagger at ResumeUpdates.
			this.DisposeIndicatorsDeferredIfWarranted();
		}

		public bool TryGetIndicator(int line, out ErrorIndicatorSeverity severity, out int lineBeforeShifting)
		{
			ErrorIndicatorLineElement lineElement = errorIndicatorLines.FindLineElement(line);
			if (lineElement != null)
			{
				lineBeforeShifting = lineElement.LineBeforeShifting;
				severity = lineElement.Severity;
				return true;
			}
			else
			{
				// On a miss the out values are only placeholders (-1 and Error), so callers must
				// check the return value first.
				lineBeforeShifting = -1;
				severity = ErrorIndicatorSeverity.Error;
				return false;
			}
		}
		
		public void ClearIndicators()
		{
			errorIndicatorLines.ClearAll();
			
			// Both flags are set because the cleared list could have held indicators of either
			// kind.
			this.DisposeLineIndicatorsImmediately = true;
			this.DisposeColumnIndicatorsImmediately = true;
			
			DisposeIndicatorsDeferredIfWarranted();
		}
		
		public void SuspendUpdates()
		{
			suspendPatching = true;
		}
		
		public void ResumeUpdates()
		{
			suspendPatching = false;
			
			// Flushes any refreshes queued while suspended, and does nothing more if none are
			// pending.
			DisposeIndicatorsDeferredIfWarranted();
		}

	
		void DisposeIndicatorsDeferredIfWarranted()
		{
			if (suspendPatching)
			{
				return;
			}
			
			// Each flag is reset only after its own refresh, so a flag that was not set causes no
			// work.
			if (DisposeLineIndicatorsImmediately == true)
			{
				warningTagger.RefreshTags();
				
				DisposeLineIndicatorsImmediately = false;
			}
			
			if (DisposeColumnIndicatorsImmediately == true)
			{
				errorTagger.RefreshTags();
				
				DisposeColumnIndicatorsImmediately = false;
			}
		}

		void linesChangedNotifier_linesDeletedEvent(LinesDeletedEventArgs eventArgs)
		{
			int startLine = eventArgs.StartLine;
			int endLine = eventArgs.EndLine;

			// When the start and end lines are fully merged, the end line keeps its entry unless
			// both neighbours carry indicators. For example, deleting 5 to 7 with no entry at 4
			// calls RemoveLines(5, 6), but with entries at 4 and 7 it calls RemoveLines(5, 7).
			ErrorIndicatorLineElement elementBeforeStart = errorIndicatorLines.FindLineElement(startLine - 1);
			ErrorIndicatorLineElement elementAtEnd = errorIndicatorLines.FindLineElement(endLine);
			if (eventArgs.StartAndEndLineAreFullyMerged && (elementBeforeStart == null || elementAtEnd == null))
				endLine--;

			errorIndicatorLines.RemoveLines(startLine, endLine);
		}
		
			
		void linesChangedNotifier_linesShiftedEvent(LinesShiftedEventArgs eventArgs)
		{
			// Only the list is moved here, and no tagger refresh is triggered.
			errorIndicatorLines.ShiftLines(eventArgs.StartLine, eventArgs.Delta);
		}
		
		void RegisterLinesChangedNotifierCallbacks()
		{
            linesChangedNotifier.linesShiftedEvent += new EditorDocumentLinesChangedNotifier.LinesShiftedEventHandler(linesChangedNotifier_linesShiftedEvent);
            linesChangedNotifier.linesDeletedEvent += new EditorDocumentLinesChangedNotifier.LinesDeletedEventHandler(linesChangedNotifier_linesDeletedEvent);
		}
		
		void UnregisterLinesChangedNotifierCallbacks()
		{
			// Removing a freshly built delegate works because delegate equality compares the
			// target and the method.
			linesChangedNotifier.linesShiftedEvent -= new EditorDocumentLinesChangedNotifier.LinesShiftedEventHandler(linesChangedNotifier_linesShiftedEvent);
			linesChangedNotifier.linesDeletedEvent -= new EditorDocumentLinesChangedNotifier.LinesDeletedEventHandler(linesChangedNotifier_linesDeletedEvent);
		}
	}
}
