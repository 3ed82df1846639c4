/*
 * Describes an outlining node kind identified by a string key, with settable flags for collapsing
 * and delimiters. A collapsed node shows its first line, from where the node starts, followed by
 * "...".
 */
using System;

using ActiproSoftware.Windows.Controls.SyntaxEditor.Outlining;

namespace NationalInstruments.MISAZA.SourceEditor
{
	/// <summary>
	/// Provides the default implementation of the <see cref="IOutliningNodeDefinition"/> interface.
	/// </summary>
	public class SnapshotPreviewOutliningNodeDefinition : IOutliningNodeDefinition
	{
		// Fields
		private bool m_hasEndDelimiter;
		private bool m_isCollapsible;
		private bool m_isDefaultCollapsed;
		private bool m_isImplementation;
		private string m_key;
		#region Constructors/Destructor

		// Methods
		public SnapshotPreviewOutliningNodeDefinition(string key)
		{
			// Empty keys are rejected too, with the same ArgumentNullException.
			if (string.IsNullOrEmpty(key))
				throw new ArgumentNullException("key");

			this.Key = key;

			// New definitions are collapsible and have an end delimiter. IsDefaultCollapsed and
			// IsImplementation stay false.
			this.IsCollapsible = true;
			this.HasEndDelimiter = true;
		}
		#endregion

		/// <summary>
		/// Cuts at StartLine.EndOffset: a node starting at "if (x) {" on an indented line collapses
		/// to "if (x) {...".
		/// </summary>
		public virtual object GetCollapsedContent(IOutliningNode node) =>
			node.SnapshotRange.Snapshot.GetSubstring(node.SnapshotRange.StartOffset, node.SnapshotRange.StartLine.EndOffset - node.SnapshotRange.StartOffset) + "...";


		// Properties
		public bool HasEndDelimiter
		{
			get { return this.m_hasEndDelimiter; }
			set { this.m_hasEndDelimiter = value; }
		}

		public bool IsCollapsible
		{
			get { return this.m_isCollapsible; }
			set { this.m_isCollapsible = value; }
		}

		public bool IsDefaultCollapsed
		{
			get { return this.m_isDefaultCollapsed; }
			set { this.m_isDefaultCollapsed = value; }
		}

		public bool IsImplementation
		{
			get { return this.m_isImplementation; }
			set { this.m_isImplementation = value; }
		}

		public string Key
		{
			get { return this.m_key; }
			// The setter is private, so the key is fixed once the object is constructed.
			private set { this.m_key = value; }
		}

		// Methods
		public override string ToString() => "{" + this.Key + "}";
	}
}
