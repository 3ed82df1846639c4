using System;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Represents an autocompletion item, which is an element in the <see cref="AutoCompletionSession"/>.
    /// </summary>
    public class CompletionData : ICompletionItem
    {
        /// <summary>
        /// Gets or sets the complete identifier.
        /// </summary>
        public string Identifier { get; private set; }
        
        /// <summary>
        /// Gets or sets the autocompletion's display text.
        /// </summary>
        public string DisplayText { get; private set; }
        
        /// <summary>
        /// Gets or sets the autocompletion's <see cref="CompletionObjectType"/>.
        /// </summary>
        public CompletionObjectType Type { get; private set; }

        /// <summary>
        /// Creates a new instance of the CompletionData class with the provided parameters.
        /// </summary>
        /// <param name="identifier">Element name.</param>
        /// <param name="type">Element <see cref="CompletionObjectType"/>.</param>
        /// <param name="displayText">Text to be displayed, can be <code>null</code>.</param>
        public CompletionData(string identifier, CompletionObjectType type, string displayText = null)
        {
            Identifier = identifier;
            Type = type;
            DisplayText = displayText;
        }

        ///<summary>
        /// <see cref="ICompletionItem.AutoCompletePostText"/>
        ///</summary>
        public string AutoCompletePostText
        {
            get
            {
                return "";
            }
        }

        ///<summary>
        /// <see cref="ICompletionItem.AutoCompletePreText"/>
        ///</summary>
        public string AutoCompletePreText
        {
            get
            {
                return this.Identifier;
            }
        }

        ///<summary>
        /// <see cref="ICompletionItem.DescriptionProvider"/>
        ///</summary>
        public IContentProvider DescriptionProvider
        {
            get
            {
                return null;
            }
        }

        ///<summary>
        /// <see cref="ICompletionItem.ImageSourceProvider"/>
        ///</summary>
        public IImageSourceProvider ImageSourceProvider
        {
            get;
            set;
        }


        ///<summary>
        /// <see cref="ICompletionItem.Tag"/>
        ///</summary>
        public object Tag
        {
            get;
            set;
        }


        ///<summary>
        /// <see cref="ICompletionItem.Text"/>
        ///</summary>
        public string Text
        {
            get
            {
                return (DisplayText == null) ? Identifier : DisplayText;
            }
        }
    }
}
