/*
 * Describes a message tied to a conversation by ID, able to start or end it.
 */
namespace RallaVik.Serialization
{
	public interface IConversationMessage
	{
		uint ConversationID { get; }
		bool IsConversationInitiator { get; }
		bool IsConversationTerminator { get; }
		Conversation CreateConversation();
		IVisitable Visitable { get; }
	}
}
