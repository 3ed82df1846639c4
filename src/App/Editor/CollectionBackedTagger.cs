using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Tagging;
using ActiproSoftware.Text.Tagging.Implementation;
using ActiproSoftware.Text.Utility;
using NationalInstruments.MISAZA.SourceEditor;

namespace App.Editor
{
	internal abstract class CollectionBackedTagger<T> : TaggerBase<T> where T : class, ITag
	{
		public CollectionBackedTagger(ObservableTagCollection<T> A_0, string A_1, IEnumerable<Ordering> A_2, ICodeDocument A_3, bool A_4) : base(A_1, A_2, A_3, A_4)
		{
			this.tags = A_0;
			this.SubscribeToCollection();
		}

		public override IEnumerable<TagSnapshotRange<T>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter)
		{
			if (snapshotRanges == null || snapshotRanges.Count <= 0)
			{
				yield break;
			}
			ITextSnapshot textSnapshot = snapshotRanges[0].Snapshot;
			List<TagVersionRange<T>> orphanedTags = new List<TagVersionRange<T>>();
			foreach (TagVersionRange<T> tagVersionRange in this.tags)
			{
				bool flag = tagVersionRange.VersionRange.Document != textSnapshot.Document;
				if (!flag)
				{
					TextSnapshotRange textSnapshotRange = tagVersionRange.VersionRange.Translate(textSnapshot);
					bool isDeleted = textSnapshotRange.IsDeleted;
					if (isDeleted)
					{
						orphanedTags.Add(tagVersionRange);
					}
					else
					{
						foreach (TextSnapshotRange textSnapshotRange2 in snapshotRanges)
						{
							bool flag2 = (textSnapshotRange2.IsZeroLength && textSnapshotRange.Contains(textSnapshotRange2)) || (textSnapshotRange.IsZeroLength && textSnapshotRange2.Contains(textSnapshotRange)) || textSnapshotRange2.OverlapsWith(textSnapshotRange);
							if (flag2)
							{
								yield return new TagSnapshotRange<T>(textSnapshotRange, tagVersionRange.Tag);
							}
						}
					}
				}
			}
			if (orphanedTags.Count > 0)
			{
				this.UnsubscribeFromCollection();
				BasicExtensions.RemoveItems<T>(this.tags, orphanedTags);
				this.SubscribeToCollection();
			}
		}

		public IDisposable BeginUpdate()
		{
			return new CollectionBackedTagger<T>.UpdateScope(this);
		}

		private void SubscribeToCollection()
		{
			WeakEventManager<ObservableTagCollection<T>, NotifyCollectionChangedEventArgs>.AddHandler(this.tags, "CollectionChanged", new EventHandler<NotifyCollectionChangedEventArgs>(this.OnCollectionChanged));
		}

		private void UnsubscribeFromCollection()
		{
			WeakEventManager<ObservableTagCollection<T>, NotifyCollectionChangedEventArgs>.RemoveHandler(this.tags, "CollectionChanged", new EventHandler<NotifyCollectionChangedEventArgs>(this.OnCollectionChanged));
		}

		private void IncrementUpdateCount()
		{
			lock (this.syncRoot)
			{
				this.updateCount++;
			}
		}

		private void EndUpdate()
		{
			bool flag = false;
			TextSnapshotRange textSnapshotRange;
			lock (this.syncRoot)
			{
				textSnapshotRange = this.pendingRange;
				bool flag3 = this.updateCount > 0;
				if (flag3)
				{
					this.updateCount--;
				}
				flag = (this.updateCount == 0);
				bool flag4 = flag;
				if (flag4)
				{
					this.pendingRange = TextSnapshotRange.Deleted;
				}
			}
			bool flag5 = flag && !textSnapshotRange.IsDeleted;
			if (flag5)
			{
				base.OnTagsChanged(new TagsChangedEventArgs(textSnapshotRange));
			}
		}

		private void InvalidateRange(ITextVersionRange A_0)
		{
			TextSnapshotRange textSnapshotRange = A_0.Translate(((ITextDocument)base.Document).CurrentSnapshot);
			bool flag = this.updateCount > 0;
			if (flag)
			{
				if (!this.pendingRange.IsDeleted)
				{
					this.pendingRange = new TextSnapshotRange(textSnapshotRange.Snapshot, TextRange.Union(this.pendingRange.TextRange, textSnapshotRange.TextRange));
					return;
				}
				this.pendingRange = textSnapshotRange;
			}
			else
			{
				base.OnTagsChanged(new TagsChangedEventArgs(textSnapshotRange));
			}
		}

		private void OnCollectionChanged(object A_0, NotifyCollectionChangedEventArgs A_1)
		{
			switch (A_1.Action)
			{
			case NotifyCollectionChangedAction.Add:
				foreach (TagVersionRange<T> tagVersionRange in A_1.NewItems)
				{
					this.InvalidateRange(tagVersionRange.VersionRange);
				}
				break;
			case NotifyCollectionChangedAction.Remove:
				foreach (TagVersionRange<T> tagVersionRange2 in A_1.OldItems)
				{
					this.InvalidateRange(tagVersionRange2.VersionRange);
				}
				break;
			default:
				ITextSnapshot currentSnapshot = ((ITextDocument)base.Document).CurrentSnapshot;
				this.InvalidateRange(currentSnapshot.Version.CreateRange(((ITextRangeProvider)currentSnapshot).TextRange));
				break;
			}
		}

		private ObservableTagCollection<T> tags;

		private int updateCount;

		private object syncRoot = new object();

		private TextSnapshotRange pendingRange = TextSnapshotRange.Deleted;

		private class UpdateScope : DisposableObject
		{
			public UpdateScope(CollectionBackedTagger<T> A_0)
			{
				this.tagger = A_0;
				A_0.IncrementUpdateCount();
			}

			protected override void Dispose(bool disposing)
			{
				if (this.tagger != null)
				{
					this.tagger.EndUpdate();
					this.tagger = null;
				}
				base.Dispose(disposing);
			}

			private CollectionBackedTagger<T> tagger;
		}
	}
}
