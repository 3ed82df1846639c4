// Stand-in for the editor framework, written from the project's calls.
using System;
using System.Collections.Generic;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining.Implementation
{
    /// <summary>A plain outlining node definition.</summary>
    public class OutliningNodeDefinition : IOutliningNodeDefinition
    {
        public OutliningNodeDefinition(string key) { Key = key; }

        public string Key { get; }
        public object DefaultCollapsedContent { get; set; }
        public bool HasEndDelimiter { get; set; } = true;
        public bool IsCollapsible { get; set; } = true;
        public bool IsDefaultCollapsed { get; set; }
        public bool IsImplementation { get; set; }

        public virtual object GetCollapsedContent(IOutliningNode node) => DefaultCollapsedContent;
    }

    /// <summary>An outlining source made of ranges added by a subclass for one snapshot.</summary>
    public abstract class RangeOutliningSourceBase : IOutliningSource
    {
        private readonly List<KeyValuePair<TextSnapshotRange, IOutliningNodeDefinition>> nodes =
            new List<KeyValuePair<TextSnapshotRange, IOutliningNodeDefinition>>();

        protected RangeOutliningSourceBase(ITextSnapshot snapshot) { Snapshot = snapshot; }

        internal ITextSnapshot Snapshot { get; private set; }

        protected void AddNode(TextRange textRange, IOutliningNodeDefinition definition) =>
            nodes.Add(new KeyValuePair<TextSnapshotRange, IOutliningNodeDefinition>(new TextSnapshotRange(Snapshot, textRange), definition));

        /// <summary>Moves the stored ranges onto another snapshot of the same document.</summary>
        public void TranslateTo(ITextSnapshot snapshot)
        {
            if (snapshot == null || snapshot == Snapshot) return;
            for (int i = 0; i < nodes.Count; i++)
                nodes[i] = new KeyValuePair<TextSnapshotRange, IOutliningNodeDefinition>(
                    nodes[i].Key.TranslateTo(snapshot, TextRangeTrackingModes.Default), nodes[i].Value);
            Snapshot = snapshot;
        }
    }

    /// <summary>Outlining state of a document. The stand-in builds no nodes: the root stays empty.</summary>
    public class OutliningManager : IOutliningManager
    {
        public OutliningManager(ICodeDocument document)
        {
            RootNode = new RootOutliningNode(document);
        }

        public OutliningMode ActiveMode { get; set; } = OutliningMode.Automatic;
        public IOutliningNode RootNode { get; }

        public IEnumerable<IOutliningNode> GetStartingNodes(TextSnapshotRange snapshotRange) => Array.Empty<IOutliningNode>();

        /// <summary>The root node: spans the whole current snapshot and has no children.</summary>
        private sealed class RootOutliningNode : IOutliningNode
        {
            private readonly ICodeDocument document;

            public RootOutliningNode(ICodeDocument document) { this.document = document; }

            public bool IsRoot => true;
            public bool IsCollapsed { get => false; set { } }
            public int Count => 0;
            public IOutliningNode this[int index] => null;
            public TextSnapshotRange SnapshotRange => document.CurrentSnapshot.SnapshotRange;

            public IOutliningNode FindNodeRecursive(int offset) =>
                offset >= 0 && offset <= document.CurrentSnapshot.Length ? this : null;
        }
    }
}
