using System.Collections.Generic;
using System.Dynamic;

namespace NationalInstruments.MISAZA.SourceEditor
{
    // This class contains all the statuses.
    public class MessagesManager : DynamicObject
    {
        // List of statuses that exist in the dictionary
        private List<string> mExistsMessages;

        //Dictionary mapping status name to the status value
        private Dictionary<string, object> mMessagesProperties;

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            return mMessagesProperties.TryGetValue(binder.Name, out result);
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            mMessagesProperties[binder.Name] = value;
            return true;
        }

        public MessagesManager()
        {
            mExistsMessages = new List<string>
            {
                "LoopVariable",
                "Command",
                "Graph",
                "None",
                "Unknown",
                "AutoCompleteFilterFunctions",
                "AutoCompleteFilterMacros",
                "AutoCompleteFilterVariables",
                "AutoCompleteFilterTypedefs",
                "AutoCompleteFilterMiscellaneous"
            };
            // Create empty dictionary of statuses.
            mMessagesProperties = new Dictionary<string, object>();
        }

        public void InitializeMessages(List<string> messageList)
        {
            for (int i = 0; i < mExistsMessages.Count; i++)
            {
                // Create a status for each message with the given value
                mMessagesProperties[mExistsMessages[i]] = messageList[i];
            }
        }
    }
}
