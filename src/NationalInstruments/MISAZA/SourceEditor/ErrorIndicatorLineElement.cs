using System;
using System.Linq;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;
using App.Editor;

namespace NationalInstruments.MISAZA.SourceEditor
{
	public class ErrorIndicatorLineElement : IComparable<ErrorIndicatorLineElement>
	{
		/// <summary>
		/// Maximum errors to dispay under error indicator glyph
		/// </summary>
		const int kMaxErrorCount = 10;

		/// <summary>
		/// Number of errors annoted in columnElements
		/// </summary>
		private int NumberOfErrors { get; set; }

		/// <summary>
		/// Errors associated with line, each error is a sub-line
		/// </summary>
		private SortedCollection<ErrorIndicatorColumnElement> columnElements = new SortedCollection<ErrorIndicatorColumnElement>();

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="line"></param>
		public ErrorIndicatorLineElement(int line)
		{
			this.Line = line;
			this.NumberOfErrors = 0;
			this.Severity = ErrorIndicatorSeverity.Warning;
		}

		/// <summary>
		/// Line number
		/// </summary>
		public int Line { get; set; }

		/// <summary>
		/// Line number before shifting
		/// </summary>
		public int LineBeforeShifting { get; set; }

		/// <summary>
		/// Error Severity
		/// </summary>
		public ErrorIndicatorSeverity Severity { get; set; }

		/// <summary>
		/// ErrorIndicatorTag
		/// </summary>
		public ErrorIndicatorTag Tag { get;  private set; }

		/// <summary>
		/// Extends a line in the error indicator
		/// </summary>
		/// <param name="element">Error element</param>
		public void InsertColumnElement(ErrorIndicatorColumnElement element)
		{
			if(element.Severity == ErrorIndicatorSeverity.Warning)
			{
				UpdateErrorSeverityAtIncludeDirective(element);
			}
			else
			{
				if (this.NumberOfErrors < kMaxErrorCount)
				{
					if (this.columnElements.Contains(element))
						return;

					this.NumberOfErrors += 1;
					this.columnElements.Add(element);

					// Atleast one of the error annotated will be of type Error
					if (element.Severity == ErrorIndicatorSeverity.Error)
						this.Severity = element.Severity;

					ConstructErrorTag();
				}
				else
				{
					bool isFirst = this.NumberOfErrors == kMaxErrorCount;
					this.NumberOfErrors += 1;
					if (isFirst) ConstructErrorTag();
				}
			}
		}

		/// <summary>
		/// Updates Error Severity For An Column Element Severity Marked As WarningAtIncludeDirective 
		/// WarningAtIncludeDirective: Errors in files included using #include
		/// </summary>
		/// <param name="element">ErrorIndicatorColumnElement</param>
		public void UpdateErrorSeverityAtIncludeDirective(ErrorIndicatorColumnElement element)
		{
			for (int index = 0; index < columnElements.Count; index++)
			{
				if (columnElements[index].Severity == ErrorIndicatorSeverity.WarningAtIncludeDirective)
				{
					columnElements[index].Severity = element.Severity;
					this.Severity = ErrorIndicatorSeverity.Error;
					ConstructErrorTag();
					break;
				}
			}
		}

		/// <summary>
		/// Return all error messages designed to the selected line by the compiler
		/// </summary>
		/// <returns>Error message</returns>
		public string LineErrorMessage()
		{
			string msgString;

			const int headerLength = 18;
			string separator = ("").PadRight(headerLength);

			var messageList = from col in columnElements
							  select col.Text;

			msgString = string.Join(separator, messageList);

			// Error count is greater than the max number of errors diaplayed, add string to tell user more error are absent
			if (NumberOfErrors > kMaxErrorCount)
				msgString += ("").PadRight(headerLength);

			return msgString;
		}

		/// <summary>
		/// IComparable implementation
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public int CompareTo(ErrorIndicatorLineElement other)
		{
			if (this.Line == other.Line)
				return 0;

			if (this.Line < other.Line)
				return -1;

			return 1;
		}

		public void RemoveAllErrorIndicators()
		{
			columnElements.Clear();
			this.NumberOfErrors = 0;
		}

		private void ConstructErrorTag()
		{
			if (this.Tag != null)
			{
				if (this.Tag.Severity != this.Severity)
				{
					Tag = new ErrorIndicatorTag(Severity) { ContentProvider = new PlainTextContentProvider(LineErrorMessage()) };
				}
				else
				{
					(this.Tag.ContentProvider as PlainTextContentProvider).Text = LineErrorMessage();
				}
			}
			else
			{
				Tag = new ErrorIndicatorTag(Severity) { ContentProvider = new PlainTextContentProvider(LineErrorMessage()) };
			}
		}
    }
}
