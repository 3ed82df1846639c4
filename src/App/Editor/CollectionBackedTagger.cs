/*
 * Serves editor tags for a document from an observable collection of version-tracked tag ranges,
 * and raises tag-change notifications when that collection changes. The constructor subscribes
 * through a weak event handler, so adds and removes flow into InvalidateRange. That method either
 * raises TagsChanged at once or, inside a BeginUpdate scope, merges the range into one pending
 * range. Disposing the outermost scope raises a single notification for the merged range. GetTags
 * translates each stored range to the requested snapshot and drops tags whose text was deleted.
 */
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
		public CollectionBackedTagger(ObservableTagCollection<T> tags, string key, IEnumerable<Ordering> orderings, ICodeDocument document, bool isForLanguage) : base(key, orderings, document, isForLanguage)
		{
			this.tags = tags;
			this.SubscribeToCollection();
		}

		/// <summary>
		/// Yields one result for each pair of a stored tag on the requested snapshot's document and
		/// a requested range it touches, so a tag overlapping two requested ranges is yielded
		/// twice. A zero-length range counts when the other range contains it, because overlap
		/// alone would miss it.
		/// </summary>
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
				if (tagVersionRange.VersionRange.Document == textSnapshot.Document)
				{
					TextSnapshotRange tagRange = tagVersionRange.VersionRange.Translate(textSnapshot);
					if (tagRange.IsDeleted)
					{
						orphanedTags.Add(tagVersionRange);
					}
					else
					{
						foreach (TextSnapshotRange snapshotRange in snapshotRanges)
						{
							if ((snapshotRange.IsZeroLength && tagRange.Contains(snapshotRange)) || (tagRange.IsZeroLength && snapshotRange.Contains(tagRange)) || snapshotRange.OverlapsWith(tagRange))
							{
								yield return new TagSnapshotRange<T>(tagRange, tagVersionRange.Tag);
							}
						}
					}
				}
			}
			// The handler is detached while deleted-range tags are removed, so the removal raises
			// no invalidations for text that no longer exists. Because this is an iterator, the
			// cleanup runs only when the caller enumerates to the end.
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

		/// <summary>
		/// Decrements the nesting count, never below zero. Only when the count reaches zero does it
		/// clear the pending range and raise one notification for it. Nothing is raised when no
		/// change was recorded.
		/// </summary>
		private void EndUpdate()
		{
			bool updatesEnded = false;
			TextSnapshotRange changedRange;
			lock (this.syncRoot)
			{
				changedRange = this.pendingRange;
				if (this.updateCount > 0)
				{
					this.updateCount--;
				}
				updatesEnded = (this.updateCount == 0);
				if (updatesEnded)
				{
					this.pendingRange = TextSnapshotRange.Deleted;
				}
			}
			if (updatesEnded && !changedRange.IsDeleted)
			{
				base.OnTagsChanged(new TagsChangedEventArgs(changedRange));
			}
		}

		/// <summary>
		/// Outside an update the range is reported at once. Inside one it grows the pending range,
		/// so invalidating 10–20 and then 30–35 leaves 10–35 pending.
		/// </summary>
		private void InvalidateRange(ITextVersionRange versionRange)
		{
			TextSnapshotRange snapshotRange = versionRange.Translate(base.Document.CurrentSnapshot);
			if (this.updateCount > 0)
			{
				if (!this.pendingRange.IsDeleted)
				{
					this.pendingRange = new TextSnapshotRange(snapshotRange.Snapshot, TextRange.Union(this.pendingRange.TextRange, snapshotRange.TextRange));
					return;
				}
				this.pendingRange = snapshotRange;
			}
			else
			{
				base.OnTagsChanged(new TagsChangedEventArgs(snapshotRange));
			}
		}

		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			switch (e.Action)
			{
			case NotifyCollectionChangedAction.Add:
				foreach (TagVersionRange<T> tagVersionRange in e.NewItems)
				{
					this.InvalidateRange(tagVersionRange.VersionRange);
				}
				break;
			case NotifyCollectionChangedAction.Remove:
				foreach (TagVersionRange<T> tagVersionRange in e.OldItems)
				{
					this.InvalidateRange(tagVersionRange.VersionRange);
				}
				break;
			// Reset, move and replace actions invalidate the whole current snapshot.
			default:
				ITextSnapshot currentSnapshot = base.Document.CurrentSnapshot;
				this.InvalidateRange(currentSnapshot.Version.CreateRange(currentSnapshot.TextRange));
				break;
			}
		}

		private ObservableTagCollection<T> tags;

		private int updateCount;

		private object syncRoot = new object();

		/// <summary>
		/// Deleted means no change is pending.
		/// </summary>
		private TextSnapshotRange pendingRange = TextSnapshotRange.Deleted;

		private class UpdateScope : DisposableObject
		{
			public UpdateScope(CollectionBackedTagger<T> tagger)
			{
				this.tagger = tagger;
				tagger.IncrementUpdateCount();
			}

			/// <summary>
			/// Nulling the tagger makes a second Dispose skip EndUpdate, so each scope decrements
			/// the nesting count once.
			/// </summary>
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
