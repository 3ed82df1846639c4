/*
 * Keeps a list of tag ranges, each pairing a tag with a version range, and raises
 * CollectionChanged after every add, remove or clear. Add, Remove and Clear change the list under
 * one lock and raise the event before releasing it, so handlers run while that lock is held. Reads
 * go to the list directly. AddTagForLine wraps a whole snapshot line and passes it through Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Tagging;

namespace App.Editor
{
	internal class ObservableTagCollection<T> : ICollection<TagVersionRange<T>>, INotifyCollectionChanged where T : ITag
	{
		private List<TagVersionRange<T>> tagRanges = new List<TagVersionRange<T>>();

		private object syncRoot = new object();

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public int Count => tagRanges.Count;

		public bool IsReadOnly => false;

		public void Add(TagVersionRange<T> item)
		{
			lock (syncRoot)
			{
				tagRanges.Add(item);
				// The new item is always last, so its index is Count - 1; the first add to an
				// empty list reports index 0.
				this.OnCollectionChanged(NotifyCollectionChangedAction.Add, item, tagRanges.Count - 1);
			}
		}

        public TagVersionRange<T> AddTagForLine(ITextSnapshotLine line, T tag)
		{
			// Converts the line's snapshot range to a version range using the given tracking
			// modes, then pairs it with the tag.
			TagVersionRange<T> tagVersionRange = new TagVersionRange<T>(line.SnapshotRange.ToVersionRange((TextRangeTrackingModes)20), tag);
			Add(tagVersionRange);
			return tagVersionRange;
		}

		public void Clear()
		{
			lock (syncRoot)
			{
				tagRanges.Clear();
				// Reset carries no item or index because every entry is dropped at once.
				this.OnCollectionChanged(NotifyCollectionChangedAction.Reset, null, -1);
			}
		}

		public bool Contains(TagVersionRange<T> item)
		{
			return tagRanges.Contains(item);
		}

		public void CopyTo(TagVersionRange<T>[] array, int arrayIndex)
		{
			tagRanges.CopyTo(array, arrayIndex);
		}

		public bool Remove(TagVersionRange<T> item)
		{
			lock (syncRoot)
			{
				// Only the first equal item is removed, and its former index is reported to
				// listeners.
				int index = tagRanges.IndexOf(item);
				if (index != -1)
				{
					tagRanges.RemoveAt(index);
					this.OnCollectionChanged(NotifyCollectionChangedAction.Remove, item, index);
					return true;
				}
			}
			// Reached when the item is absent; no event is raised in that case.
			return false;
		}

		public IEnumerator<TagVersionRange<T>> GetEnumerator()
		{
			return tagRanges.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return tagRanges.GetEnumerator();
		}

		private void OnCollectionChanged(NotifyCollectionChangedAction action, TagVersionRange<T> item, int index)
		{
			// Copying the handler to a local means a listener unsubscribing after the null check
			// cannot cause a null call.
			NotifyCollectionChangedEventHandler collectionChanged = this.CollectionChanged;
			if (collectionChanged != null)
			{
				// Actions other than Add, Remove and Reset raise nothing.
				switch (action)
				{
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Remove:
					collectionChanged(this, new NotifyCollectionChangedEventArgs(action, item, index));
					break;
				case NotifyCollectionChangedAction.Reset:
					collectionChanged(this, new NotifyCollectionChangedEventArgs(action));
					break;
				}
			}
		}
    }
}
