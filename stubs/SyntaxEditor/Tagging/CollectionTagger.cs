// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using ActiproSoftware.Text.Utility;

namespace ActiproSoftware.Text.Tagging.Implementation
{
    /// <summary>A tagger that keeps a list of tags on tracked ranges.</summary>
    public class CollectionTagger<T> : TaggerBase<T> where T : ITag
    {
        private readonly List<TagVersionRange<T>> items = new List<TagVersionRange<T>>();
        private int batchDepth;
        private bool changePending;

        public CollectionTagger(string key, IEnumerable<Ordering> orderings, ICodeDocument document, bool isForLanguage)
            : base(key, orderings, document, isForLanguage)
        {
        }

        public TagVersionRange<T> Add(TextSnapshotRange snapshotRange, T tag)
        {
            return this.Add(new TagVersionRange<T>(snapshotRange.ToVersionRange(TextRangeTrackingModes.Default), tag));
        }

        public void Clear()
        {
            lock (this.items)
                this.items.Clear();
            this.RaiseChanged();
        }

        /// <summary>Returns an object that defers TagsChanged until it is disposed.</summary>
        public IDisposable CreateBatch()
        {
            lock (this.items)
                this.batchDepth++;
            return new DisposeAction(this.EndBatch);
        }

        public override IEnumerable<TagSnapshotRange<T>> GetTags(NormalizedTextSnapshotRangeCollection snapshotRanges, object parameter)
        {
            if (snapshotRanges == null || snapshotRanges.Count == 0)
                yield break;
            ITextSnapshot snapshot = snapshotRanges[0].Snapshot;
            foreach (TagVersionRange<T> item in this.Items)
            {
                if (item.VersionRange == null || (object)item.VersionRange.Document != snapshot.Document)
                    continue;
                TextSnapshotRange r = item.VersionRange.Translate(snapshot);
                if (r.IsDeleted)
                    continue;
                foreach (TextSnapshotRange q in snapshotRanges)
                {
                    if ((q.IsZeroLength && r.Contains(q)) || (r.IsZeroLength && q.Contains(r)) || q.OverlapsWith(r))
                    {
                        yield return new TagSnapshotRange<T>(r, item.Tag);
                        break;
                    }
                }
            }
        }

        internal TagVersionRange<T>[] Items
        {
            get
            {
                lock (this.items)
                    return this.items.ToArray();
            }
        }

        internal TagVersionRange<T> Add(TagVersionRange<T> item)
        {
            lock (this.items)
                this.items.Add(item);
            this.RaiseChanged();
            return item;
        }

        internal bool Remove(T tag)
        {
            int removed;
            lock (this.items)
                removed = this.items.RemoveAll(i => ReferenceEquals(i.Tag, tag));
            if (removed > 0)
                this.RaiseChanged();
            return removed > 0;
        }

        private void RaiseChanged()
        {
            lock (this.items)
            {
                if (this.batchDepth > 0)
                {
                    this.changePending = true;
                    return;
                }
            }
            if (this.Document?.CurrentSnapshot != null)
                this.OnTagsChanged(new TagsChangedEventArgs(this.Document.CurrentSnapshot.SnapshotRange));
        }

        private void EndBatch()
        {
            lock (this.items)
            {
                if (--this.batchDepth > 0 || !this.changePending)
                    return;
                this.changePending = false;
            }
            this.RaiseChanged();
        }
    }

    internal sealed class DisposeAction : IDisposable
    {
        private Action action;

        public DisposeAction(Action action)
        {
            this.action = action;
        }

        public void Dispose()
        {
            Action a = this.action;
            this.action = null;
            a?.Invoke();
        }
    }
}
