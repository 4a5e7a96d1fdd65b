using RallaVik.Common;

namespace RallaVik.Serialization
{
	public interface IConversation : IConversationMessageSink
	{
		void Process(IConversationMessage message, IObjectSession session);
		// Session can be null for disconnects.
		void Finish(IObjectSession session);
		bool IsOver { get; }
		// Sends messages in the send buffer, and clears the buffer.
		bool HasMessagesToSend { get; }
		void SendMessage(IObjectSession session);
		uint ConversationID { get; }
	}

	/// <summary>
	/// This class is the base class for any conversation (synchronous or asynchronous).
	/// </summary>
	public abstract class Conversation : DisposableResource, IConversation
	{
		// base constructor is where nextConversationId is incremented, since the next one
		// is assigned at construction time.
		#region Constructors
		public Conversation()
		{
			// The shared counter is incremented without synchronization, so conversations created
			// on several threads at once may share an ID; it also wraps past uint.MaxValue to 0.
			conversationID = nextConversationID++;
		}
		#endregion Constructors
		#region IConversationMessageSink Members
		public abstract void Process(IConversationMessage message, IObjectSession session);
		public abstract void Finish(IObjectSession session);
		public abstract bool IsOver { get; }
		#endregion IConversationMessageSink Members
		#region Accessors
		public virtual bool HasMessagesToSend
		{
			get { return false; }
		}

		public virtual void SendMessage(IObjectSession session)
		{
		}

		public uint ConversationID
		{
			get { return conversationID; }
		}
		#endregion Accessors
		#region Members
		private uint			conversationID;
		// This id starts with 1.  0 is invalid so that we can debug uninitialized conversation IDs.
		static uint	nextConversationID = 1;
		#endregion Members
	}
}
