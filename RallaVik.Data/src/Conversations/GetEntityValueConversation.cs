#region Using directives

using System;

using RallaVik.Serialization;
using RallaVik.Common;
using RallaVik.Data.Messages;
 
#endregion

namespace RallaVik.Data.Conversations 
{
    /// <summary>
    /// This class implements the client side protocol for retrieving an attribute
    /// from an entity. The attribute should be of a type that can be converted to
    /// a string.
    /// </summary>                                            
    internal sealed class GetEntityValueConversation : RallaVikConversation
    {
        #region Private Variables

        /// <summary>
        /// Value is returned from the server once the request has been serviced.
        /// </summary>
        private string stringValue;      
        /// <summary>
        /// The request.
        /// </summary>
        private GetEntityValueRequest request;
        #endregion

        #region Constructor
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="entityName">A literal string containing the entity</param>
        /// <param name="attributeName">A literal string containing the attribute name</param>
        public GetEntityValueConversation(string entityName, string attributeName, int milliseconds)
        {
            request = new GetEntityValueRequest();
            request.EntityName = entityName;
            request.AttributeName = attributeName;
            request.MillisecondUpdateRate = (ushort) milliseconds;
            request.Associate(this);
        }
        #endregion

        #region Public Properties
        
        /// <summary>
        /// Upon completion of a GetAttribute request, this holds the value
        /// retrieved. 
        /// </summary>
        public string StringValue
        {
            get {
                return stringValue;
            }
        }

 
        #endregion

        #region Public Overrides

        /// <summary>
        /// Send the previously constructed GetEntityValueRequest message to the server.
        /// The server may ignore this request or process it and begin updating
        /// the client on changes to this entity's user defined attribute.
        /// </summary>
        ///
        /// <param name="session">Session reference.</param>
        public override void Start(IObjectSession session)
        {
            // Send the request and complete our startup.
            session.Send(request);
        }
        #endregion

        /// <summary>
        /// Handle value updates, set results and the end of the conversation.
        /// </summary>
		///
        /// <param name="message">Message received.</param>
        /// <param name="session">Session to receive the notification.</param>
        public override void Process(IConversationMessage message, IObjectSession session)
        {
            if (message is EntityStringValueMessage) {
                EntityStringValueMessage valueMessage = (EntityStringValueMessage) message;
                this.stringValue = valueMessage.StringValue;
                OnValueReceived(EventArgs.Empty);
            } else if(message.IsConversationTerminator) {
                this.SetConversationOver();
            } else if (StringValueSetCompleted != null) {
                if (message is SuccessMessage) {
                    StringValueSetCompleted(this, new CommsReplyArgs(true));
                    return;
                }

                if (message is FailureMessage) {
                    FailureMessage failureMessage = (FailureMessage) message;
                    CommsReplyArgs args = new CommsReplyArgs(failureMessage);
                    StringValueSetCompleted(this, args);
                    return;
                }
            }
        }

        /// <summary>
        /// Tell the client application we've received a new value.
        /// </summary>
        public event EventHandler ValueReceived;
        
        private void OnValueReceived(EventArgs e)
        {
            if(ValueReceived != null) {
                ValueReceived(this, e);
            }
        }

        public event CommsReplyHandler StringValueSetCompleted;
    }
}
