/*
 * Holds a code snippet's shortcut, text and user-defined flag, copied once from an ActiproSoftware
 * IntelliPrompt ICodeSnippet in the constructor, with setters for later changes.
 */
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using System.Windows;
using System.Resources;


namespace NationalInstruments.MISAZA.SourceEditor
{
	public class CodeSnippetData
	{
		private string m_Shortcut;
		private string m_CodeText;
		private bool m_IsUserDefined;

		public string Shortcut
		{
			get
			{
				return this.m_Shortcut;
			}
			set
			{
				this.m_Shortcut = value;
			}
		}

		public string CodeText
		{
			get
			{
				return this.m_CodeText;
			}
			set
			{
				this.m_CodeText = value;
			}
		}

		public bool IsUserDefined
		{
			get
			{
				return this.m_IsUserDefined;
			}
			set
			{
				this.m_IsUserDefined = value;
			}
		}

		public CodeSnippetData(ICodeSnippet other)
		{
			this.Shortcut = other.Shortcut;
			this.CodeText = other.CodeText;
			// Any author other than the empty string, including null, marks the snippet as
			// user-defined, so only an empty author counts as not user-defined.
			this.IsUserDefined = other.Author != string.Empty;

		}
	}
}
