/*
 * Manages editor indicators: it adds and removes bookmarks on document lines through the
 * document's indicator manager and draws a custom bookmark glyph. Execution-line highlighting
 * takes its colours from the view's highlighting style registry, based on whether execution is
 * suspended. Two collection taggers each replace their earlier tags with one new range on every
 * set call, and a token tagger turns its classification on or off from an editor preference.
 * Error-indicator line elements are kept in a lock-guarded list sorted by binary search, whose
 * entries can be shifted, removed or gained column elements as lines change.
 */
using ActiproSoftware.Text;
using ActiproSoftware.Text.Lexing;
using ActiproSoftware.Text.Searching;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Highlighting;
using ActiproSoftware.Windows.Controls.SyntaxEditor.Indicators;
using NationalInstruments.MISAZA.SourceEditor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace App.Editor
{   
	internal class BookmarkManager
	{
		public BookmarkManager(IEditorDocument document)
		{
			m_document = document;
		}

		public bool HasBookmark(int line)
		{
			// The line number is an index into the current snapshot's lines, and a line counts as
			// bookmarked if the indicator manager returns any instance on it.
			ITextSnapshotLine textLine = m_document.CurrentSnapshot.Lines[line];
			return m_document.IndicatorManager.Bookmarks.GetInstances(textLine).FirstOrDefault() != null;
		}

		public void SetBookmark(int line, bool status)
		{
			ITextSnapshotLine textLine = m_document.CurrentSnapshot.Lines[line];
			if (status)
			{
				// Adding is skipped when a bookmark already exists, so repeated calls never stack
				// glyphs on one line.
				if (this.HasBookmark(line))
				{
					return;
				}
				BookmarkGlyphTag bookmarkIndicatorTag = new BookmarkGlyphTag();
				m_document.IndicatorManager.Bookmarks.Add(textLine, bookmarkIndicatorTag);
				return;
			}
			// When status is false, every bookmark instance on the line is removed; ToList copies
			// the instances first so the tag collection isn't changed while it is being
			// enumerated.
			foreach (TagVersionRange<BookmarkIndicatorTag> tagVersionRange in m_document.IndicatorManager.Bookmarks.GetInstances(textLine).ToList())
			{
				m_document.IndicatorManager.Bookmarks.Remove(tagVersionRange.Tag);
			}
		}

		public void ClearBookmarks()
		{
			m_document.IndicatorManager.Bookmarks.Clear();
		}

		public void BeginBatch()
		{
			// The batch object is kept until EndBatch disposes it, so each BeginBatch must be
			// paired with a later EndBatch.
			m_tagCollectionBatch = m_document.GetTagger<BookmarkIndicatorTagger, BookmarkIndicatorTag>(true).CreateBatch();
		}

		public void EndBatch()
		{
			// Calling this without a prior BeginBatch throws a NullReferenceException, because the
			// field is null at that point.
			m_tagCollectionBatch.Dispose();
			m_tagCollectionBatch = null;
		}

		private readonly IEditorDocument m_document;

		private IDisposable m_tagCollectionBatch;
	}

	internal class BookmarkGlyphTag : BookmarkIndicatorTag
	{
		public override FrameworkElement CreateGlyph(IEditorViewLine viewLine, TagSnapshotRange<IIndicatorTag> tagRange, Rect bounds)
		{
			int glyphSize = 16;
			// The fill is the Background of the BookmarkEnabled style, so the glyph follows the
			// view's highlighting settings.
			Brush background = viewLine.View.HighlightingStyleRegistry[MISAZAClassificationTypes.BookmarkEnabled].Background;
			Canvas canvas = new Canvas();
			Path path = PathFactory.CreatePath("");
			path.Fill = background;
			path.StrokeThickness = 0.0;
			Canvas.SetLeft(path, 1.0);
			Canvas.SetTop(path, 1.0);
			canvas.Children.Add(path);
			// The 16x16 border centres the glyph in the margin, and because hit testing is off,
			// mouse input passes through to the elements beneath it.
			return new Border
			{
				Width = glyphSize,
				Height = glyphSize,
				HorizontalAlignment = HorizontalAlignment.Center,
				VerticalAlignment = VerticalAlignment.Center,
				Child = canvas,
				IsHitTestVisible = false
			};
		}
	}

	internal class ExecutionLineIndicator : LineIndicatorTagger<ExecutionStateTag>
	{
		public ExecutionLineIndicator(IEditorView view) : base(view, TaggerOptions.GetInstance())
		{
		}

		protected override Brush GetBackgroundBrush(ExecutionStateTag tag)
		{
			// The cast requires the registry's foreground to be a SolidColorBrush; any other brush
			// type throws InvalidCastException. Color is a struct, so changing its alpha leaves
			// the registry brush untouched.
			Color color = ((SolidColorBrush)this.GetForegroundBrush(tag)).Color;
			// An alpha of 16 out of 255 gives about 6% opacity, so an opaque foreground becomes a
			// faint tint of the same colour behind the line.
			color.A = 16;
			return new SolidColorBrush(color);
		}

		protected override Brush GetForegroundBrush(ExecutionStateTag tag)
		{
			IClassificationType classificationType;
			// Suspended and running execution use separate classification types, so each state
			// gets its own colour.
			if (!tag.IsSuspended)
			{
				classificationType = MISAZAClassificationTypes.CurrentExecutionHighlight;
			}
			else
			{
				classificationType = MISAZAClassificationTypes.SuspendedExecutionHighlight;
			}
			return base.View.HighlightingStyleRegistry[classificationType].Foreground;
		}
	}

	internal class ExecutionStateTag : ITag
	{
		#region Public interface
		public bool IsSuspended
		{
			get;
			private set;
		}
		public ExecutionStateTag(bool isSuspended)
		{
			IsSuspended = isSuspended;
		}
		#endregion
	}

	internal class ExecutionStateTagger : CollectionTagger<ExecutionStateTag>
	{
		public ExecutionStateTagger(ICodeDocument document) : base(nameof(ExecutionStateTagger), OrderingCache.GetThreeOrderings(), document, true)
		{
		}

		public void SetState(TextSnapshotRange textSnapshotRange, bool isSuspendedStack)
		{
			// Clearing first means only the latest range is tagged once this returns.
			base.Clear();
			base.Add(textSnapshotRange, new ExecutionStateTag(isSuspendedStack));
		}
	}

	internal class PreferenceTokenTagger : TokenTagger, IDisposable
	{
		#region Private methods
		private void OnPreferencesValueChanged(string key, object newValue)
		{
			if (key == SourceEditorPreferences.HighlightSelectedText)
			{
				// The cast requires the preference value to be a bool. Raising TagsChanged over
				// the whole snapshot makes the editor ask for classifications again, so the new
				// setting shows at once.
				m_highlightSelectedText = (bool)newValue;
				this.RaiseTagsChanged(new TagsChangedEventArgs(this.Document.CurrentSnapshot.SnapshotRange));
			}
		}
		#endregion
		public PreferenceTokenTagger(ICodeDocument document) : base(document)
		{

			m_preferences = Manager.Instance.Preferences;
			// The flag starts from the stored preference, then the subscription keeps it current
			// until OnClosed unsubscribes.
			this.m_highlightSelectedText = m_preferences.GetEditorPreference<bool>(SourceEditorPreferences.HighlightSelectedText);
			m_preferences.preferencesValueChangedEvent += this.OnPreferencesValueChanged;
		}
		public void Dispose()
		{
			this.Close();
		}

		/// <summary>
		/// Classifies the specified token.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns>The classification.</returns>
		public override IClassificationType ClassifyToken(IToken token)
		{
			// A null result leaves the token unclassified, which turns off this highlighting while
			// the preference is false.
			if (!m_highlightSelectedText)
			{
				return null;
			}
			return base.ClassifyToken(token);
		}

		/// <summary>
		/// Occurs when processing is closed.
		/// </summary>
		protected override void OnClosed()
		{
			base.OnClosed();
			m_preferences.preferencesValueChangedEvent -= this.OnPreferencesValueChanged;
		}

		#region Private fields
		private Preferences m_preferences;
		private bool m_highlightSelectedText;

		#endregion
	}

	internal class ClassificationTagger: CollectionTagger<IClassificationTag>
	{
		public ClassificationTagger(ICodeDocument document) : base(nameof(ClassificationTagger), OrderingCache.GetEighteenPairOrderings(), document, true)
		{
		}

		public void SetClassification(TextSnapshotRange textSnapshotRange, IClassificationType type)
		{
			base.Clear();
			base.Add(textSnapshotRange, new ClassificationTag(type));
		}
	}

	internal class ErrorIndicatorLineList : SortedCollection<ErrorIndicatorLineElement>
	{
		public void ShiftLines(int line, int shift)
		{
			ErrorIndicatorLineElement item = new ErrorIndicatorLineElement(line);
			// If no elements after the line, just return
			lock(syncRoot)
			{
				int index = this.FindInsertionIndex(item);
				if(index != -1)
				{
					for(int i = index; i < items.Count; i++)
						items[i].Line += shift;
				}
			}
		}

		public void RemoveLines(int startLine, int endLine)
		{
			lock(syncRoot)
			{
				// Both ends are inclusive, and a reversed range removes nothing.
				if (startLine <= endLine)
					items.RemoveAll((ErrorIndicatorLineElement x) => { return (x.Line >= startLine) && (x.Line <= endLine);});		
			}
		}

		public ErrorIndicatorLineElement FindLineElement(int line)
		{
			ErrorIndicatorLineElement item = new ErrorIndicatorLineElement(line);
			ErrorIndicatorLineElement lineElement = null;
			lock(syncRoot)
			{
				int index = items.BinarySearch(item);
				
				// Null is returned when no element exists for the line.
				if(index >= 0)
					lineElement = items[index];

			}
			return lineElement;
		}

		public void AddColumnElement(int line, ErrorIndicatorColumnElement columnElement)
		{
			ErrorIndicatorLineElement item = new ErrorIndicatorLineElement(line);
			lock(syncRoot)
			{
				int index = items.BinarySearch(item);
				// A missing line gets a new element, which is searched for again to find its
				// sorted position. Only a new element records LineBeforeShifting.
				if(index < 0)
				{
					this.Add(item);
					index = items.BinarySearch(item);
					items[index].LineBeforeShifting = line;
				}
				items[index].InsertColumnElement(columnElement);
			}
		}

		public void ClearAll()
		{
			lock(syncRoot)
			{
				// Each element drops its own error indicators before the list is emptied.
				for(int i = 0; i < items.Count; i++)
					items[i].RemoveAllErrorIndicators();
				items.Clear();
			}
		}
	}

	/// <summary>
	/// The list stays sorted in ascending CompareTo order, and every lookup relies on that through
	/// BinarySearch. Equal items may sit side by side.
	/// </summary>
	internal class SortedCollection<T> : ICollection<T>  
        where T : System.IComparable<T>
	{
		protected List<T> items = new List<T>();
		protected object syncRoot = new object();

		public int Count => items.Count;
		public bool IsReadOnly => false;

		public bool Contains(T item)
		{
			lock(syncRoot)
			{
				return items.BinarySearch(item) >= 0;
			}
		}

		public int FindInsertionIndex(T item)
		{
			lock(syncRoot)
			{
				int insertIndex = items.BinarySearch(item);
				if(insertIndex < 0)
				{
					// The complement of a negative BinarySearch result is the insertion point.
					// With items 2, 5 and 8, searching for 6 gives 2, and searching for 9 gives 3,
					// which equals Count and so becomes -1.
					insertIndex = ~insertIndex;

					if(insertIndex == items.Count)
						insertIndex = -1;
				}
				return insertIndex;
			}
		}

		public void Add(T item)
		{
			lock(syncRoot)
			{
				// Items at or past the last element are appended, and items at or before the first
				// are prepended, so the binary search only runs for values in the middle.
				if (items.Count == 0 || item.CompareTo(items[items.Count-1]) >= 0)
				{
					items.Add(item);
				}
				else if (item.CompareTo(items[0]) <= 0)
				{
					items.Insert(0, item);
				}
				else
				{
					int insertIndex = this.FindInsertionIndex(item);

					if (insertIndex != -1)
					{
						items.Insert(insertIndex, item);
					}
					else
						items.Add(item);
				}
			}
		}

		public void Clear()
		{
			lock(syncRoot)
			{
				items.Clear();
			}
		}

		public bool Remove(T item)
		{
			lock(syncRoot)
			{
				// Only one matching instance is removed, even when there are duplicates.
				int index = items.BinarySearch(item);
				if(index >= 0)
				{
					items.RemoveAt(index);
					return true;
				}
				return false;
			}
		}

		public T this[int index]
		{
			// The setter writes in place without re-sorting, so callers must keep the order
			// themselves.
			set => items[index] = value;
			get => items[index];
		}

		
		#region Public Interface //derive from ICollection<T>

		public void CopyTo(T[] array, int arrayIndex)
		{
			items.CopyTo(array, arrayIndex);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}
		#endregion
	}
}
