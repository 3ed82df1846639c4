using System;
using NationalInstruments.MISAZA.SourceEditor.Tips;
using ActiproSoftware.Windows.Controls.SyntaxEditor.IntelliPrompt.Implementation;

namespace NationalInstruments.MISAZA.SourceEditor
{
    /// <summary>
    /// Represents the completion session related to function prototypes
    /// and controls when the session should be closed.
    /// </summary>
    public class FunctionPrototypeSession : ParameterInfoSession
    {
        private FunctionHelpProvider helpProvider = null;
        private Boolean hideAllowed = true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="provider">Our implementation of the ParameterInfoProvider</param>
        public FunctionPrototypeSession(FunctionHelpProvider provider)
            : base()
        {
            // The provider is used on every focus check, so it must not be null.
            this.helpProvider = provider;
        }

        /// <summary>
        /// Determines whether a method-tip session should close based on the fact that the
        /// method-tip control had lost keyboard focus.
        /// </summary>
        public override bool ClosesOnLostFocus
        {
            get 
            {
                // The session closes on lost focus only when hiding is allowed and the help panel
                // does not hold focus, so moving into the help panel keeps the tip open.
                return (hideAllowed && !helpProvider.HasFocus);
            }
        }

        /// <summary>
        /// Write-only switch; setting it to false keeps the session open on lost focus until it is
        /// set back to true.
        /// </summary>
        public Boolean HideAllowed
        {
            set { hideAllowed = value; }
        }
    }
}
