/*
 * Collects the objects carried by a stream of conversation messages into a caller's list until a
 * terminator or failure message ends the conversation.
 */
using System.Collections;

using RallaVik.Common;

namespace RallaVik.Serialization
{
	public class ObjectListConversation : Conversation
	{
		IList list;
		TypedBindingList typedList;
		bool conversationComplete;
		IFailureMessage failure;

		public ObjectListConversation(IList list)
		{
			this.list = list;
			typedList = list as TypedBindingList;
		}

		public override void Process(IConversationMessage message, IObjectSession session)
		{
			// The terminator's own content is never added to the list.
			if(message.IsConversationTerminator)
			{
				conversationComplete = true;
				return;
			}
			if(message is IFailureMessage)
			{
				failure = (IFailureMessage)message;
				conversationComplete = true;
				return;
			}
			// A string-typed binding list gets each item's ToString text instead of the object.
			if(typedList != null
			&& typedList.ItemType == typeof(string))
			{
				typedList.Add(message.Visitable.ToString());
				return;
			}
			list.Add(message.Visitable);
		}
		/// <summary>
		/// Ends the conversation without recording a failure, so ThrowIfFailed stays silent.
		/// </summary>
		public override void Finish(IObjectSession session)
		{	conversationComplete = true;	}
		
		public void ThrowIfFailed()
		{
			if(failure != null)
				throw new RallaVikException(failure.ErrorMessage);
		}
		
		public override bool IsOver
		{	get{ return conversationComplete; }	}
	}

}
