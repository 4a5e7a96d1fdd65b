using RallaVik.Common;
using RallaVik.Serialization;
using System;

namespace RallaVik.Data.Messages
{
    /// <summary>
    /// A request for the details of a named entity.
    /// </summary>
    internal class GetEntityRequest : MetaMessage
    { 
        #region primary

        /// <summary>
        /// Create an un-serialized message to have the serialization architecture deserialize into.
        /// </summary>
        public GetEntityRequest()
        {
            // Must match the value the ConstructFromThisPrototype() switch maps to
            // GetEntityRequestType.
            this.TypeID = (uint)MetaObjectType.GetEntityRequestType;
        }

        public string EntityName
        {
            get { return entityName; }
            set { entityName = value; }
        }
        /// <summary>
        /// Overridden base class method - compares with this instance to see if they are fundamentally equal in
        /// their values of instance member vars.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;

            if (GetType() != o.GetType())
                return false;

            var typedO = (GetEntityRequest)o;

            if (entityName != typedO.entityName)
                return false;

            return base.Equals(typedO);
        }
        /// <summary>
        /// Overridden base class method - look at all the numeric values of member instance vars to compute a hashcode for this instance.
        /// This is very important to the function correctiveness of HashCode-dependent sets and maps.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = (entityName == null ? 0 : entityName.GetHashCode());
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
            if (visitor.StartType(typeof(GetEntityRequest), field))
            {
                base.AcceptVisitor(visitor, null);

                // The entity name is the only field after the MetaMessage header.
                visitor.ProcessString(MetaInfo.ENTITY_NAME, ref entityName);

                if (GetType() == typeof(GetEntityRequest))
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);

                visitor.EndType(typeof(GetEntityRequest), field);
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

            /// <summary>
            /// For each data member in need of serializing, we'll need meta info to describe the data member.
            /// These meta info classes should be static, there's no reason to ever alter them or keep more than one
            /// copy of them in circulation.
            /// The "entityName" member describes the name, type and purpose of the associated static instance variable.
            /// </summary>
            public static readonly MetaFieldInfo ENTITY_NAME = new MetaFieldInfo(typeof(GetEntityRequest),
                "entityName", FieldPurpose.Normal, 0);
        }
        #endregion

        #region secondary
        string entityName = null;
        #endregion
    }
}
