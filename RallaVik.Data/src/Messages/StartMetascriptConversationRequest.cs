using RallaVik.Common;
using RallaVik.Serialization;
using System;

namespace RallaVik.Data.Messages
{
    /// <summary>
    /// A request asking the server to start a conversation running a metascript.
    /// </summary>
    internal class StartMetascriptConversationRequest : MetaMessage
    { 
        #region primary

        /// <summary>
        /// Create an un-serialized message to have the serialization architecture deserialize into.
        /// </summary>
        public StartMetascriptConversationRequest()
        {
            // Must match the value the ConstructFromThisPrototype() switch maps to
            // StartMetascriptConversationRequestType.
            this.TypeID = (uint)MetaObjectType.StartMetascriptConversationRequestType;
        }

        public string Script
        {
            get { return script; }
            set { script = value; }
        }
        public string DefaultEntity
        {
            get { return defaultEntity; }
            set { defaultEntity = value; }
        }
        public UInt16 MillisecondUpdateRate
        {
            get { return millisecondUpdateRate; }
            set { millisecondUpdateRate = value; }
        }
        public bool DebuggingConversation
        {
            get { return debuggingConversation; }
            set { debuggingConversation = value; }
        }
        /// <summary>
        /// MetaObject class instances must always have a meaningful static typeID.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;

            if (GetType() != o.GetType())
                return false;

            var typedO = (StartMetascriptConversationRequest)o;

            // Strings are compared by value with the string operator, and two nulls count as
            // equal.
            if (script != typedO.script)
                return false;

            if (defaultEntity != typedO.defaultEntity)
                return false;

            if (millisecondUpdateRate != typedO.millisecondUpdateRate)
                return false;

            if (debuggingConversation != typedO.debuggingConversation)
                return false;

            return base.Equals(typedO);
        }
        /// <summary>
        /// Get the hashcode based on the value fields of this instance.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = (script == null ? 0 : script.GetHashCode());
            hashcode ^= (defaultEntity == null ? 0 : defaultEntity.GetHashCode());
            hashcode ^= millisecondUpdateRate.GetHashCode();
            hashcode ^= debuggingConversation.GetHashCode();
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
            if (visitor.StartType(typeof(StartMetascriptConversationRequest), field))
            {
                base.AcceptVisitor(visitor, null);

                // Fields are written and read in exactly this order, script, entity, rate and
                // flag, so the order is part of the wire format.
                visitor.ProcessString(MetaInfo.SCRIPT, ref script);
                visitor.ProcessString(MetaInfo.DEFAULT_ENTITY, ref defaultEntity);
                // Sixteen bits on the wire, so the rate ranges from 0 to 65535 milliseconds.
                visitor.Process16(MetaInfo.MILLISECOND_UPDATE_RATE, ref millisecondUpdateRate);
                visitor.ProcessBoolean(MetaInfo.DEBUGGING_CONVERSATION, ref debuggingConversation);

                // Closes the body length only when this is the most derived class.
                if (GetType() == typeof(StartMetascriptConversationRequest))
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);

                visitor.EndType(typeof(StartMetascriptConversationRequest), field);
            }
        }
        #endregion

        #region MetaInfo
        internal class MetaInfo : MetaMessage.MetaInfo
        {
            /// <summary>
            /// Only sub-classes are instantiated.  This class is just a library of related static constants.
            /// </summary>
            public MetaInfo() { }

            public static readonly MetaFieldInfo SCRIPT = new MetaFieldInfo(typeof(StartMetascriptConversationRequest),
                "script", FieldPurpose.Normal, 0);

            public static readonly MetaFieldInfo DEFAULT_ENTITY = new MetaFieldInfo(typeof(StartMetascriptConversationRequest),
                "defaultEntity", FieldPurpose.Normal, 0);

            public static readonly MetaFieldInfo MILLISECOND_UPDATE_RATE = new MetaFieldInfo(typeof(StartMetascriptConversationRequest),
                "millisecondUpdateRate", FieldPurpose.Normal, 0);

            public static readonly MetaFieldInfo DEBUGGING_CONVERSATION = new MetaFieldInfo(typeof(StartMetascriptConversationRequest),
                "debuggingConversation", FieldPurpose.Normal, 0);
        }
        #endregion

        #region secondary

        private string script = null;

        /// The entity used where a command names no entity of its own.
        private string defaultEntity = null;

        /// <summary>
        /// Stays 0 until a caller sets it.
        /// </summary>
        private UInt16 millisecondUpdateRate = 0;

        /// Marks the conversation as a debugging session.
        private bool debuggingConversation = false;
        #endregion
    }
}
