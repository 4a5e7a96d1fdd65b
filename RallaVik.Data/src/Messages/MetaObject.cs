using RallaVik.Common;
using RallaVik.Serialization;
using System;

namespace RallaVik.Data.Messages
{
    /// <summary>
    /// The most basic instantiation of something that goes across the wire at the TCP/IP level.
    /// Anything that (de)serializes a datagram of information must inherit from this class,
    /// as these constitute the most basic concept of something going across the wire.
    /// </summary>
    internal class MetaObject : IVisitable
    {
        #region primary

        /// <summary>
        /// A fresh instance has typeID 0 and bodyLength 0, the same state Reset() restores.
        /// </summary>
        public MetaObject()
        {
        }

        /// <summary>
        /// Selects the subclass in ConstructFromThisPrototype(), so each subclass sets its own
        /// value in its constructor.
        /// </summary>
        public UInt32 TypeID
        {
            get { return typeID; }
            set { typeID = value; }
        }
        /// <summary>
        /// This is the size, in bytes, of the body of the message -- everything after the typeID, bodyLength fields.
        /// </summary>
        public UInt32 BodyLength
        {
            get { return bodyLength; }
            set { bodyLength = value; }
        }
        /// <summary>
        /// MetaObject class instances must always have a meaningful static typeID.
        /// </summary>
        public override bool Equals(Object o)
        {
            if (o == null)
                return false;

            // Exact runtime type match, so a subclass instance never equals a base instance even
            // with the same typeID.
            if (GetType() != o.GetType())
                return false;

            MetaObject typedO = (MetaObject)o;

            // Only typeID is compared at this level, so two plain MetaObjects with the same typeID
            // are equal whatever their bodyLength.
            if (typeID != typedO.typeID)
                return false;

            return true;
        }
        /// <summary>
        /// Get the hashcode based on the value fields of this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Consistent with Equals, which also compares only typeID; bodyLength and parent are
            // left out.
            int hashcode = typeID.GetHashCode();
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
        public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (visitor.StartType(typeof(MetaObject), field))
            {
                // The typeID is written first and the body length second; this order is the header
                // layout every message shares.
                visitor.Process32(MetaInfo.TYPE_ID, ref typeID);
                visitor.Process32(MetaInfo.BODY_LENGTH, ref bodyLength);

                // Length counting starts after the two header fields, so bodyLength covers only
                // what the subclasses write after it.
                visitor.StartSerializationLength(MetaInfo.BODY_LENGTH);

                // No EndSerializationLength here; the most derived class closes the length once
                // all its own fields are processed.
                visitor.EndType(typeof(MetaObject), field);
            }
        }
        /// <summary>
        /// Instance variables must be returned to their pristine defaults.
        /// </summary>
        public virtual void Reset()
        {
            typeID = 0;
            bodyLength = 0;
        }
        /// <summary>
        /// Create the subclass instance that matches the typeID read off the wire, so that the
        /// message contents can be deserialized into it.  The typeID and body length are copied
        /// to the new instance and this prototype is reset.  Unknown typeIDs produce an
        /// UnknownMetaObject.
        /// </summary>
        public virtual IVisitable ConstructFromThisPrototype()
        {
            // An unlisted value still casts without error and falls through to the default branch.
            MetaObjectType knownType = (MetaObjectType)this.TypeID;

            MetaObject messagePrototype;
            switch (knownType)
            {
                case MetaObjectType.SuccessMessageType: messagePrototype = new SuccessMessage(); break;
                case MetaObjectType.FailureMessageType: messagePrototype = new FailureMessage(); break;
                case MetaObjectType.LogonRequestType: messagePrototype = new LogonRequest(); break;
                case MetaObjectType.EchoMessageType: messagePrototype = new EchoMessage(); break;
                case MetaObjectType.StringMessageType: messagePrototype = new StringMessage(); break;
                case MetaObjectType.GetEntityNamesRequestType: messagePrototype = new GetEntityNamesRequest(); break;
                case MetaObjectType.EndConversationMessageType: messagePrototype = new EndConversationMessage(); break;
                case MetaObjectType.GetEntityValueRequestType: messagePrototype = new GetEntityValueRequest(); break;
                case MetaObjectType.SetEntityValueRequestType: messagePrototype = new SetEntityValueRequest(); break;
                case MetaObjectType.EntityStringValueMessageType: messagePrototype = new EntityStringValueMessage(); break;
                case MetaObjectType.RefreshValuesRequestType: messagePrototype = new RefreshValuesRequest(); break;
                case MetaObjectType.GetEntityRequestType: messagePrototype = new GetEntityRequest(); break;
                case MetaObjectType.GetEntityDetailsRequestType: messagePrototype = new GetEntityDetailsRequest(); break;
                case MetaObjectType.EntityDetailsResponseType: messagePrototype = new EntityDetailsResponse(); break;
                case MetaObjectType.GetAttributeListRequestType: messagePrototype = new GetAttributeListRequest(); break;
                case MetaObjectType.AttributeInfoMessageType: messagePrototype = new AttributeInfoMessage(); break;
                case MetaObjectType.StartMetascriptConversationRequestType: messagePrototype = new StartMetascriptConversationRequest(); break;
                case MetaObjectType.MetascriptExecutionResultType: messagePrototype = new MetascriptExecutionResult(); break;
                case MetaObjectType.MetascriptFailureMessageType: messagePrototype = new MetascriptFailureMessage(); break;
                case MetaObjectType.RunRequestType: messagePrototype = new RunRequest(); break;
                case MetaObjectType.GetEntityRowsRequestType: messagePrototype = new GetEntityRowsRequest(); break;
                case MetaObjectType.EntityRowMessageType: messagePrototype = new EntityRowMessage(); break;
                case MetaObjectType.EntityColumnValueType: messagePrototype = new EntityColumnValue(); break;
                case MetaObjectType.VariableValueType: messagePrototype = new VariableValue(); break;
                case MetaObjectType.GetFileRequestType: messagePrototype = new GetFileRequest(); break;
                case MetaObjectType.DataChunkMessageType: messagePrototype = new DataChunkMessage(); break;
                case MetaObjectType.PutFileRequestType: messagePrototype = new PutFileRequest(); break;
                case MetaObjectType.ProgressMessageType: messagePrototype = new ProgressMessage(); break;
                case MetaObjectType.DirectoryEntryMessageType: messagePrototype = new DirectoryEntryMessage(); break;
                case MetaObjectType.GetDirectoryContentsRequestType: messagePrototype = new GetDirectoryContentsRequest(); break;
                case MetaObjectType.GetCurrentDirectoryRequestType: messagePrototype = new GetCurrentDirectoryRequest(); break;
                case MetaObjectType.GetEntityValuesRequestType: messagePrototype = new GetEntityValuesRequest(); break;
                case MetaObjectType.VncLogonRequestType: messagePrototype = new VncLogonRequest(); break;
                case MetaObjectType.LogonRunRequestType: messagePrototype = new LogonRunRequest(); break;
                case MetaObjectType.MetaServerMessageType: messagePrototype = new MetaServerMessage(); break;
                case MetaObjectType.GetServerListRequestType: messagePrototype = new GetServerListRequest(); break;
                case MetaObjectType.LicenseRequestType: messagePrototype = new LicenseRequest(); break;
                case MetaObjectType.LicenseReplyType: messagePrototype = new LicenseReply(); break;
                // Any typeID not listed here becomes an UnknownMetaObject, so adding a message
                // type needs a case here too.
                default: messagePrototype = new UnknownMetaObject(); break; // we didn't know this type - at least now the conversation can continue, with perhaps undesirable consequences.
            }
            // The header already read into this prototype is carried over so the body can be read
            // into the new instance.
            messagePrototype.TypeID = TypeID;
            messagePrototype.bodyLength = bodyLength;

            // Reset after the copy so the prototype can take the next header; resetting first
            // would hand over zeros.
            Reset();

            return messagePrototype;
        }
        /// <summary>
        /// Another message object can be the parent of this message once the message is serialized
        /// into its next layer of encapsulation.  It might be useful to know what the parent was for
        /// processing upon arrival.
        /// </summary>
        public void SetParent(object newParent)
        {
            parent = newParent;
        }
        /// <summary>
        /// The parent set through SetParent(), or null if none was set.
        /// </summary>
        public object Parent
        {
            get { return parent; }
        } 
        #endregion

