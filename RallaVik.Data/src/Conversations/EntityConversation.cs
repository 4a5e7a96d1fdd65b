using RallaVik.Common;
using RallaVik.Data.Messages;
using RallaVik.Serialization;

namespace RallaVik.Data.Conversations
{
    /// <summary>
    /// Define a Conversation for transferring information about an <see cref="Entity"/> object.
    /// </summary>
    internal sealed class EntityConversation : RallaVikConversation
    {
        Entity entity;
        /// <summary>
        /// Use this form for asking the server about a globally-visible Entity.
        /// </summary>
        public EntityConversation(Entity entity)
        {
            this.entity = entity;
        }

        /// <summary>
        /// The server needs to know, at the start of the conversation, which entity
        /// the client wants the properties of.
        /// </summary>
        public string EntityName { get { return entity.Name; } }
        /// <summary>
        /// Construct a starter message that has been tagged with this Conversation, and send it over the ObjectSession in
        /// the requestor's state.
        /// </summary>
        /// <param name="session">A persistent connection with a state machine.</param>
        public override void Start(IObjectSession session)
        {
            var message = new GetEntityRequest();
            message.EntityName = entity.Name;
            message.Associate(this);
            session.Send(message);
        }
        /// <summary>
        /// Process the responses to the original message as they stream in, passing
        /// entity details, attribute information, rows and failures on to the Entity.
        /// </summary>
        /// <param name="message">The current message being processed.</param>
        /// <param name="session">A persistent network connection and state machine</param>
        /// <remarks>This function is responsible for updating important parameters of the <see cref="RallaVik.Data.Entity"/>.</remarks>
        public override void Process(IConversationMessage message, IObjectSession session)
        {
            // Terminator messages are checked before anything else, so even with a null entity the
            // conversation still ends.
            if (message.IsConversationTerminator)
            {
                SetConversationOver();
                return;
            }

            // Messages of any type not handled below are ignored, and the conversation stays open.
            if (null != entity)
            {
                if (message is EntityDetailsResponse)
                {
                    var entityMessage = (EntityDetailsResponse)message;
                    entity.Set(entityMessage);
                    return;
                }
                else if (message is AttributeInfoMessage)
                {
                    var attributeInfoMessage = (AttributeInfoMessage)message;
                    entity.Add(attributeInfoMessage);
                    return;
                }
                else if (message is EntityRowMessage)
                {
                    var entityRowMessage = (EntityRowMessage)message;
                    entity.Enqueue(entityRowMessage);
                    return;
                }
                else if (message is IFailureMessage)
                {
                    entity.SetServerFailureMessage((IFailureMessage)message);
                    // A server failure ends the conversation here, with no separate terminating
                    // message needed.
                    SetConversationOver();
                    return;
                }
            }
        }
    }
}
