/*
 * A conversation that ends on its first incoming message. Process stores that message as the reply
 * and calls the subclass's ForwardReply, while Finish marks the conversation cancelled, and IsOver
 * turns true after either.
 */
using System.Runtime.CompilerServices;

namespace RallaVik.Serialization
{
	/// <summary>
	/// This class handles request to reply conversations.
	/// </summary>
	public abstract class RequestReply : Conversation
	{
		#region Init
		public RequestReply()
		{
		}
		#endregion Init
		#region IConversationMessageSink Members
		public override void Process(IConversationMessage message, IObjectSession session)
		{
			reply = message;
			ForwardReply();
		}

		public override void Finish(IObjectSession session)
		{
			cancelled = true;
		}
		#endregion IConversationMessageSink Members
		#region IConversationMessage Members
		public IConversationMessage Reply
		{
			get { return reply; }
		}

		/// <summary>
		/// Throws NullReferenceException if read before a reply arrives, because Reply is still
		/// null then.
		/// </summary>
		public IVisitable VisitableReply
		{
			get { return Reply.Visitable; }
		}
		#endregion IConversationMessage Members
		#region IMessageContext Members
		public override bool IsOver
		{
			get { return reply != null || cancelled; }
		}
		#endregion IMessageContext Members
		#region Internal Methods
		protected abstract void ForwardReply();
		#endregion Internal Methods
		#region Members
		IConversationMessage	reply;
		bool					cancelled;
		#endregion Members
	}
}
