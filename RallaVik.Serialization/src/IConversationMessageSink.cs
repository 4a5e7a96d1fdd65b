/*
 * Receives conversation messages together with the session they arrived on.
 */
namespace RallaVik.Serialization
{
	public interface IConversationMessageSink
	{
		void Process(IConversationMessage message, IObjectSession session);
	}
}
