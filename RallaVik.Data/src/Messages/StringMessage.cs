using RallaVik.Common;
using RallaVik.Serialization;
using System;

namespace RallaVik.Data.Messages
{
    /// <summary>
    /// A message carrying a single string value.
    /// </summary>
    internal class StringMessage : MetaMessage
    { 
        #region primary

        /// <summary>
        /// Create an un-serialized message to have the serialization architecture deserialize into.
        /// </summary>
        public StringMessage()
        {
            // Must match the value the ConstructFromThisPrototype() switch maps to
            // StringMessageType.
            this.TypeID = (uint)MetaObjectType.StringMessageType;
        }

        public string StringValue
        {
            get { return stringValue; }
            set { stringValue = value; }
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

            var typedO = (StringMessage)o;

            if (stringValue != typedO.stringValue)
                return false;

            return base.Equals(typedO);
        }
        /// <summary>
        /// Overridden base class method - look at all the numeric values of member instance vars to compute a hashcode for this instance.
        /// This is very important to the function correctiveness of HashCode-dependent sets and maps.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = (stringValue == null ? 0 : stringValue.GetHashCode());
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
            if (visitor.StartType(typeof(StringMessage), field))
            {
                base.AcceptVisitor(visitor, null);

                visitor.ProcessString(MetaInfo.STRING_VALUE, ref stringValue);

                if (GetType() == typeof(StringMessage))
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);

                visitor.EndType(typeof(StringMessage), field);
            }
        }
        /// <summary>
        /// Returns the message string to the caller.
        /// </summary>
        public override string ToString()
        {
            // Returns null, not an empty string, when no value has been set.
            return stringValue;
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
            /// The "stringValue" member describes the name, type and purpose of the associated static instance variable.
            /// </summary>
            public static readonly MetaFieldInfo STRING_VALUE = new MetaFieldInfo(typeof(StringMessage),
                "stringValue", FieldPurpose.Normal, 0);
        }
        #endregion

        #region secondary
        string stringValue = null;
        #endregion
    }
}
