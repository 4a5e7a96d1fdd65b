/*
 * Routes incoming conversation messages to the Conversation they belong to and picks which
 * conversation sends next. A registry keyed by conversation ID holds the live conversations; an
 * initiator message creates and registers one, later messages are looked up by ID, and unmatched
 * ones go to an optional default sink. SendOneMessage walks the registry in round-robin order with
 * lastSendConversation as its cursor, and StopConversation and Clear reset that cursor so it does
 * not point at a dropped conversation.
 */
using System.Collections;
using System.Collections.Generic;

namespace RallaVik.Serialization
{

	public class ConversationManager : IConversationMessageSink
	{
		Dictionary<uint, Conversation> conversationRegistry = new Dictionary<uint, Conversation>();
		IConversationMessageSink defaultMessageHandler;
		Conversation lastSendConversation = null;
		
		/// <summary>
		/// Dictionary.Add throws ArgumentException if a conversation with the same ID is already
		/// registered.
		/// </summary>
		public void StartConversation(Conversation conversation)
		{	conversationRegistry.Add(conversation.ConversationID, conversation);	}
		
		public void StopConversation(Conversation conversation)
		{
			// With the cursor cleared, the next SendOneMessage starts again from the first pending
			// conversation.
			if(conversation == lastSendConversation)
				lastSendConversation = null;
			// Conversations already over are left in place here; SendOneMessage sweeps them out of
			// the registry.
			if(conversation != null
				&& !conversation.IsOver)
			{
				uint conversationID = conversation.ConversationID;
				Conversation registered = conversationRegistry[conversationID];
				if(conversation == registered)
					conversationRegistry.Remove(conversationID);
				else
					throw new ConversationException("Failed to find conversation "+conversation.ConversationID+" in the conversation registry.");
			}
		}
		
		/// <summary>
		/// Returns a copy, so callers can enumerate it while the registry changes.
		/// </summary>
		public ICollection GetConversations()
		{
			List<Conversation> list = new List<Conversation>();
			foreach(KeyValuePair<uint, Conversation> pair in conversationRegistry)
				list.Add(pair.Value);
			return list;
		}

		public void Process(IVisitable message, IObjectSession session)
		{
			IConversationMessage conversationMessage = message as IConversationMessage;
			if(conversationMessage != null)
				Process(conversationMessage, session);
			else
				throw new ConversationException("Received a "+message.GetType().Name+" message which doesn't relate to program communications.");
		}
		
		public void Process(IConversationMessage message, IObjectSession session)
		{
			if(message.IsConversationInitiator)
			{
				Conversation conversation = message.CreateConversation();
				conversation.Process(message, session);
				// A conversation that ends on its first message is never registered.
				if(!conversation.IsOver)
					conversationRegistry.Add(conversation.ConversationID, conversation);
			}
			else
			{
				// With no matching conversation and no default handler, the message is dropped
				// without error.
				Conversation conversation = null;
				if(conversationRegistry.ContainsKey(message.ConversationID))
					conversation = conversationRegistry[message.ConversationID];
				if(conversation != null)
				{
					conversation.Process(message, session);
					// The terminator reaches the conversation before its registry entry is
					// removed.
					if(message.IsConversationTerminator)
						conversationRegistry.Remove(message.ConversationID);
				}
				else if(HasDefaultMessageHandler)
					DefaultMessageHandler.Process(message, session);
			}
		}
		
		public bool HasDefaultMessageHandler
		{	get{ return defaultMessageHandler != null;	} }
		
		public IConversationMessageSink DefaultMessageHandler
		{
			get{ return defaultMessageHandler;	}
			set{ defaultMessageHandler = value;	}
		}

		// This is only intended to be used by the connection thread.
		public bool SendOneMessage(IObjectSession session)
		{
			// Example with registry order A, B, C all pending: if B was sent last, passing B sets
			// foundLast and C is chosen; if C was sent last, nextToSend stays null and the send
			// wraps to A.
			Conversation firstToSend = null;
			Conversation nextToSend = null;
			bool foundLast = false;
			List<Conversation> finished = null;
			foreach(KeyValuePair<uint, Conversation> pair in conversationRegistry)
			{
				Conversation conversation = pair.Value;
				if(conversation.IsOver)
				{
					if(finished == null)
						finished = new List<Conversation>();
					finished.Add(conversation);
				}
				else if(conversation.HasMessagesToSend)
				{
					if(firstToSend == null)
						firstToSend = conversation;
					if(conversation == lastSendConversation)
						foundLast = true;
					else
						if(foundLast && nextToSend == null)
					{
						nextToSend = conversation;
						// Because of the break, finished conversations later in the order stay
						// registered until a later call reaches them.
						break;
					}
				}
			}
			// Removal waits until enumeration ends, since a Dictionary cannot be changed while it
			// is being enumerated.
			if(finished != null)
				foreach(Conversation conversation in finished)
					conversationRegistry.Remove(conversation.ConversationID);
			
			if(nextToSend != null)
			{
				nextToSend.SendMessage(session);
				lastSendConversation = nextToSend;
				return true;
			}
			else if(firstToSend != null)
			{
				firstToSend.SendMessage(session);
				lastSendConversation = firstToSend;
				return true;
			}
			else
			{
				lastSendConversation = null;
				return false;
			}
		}
		
		public void Clear()
		{
			// Drops every conversation without calling Finish or StopConversation on any of them.
			conversationRegistry = new Dictionary<uint, Conversation>();
			lastSendConversation = null;
		}
	}

}