        #region MetaInfo
        internal class MetaInfo
        {
            /// <summary>
            /// Only sub-classes are instantiated.  This class is just a library of related static constants.
            /// </summary>
            public MetaInfo() { }

            /// <summary>
            /// For each data member in need of serializing, we'll need meta info to describe the data member.
            /// These meta info classes should be static, there's no reason to ever alter them or keep more than one
            /// copy of them in circulation.
            /// The "typeID" member describes the name, type and purpose of the associated static instance variable.
            /// </summary>
            public static readonly MetaFieldInfo TYPE_ID = new MetaFieldInfo(typeof(MetaObject),
                "typeID", FieldPurpose.ObjectTypeIdentifier, 0);

            /// <summary>
            /// For each data member in need of serializing, we'll need meta info to describe the data member.
            /// These meta info classes should be static, there's no reason to ever alter them or keep more than one
            /// copy of them in circulation.
            /// The "bodyLength" member describes the name, type and purpose of the associated instance variable.
            /// </summary>
            public static readonly MetaFieldInfo BODY_LENGTH = new MetaFieldInfo(typeof(MetaObject),
                "bodyLength", FieldPurpose.TypeBodyLength, 0);
        } 
        #endregion

        #region secondary
        /// <summary>
        /// Both stay 0 until a subclass constructor or the visitor assigns them.
        /// </summary>
        private UInt32 typeID = 0;
        private UInt32 bodyLength = 0;
        /// <summary>
        /// Only assigned through SetParent() and never serialized.
        /// </summary>
        private object parent = null;
        #endregion
    }
}
