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

		public event LinesDeletedEventHandler linesDeletedEvent
		{
			add
			{
				LinesDeletedEventHandler linesDeletedEventHandler = m_linesDeletedEventHandler;
				LinesDeletedEventHandler linesDeletedEventHandler2;
				do
				{
					linesDeletedEventHandler2 = linesDeletedEventHandler;
					LinesDeletedEventHandler value2 = (LinesDeletedEventHandler)Delegate.Combine(linesDeletedEventHandler2, value);
					linesDeletedEventHandler = System.Threading.Interlocked.CompareExchange(ref m_linesDeletedEventHandler, value2, linesDeletedEventHandler2);
				}
				while (linesDeletedEventHandler != linesDeletedEventHandler2);
			}
			remove
			{
				LinesDeletedEventHandler linesDeletedEventHandler = m_linesDeletedEventHandler;
				LinesDeletedEventHandler linesDeletedEventHandler2;
				do
				{
					linesDeletedEventHandler2 = linesDeletedEventHandler;
					LinesDeletedEventHandler value2 = (LinesDeletedEventHandler)Delegate.Remove(linesDeletedEventHandler2, value);
					linesDeletedEventHandler = System.Threading.Interlocked.CompareExchange(ref m_linesDeletedEventHandler, value2, linesDeletedEventHandler2);
				}
				while (linesDeletedEventHandler != linesDeletedEventHandler2);
			}
		}

		public event LinesShiftedEventHandler linesShiftedEvent
		{
			add
			{
				LinesShiftedEventHandler linesShiftedEventHandler = m_linesShiftedEventHandler;
				LinesShiftedEventHandler linesShiftedEventHandler2;
				do
				{
					linesShiftedEventHandler2 = linesShiftedEventHandler;
					LinesShiftedEventHandler value2 = (LinesShiftedEventHandler)Delegate.Combine(linesShiftedEventHandler2, value);
					linesShiftedEventHandler = System.Threading.Interlocked.CompareExchange(ref m_linesShiftedEventHandler, value2, linesShiftedEventHandler2);
				}
				while (linesShiftedEventHandler != linesShiftedEventHandler2);
			}
			remove
			{
				LinesShiftedEventHandler linesShiftedEventHandler = m_linesShiftedEventHandler;
				LinesShiftedEventHandler linesShiftedEventHandler2;
				do
				{
					linesShiftedEventHandler2 = linesShiftedEventHandler;
					LinesShiftedEventHandler value2 = (LinesShiftedEventHandler)Delegate.Remove(linesShiftedEventHandler2, value);
					linesShiftedEventHandler = System.Threading.Interlocked.CompareExchange(ref m_linesShiftedEventHandler, value2, linesShiftedEventHandler2);
				}
				while (linesShiftedEventHandler != linesShiftedEventHandler2);
			}
		}

		public EditorDocumentLinesChangedNotifier(IEditorDocument document)
		{
			m_document = document;
			Subscribe();
		}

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
			foreach (ITextChangeOperation operation in e.TextChange.Operations)
			{
				TextPosition startPosition = operation.StartPosition;
				if (operation.LinesDeleted > 0)
				{
					TextPosition deletionEndPosition = operation.DeletionEndPosition;
					int num = ((startPosition.Character == 0 && !operation.DeletedText.StartsWith("\r")) ? startPosition.Line : (startPosition.Line + 1));
					int endLine = num + (operation.LinesDeleted - 1);
					bool isLine = operation.DeletedText == "\r";
					RaiseLinesDeleted(new LinesDeletedEventArgs(num, endLine, isLine, e));
					RaiseLinesShifted(new LinesShiftedEventArgs(deletionEndPosition.Line, -operation.LinesDeleted, e));
				}
				if (operation.LinesInserted > 0)
				{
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
