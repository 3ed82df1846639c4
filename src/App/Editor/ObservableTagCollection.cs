using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Tagging;

namespace App.Editor
{
	internal class ObservableTagCollection<T0> : ICollection<TagVersionRange<T0>>, INotifyCollectionChanged where T0 : ITag
	{
		private List<TagVersionRange<T0>> tagRanges = new List<TagVersionRange<T0>>();

		private object syncRoot = new object();

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public int Count => tagRanges.Count;

		public bool IsReadOnly => false;

		public void Add(TagVersionRange<T0> item)
		{
			lock (syncRoot)
			{
				tagRanges.Add(item);
				this.OnCollectionChanged(NotifyCollectionChangedAction.Add, item, tagRanges.Count - 1);
			}
		}

        public TagVersionRange<T0> AddTagForLine(ITextSnapshotLine A_0, T0 A_1)
		{
			TagVersionRange<T0> tagVersionRange = new TagVersionRange<T0>(A_0.SnapshotRange.ToVersionRange((TextRangeTrackingModes)20), A_1);
			Add(tagVersionRange);
			return tagVersionRange;
		}

		public void Clear()
		{
			lock (syncRoot)
			{
				tagRanges.Clear();
				this.OnCollectionChanged(NotifyCollectionChangedAction.Reset, null, -1);
			}
		}

		public bool Contains(TagVersionRange<T0> item)
		{
			return tagRanges.Contains(item);
		}

		public void CopyTo(TagVersionRange<T0>[] array, int arrayIndex)
		{
			tagRanges.CopyTo(array, arrayIndex);
		}

		public bool Remove(TagVersionRange<T0> item)
		{
			lock (syncRoot)
			{
				int num = tagRanges.IndexOf(item);
				if (num != -1)
				{
					tagRanges.RemoveAt(num);
					this.OnCollectionChanged(NotifyCollectionChangedAction.Remove, item, num);
					return true;
				}
			}
			return false;
		}

		public IEnumerator<TagVersionRange<T0>> GetEnumerator()
		{
			return tagRanges.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return tagRanges.GetEnumerator();
		}

		private void OnCollectionChanged(NotifyCollectionChangedAction A_0, TagVersionRange<T0> A_1, int A_2)
		{
			NotifyCollectionChangedEventHandler collectionChanged = this.CollectionChanged;
			if (collectionChanged != null)
			{
				switch (A_0)
				{
				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Remove:
					collectionChanged(this, new NotifyCollectionChangedEventArgs(A_0, A_1, A_2));
					break;
				case NotifyCollectionChangedAction.Reset:
					collectionChanged(this, new NotifyCollectionChangedEventArgs(A_0));
					break;
				}
			}
		}
    }
}
