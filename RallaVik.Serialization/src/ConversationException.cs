using RallaVik.Common;

namespace RallaVik.Serialization
{
	/// <summary>
	/// Thrown when a message cannot be placed in a conversation.
	/// </summary>
	public class ConversationException : RallaVikException
	{
		public ConversationException(string message) : base(message)
		{
		}
	}
}
