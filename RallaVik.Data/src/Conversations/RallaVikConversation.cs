using RallaVik.Data.Messages;
using RallaVik.Serialization;

namespace RallaVik.Data.Conversations
{
    /// <summary>
    /// All conversations packaged for RallaVik's serialization and communications architecture
    /// extend the base RallaVik.Serialization.Conversation class.  A series of messages carrying a
    /// common conversation ID is processed by one Conversation.
    /// </summary>
    internal abstract class RallaVikConversation : Conversation
    {
        private bool conversationOver = false;

        /// <summary>
        /// Construct a starter message that has been tagged with this Conversation, and send it over the ObjectSession in
        /// the requestor's state.
        /// </summary>
        /// <param name="session">a persistent connection with a state machine</param>
        public abstract void Start(IObjectSession session);

        public RallaVikConversation() { }

        /// <summary>
        /// Marks the conversation as over and, if the session is connected, sends a
        /// terminating message tagged with this Conversation.
        /// </summary>
        public override void Finish(IObjectSession session)
        {
            // The conversation is marked over even when no end message can be sent.
            conversationOver = true;

            if (session != null)
            {
                // The end message is sent only over a live session; a null or disconnected session
                // just ends locally.
                if (session.IsConnected)
                {
                    var endConversationMessage = new EndConversationMessage();
                    endConversationMessage.Associate(this);
                    session.Send(endConversationMessage);
                }
            }
        }

        /// <summary>
        /// Whether this conversation is over.
        /// </summary>
        public override bool IsOver
        {
            get
            {
                return conversationOver;
            }
        }
        /// <summary>
        /// Mark this conversation as over.
        /// </summary>
        protected void SetConversationOver()
        {
            conversationOver = true;
        }
    }
}
