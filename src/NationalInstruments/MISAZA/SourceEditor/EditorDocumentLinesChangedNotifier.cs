/*
 * Turns a document's text changes into line-level notifications. The constructor hooks the
 * document's TextChanged event, and OnTextChanged walks each change operation: removed lines raise
 * a deletion event and a negative shift, and inserted lines raise a positive shift. Listeners
 * attach through two events that are safe to subscribe from several threads, and Dispose must be
 * called to detach from the document.
 */
using System;
using ActiproSoftware.Text;

namespace NationalInstruments.MISAZA.SourceEditor
{
	public class EditorDocumentLinesChangedNotifier : IDisposable
	{
		public delegate void LinesDeletedEventHandler(LinesDeletedEventArgs e);
		public delegate void LinesShiftedEventHandler(LinesShiftedEventArgs e);

		private IEditorDocument m_document;

		private LinesDeletedEventHandler m_linesDeletedEventHandler;

		private LinesShiftedEventHandler m_linesShiftedEventHandler;

		/// <summary>
		/// Add and remove retry in a compare-exchange loop. If another thread replaced the handler
		/// between the read and the swap, CompareExchange returns that newer value and the combine
		/// is redone on it, so concurrent subscriptions are not lost.
		/// </summary>
		public event LinesDeletedEventHandler linesDeletedEvent
		{
			add
			{
				LinesDeletedEventHandler current = m_linesDeletedEventHandler;
				LinesDeletedEventHandler previous;
				do
				{
					previous = current;
					LinesDeletedEventHandler combined = (LinesDeletedEventHandler)Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref m_linesDeletedEventHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				LinesDeletedEventHandler current = m_linesDeletedEventHandler;
				LinesDeletedEventHandler previous;
				do
				{
					previous = current;
					LinesDeletedEventHandler remaining = (LinesDeletedEventHandler)Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref m_linesDeletedEventHandler, remaining, previous);
				}
				while (current != previous);
			}
		}

		/// <summary>
		/// Uses the same compare-exchange retry as linesDeletedEvent.
		/// </summary>
		public event LinesShiftedEventHandler linesShiftedEvent
		{
			add
			{
				LinesShiftedEventHandler current = m_linesShiftedEventHandler;
				LinesShiftedEventHandler previous;
				do
				{
					previous = current;
					LinesShiftedEventHandler combined = (LinesShiftedEventHandler)Delegate.Combine(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref m_linesShiftedEventHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				LinesShiftedEventHandler current = m_linesShiftedEventHandler;
				LinesShiftedEventHandler previous;
				do
				{
					previous = current;
					LinesShiftedEventHandler remaining = (LinesShiftedEventHandler)Delegate.Remove(previous, value);
					current = System.Threading.Interlocked.CompareExchange(ref m_linesShiftedEventHandler, remaining, previous);
				}
				while (current != previous);
			}
		}

		public EditorDocumentLinesChangedNotifier(IEditorDocument document)
		{
			m_document = document;
			Subscribe();
		}

		/// <summary>
		/// Detaching matters because the document's TextChanged delegate references this object,
		/// which keeps it alive and keeps it raising events until unsubscribed.
		/// </summary>
		public void Dispose()
		{
			Unsubscribe();
		}

		private void Subscribe()
		{
			m_document.TextChanged += OnTextChanged;
		}

		private void Unsubscribe()
		{
			m_document.TextChanged -= OnTextChanged;
		}

		private void OnTextChanged(object sender, TextSnapshotChangedEventArgs e)
		{
			// One change can hold several operations, and each is handled in order. An operation
			// that both deletes and inserts raises its deletion events before its insertion shift.
			foreach (ITextChangeOperation operation in e.TextChange.Operations)
			{
				TextPosition startPosition = operation.StartPosition;
				if (operation.LinesDeleted > 0)
				{
					TextPosition deletionEndPosition = operation.DeletionEndPosition;
					int startLine = ((startPosition.Character == 0 && !operation.DeletedText.StartsWith("\r")) ? startPosition.Line : (startPosition.Line + 1));
					int endLine = startLine + (operation.LinesDeleted - 1);
					bool startAndEndLineAreFullyMerged = operation.DeletedText == "\r";
					RaiseLinesDeleted(new LinesDeletedEventArgs(startLine, endLine, startAndEndLineAreFullyMerged, e));
					// Lines after the old deletion end move up by the deleted count, for example
					// by -2 in the case above.
					RaiseLinesShifted(new LinesShiftedEventArgs(deletionEndPosition.Line, -operation.LinesDeleted, e));
				}
				if (operation.LinesInserted > 0)
				{
					// Insertion at column 0 pushes the start line itself down; mid-line insertion
					// leaves that line in place and shifts from the next one.
					int start = ((startPosition.Character > 0) ? (startPosition.Line + 1) : startPosition.Line);
					RaiseLinesShifted(new LinesShiftedEventArgs(start, operation.LinesInserted, e));
				}
			}
		}

		private void RaiseLinesDeleted(LinesDeletedEventArgs e)
		{
			if (m_linesDeletedEventHandler != null)
			{
				m_linesDeletedEventHandler(e);
			}
		}

		private void RaiseLinesShifted(LinesShiftedEventArgs e)
		{
			if (m_linesShiftedEventHandler != null)
			{
				m_linesShiftedEventHandler(e);
			}
		}
	}
}
