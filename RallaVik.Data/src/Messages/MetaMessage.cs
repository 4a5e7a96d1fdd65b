using RallaVik.Serialization;
using System;

namespace RallaVik.Data.Messages
{
    /// <summary>
    /// MetaMessages represent a conversational message.  For a full description, see the <see cref="RallaVik.Serialization.Conversation"/> class in the
    /// RallaVik.Serialization assembly.
    /// Metamessages are a small step above MetaObjects: the serialization architecture uses MetaObject directly for deserialization, which
    /// by virtue of not being a Conversation-based message class can never be involved in an on-going conversation.  MetaMessages inherit
    /// the properties of MetaObject, adding the notion that they can be a startingMessage of a Conversation.
    /// </summary>
    internal class MetaMessage : MetaObject, IConversationMessage
    { 
        #region primary

        /// <summary>
        /// Constructor.
        /// </summary>
        public MetaMessage()
        {
            // Subclass constructors run after this one and replace 0 with their own typeID.
            this.TypeID = (uint)MetaObjectType.MetaMessageType;
            // Every construction takes the next value, including instances made only to receive
            // deserialized data, whose ID the visitor then overwrites. The static counter is
            // incremented without locking and wraps after uint.MaxValue.
            messageID = nextMessageID++;
        }

        /// <summary>
        /// The messageID is important for tracking conversations across the wire.
        /// </summary>
        public UInt32 MessageID
        {
            get { return messageID; }
            set { messageID = value; }
        }
        /// <summary>
        /// The conversationID is important for tracking conversations
        /// across the wire (two people could ask the server for names at the same time).
        /// </summary>
        public UInt32 ConversationID
        {
            get { return conversationID; }
            set { conversationID = value; }
        }
        /// <summary>
        /// MetaObject class instances must always have a meaningful static typeID.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;

            // Exact runtime type match, so messages of different subclasses are never equal.
            if (GetType() != o.GetType())
                return false;

            var typedO = (MetaMessage)o;

            // Two instances with the same field values are still unequal unless their messageIDs
            // match as well.
            if (messageID != typedO.messageID)
                return false;

            if (conversationID != typedO.conversationID)
                return false;

            return base.Equals(typedO);
        }
        /// <summary>
        /// Get the hashcode based on the value fields of this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Combines the same fields Equals compares, so equal messages give equal hash codes.
            int hashcode = messageID.GetHashCode();
            hashcode ^= conversationID.GetHashCode();
            hashcode ^= base.GetHashCode();
            return hashcode;
        }
        /// <summary>
        /// Examine this object during serialization using the Visitor pattern.
        /// At this level we are dealing with bits and bytes, and so using virtual
        /// functions such as Visit(string x) would be meaningless.  At this point
        /// in processing a MetaObject the argument to visit() is really going to be
        /// the whole body of bits and bytes going across the wire.  The name of the field
        /// passed to the visit function is then the name of the message to be processed,
        /// not the field name.  The type info passed around ensures that bit-twiddling
        /// is done correctly.
        /// </summary>
        public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (visitor.StartType(typeof(MetaMessage), field))
            {
                // Null field name for the base call, so the header is written as part of this
                // message rather than as a named field.
                base.AcceptVisitor(visitor, null);

                // Both IDs follow the typeID and body length header, in this order, ahead of any
                // subclass field.
                visitor.Process32(MetaInfo.MESSAGE_ID, ref messageID);
                visitor.Process32(MetaInfo.CONVERSATION_ID, ref conversationID);

                // Only the most derived class ends the length; a subclass call would otherwise
                // close it before its own fields are written.
                if (GetType() == typeof(MetaMessage))
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);

                visitor.EndType(typeof(MetaMessage), field);
            }
        }
        #endregion

        #region conversation
        internal class MetaInfo : MetaObject.MetaInfo
        {
            /// <summary>
            /// Only sub-classes are instantiated.  This class is just a library of related static constants.
            /// </summary>
            public MetaInfo() { }

            /// <summary>
            /// For each data member in need of serializing, we'll need meta info to describe the data member.
            /// These meta info classes should be static, there's no reason to ever alter them or keep more than one
            /// copy of them in circulation.
            /// The "messageID" member describes the name, type and purpose of the associated static instance variable.
            /// </summary>
            public static readonly MetaFieldInfo MESSAGE_ID = new MetaFieldInfo(typeof(MetaMessage),
                "messageID", FieldPurpose.Normal, 0);

            /// <summary>
            /// For each data member in need of serializing, we'll need meta info to describe the data member.
            /// These meta info classes should be static, there's no reason to ever alter them or keep more than one
            /// copy of them in circulation.
            /// The "conversationID" member describes the name, type and purpose of the associated static instance variable.
            /// </summary>
            public static readonly MetaFieldInfo CONVERSATION_ID = new MetaFieldInfo(typeof(MetaMessage),
                "conversationID", FieldPurpose.Normal, 0);
        }
        /// <summary>
        /// Override this property and return true in specific MetaMessage subclasses that initiate a
        /// conversation-type of message handshake.
        /// </summary>
        public virtual bool IsConversationInitiator
        {
            // Defaults to false, so only overriding subclasses start conversations.
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Override this property and return true in specific MetaMessage subclasses that terminate a
        /// conversation.
        /// </summary>
        public virtual bool IsConversationTerminator
        {
            // Defaults to false; EntityConversation checks this to end itself.
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Construct a conversation for the given message, and set the message's conversationID appropriately.
        /// Subclasses must override the method to call the correct Conversation constructor, and finish the job of
        /// building the Conversation object.
        /// </summary>
        public virtual Conversation CreateConversation()
        {
            // Always throws here, so only classes that override it can start a conversation.
            throw new ConversationException("A " + GetType().Name +
                " class does not initiate a conversation, so CreateConversation() should not be called.");
        }
        public IVisitable Visitable
        {
            get { return this; }
        }
        /// <summary>
        /// A Conversation sets the Conversation ID of all messages so that they can match up when they return.
        /// This single-port connection is multiplexed into a number of logical conversations, each of which
        /// tags its messages with the same conversationID.
        /// </summary>
        public void Associate(Conversation conversation)
        {
            // Only the conversation ID is copied; the messageID keeps the value set at
            // construction.
            this.ConversationID = conversation.ConversationID;
        }
        #endregion

        #region secondary
        private UInt32 messageID = 0;
        private UInt32 conversationID = 0; // tag this message as being part of a conversation with its neighbors of the same conversationID

        /// <summary>
        /// Shared by every MetaMessage subclass, so IDs increase across all message types together.
        /// </summary>
        private static uint nextMessageID = 1; 
        #endregion
    }
}
