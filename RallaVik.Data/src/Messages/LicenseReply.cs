/*
 * Reply message carrying a baton value and a flag saying whether the licensed value is valid.
 * After the base message fields it is serialized as a 32-bit field followed by a boolean, and
 * equality and hashing cover both fields plus the base.
 */
namespace RallaVik.Data.Messages
{
	using System;
	using RallaVik.Serialization;

    internal class LicenseReply: MetaMessage
	{
        private uint baton;
        private bool licensedValueValid;

        public LicenseReply()
            : base()
        {
            // The type identifier is given as a literal, where the other messages here take theirs
            // from MetaObjectType.
            TypeID = 41;
        }
        
        public uint Baton
        {
            get
            { return (baton); }

            set
            { baton = value; }
        }

        public bool LicensedValueValid
        {
            get
            { return (licensedValueValid); }

            set
            { licensedValueValid = value; }
        }

        public override bool Equals(object o)
        {			
            if (o == null)
            {
                return false;
            }

            if (this.GetType() != o.GetType())
            {
                return false;
            }

            LicenseReply that = (LicenseReply)o;
            
            if (this.baton != that.baton)
            {
                return false;
            }

            if (this.licensedValueValid != that.licensedValueValid)
            {
                return false;
            }

            return base.Equals(that);
        }

        /// <summary>
        /// Combines both fields and the base hash with XOR, so messages that Equals treats as equal
        /// also hash alike.
        /// </summary>
        public override int GetHashCode() 
        {
            int hash = baton.GetHashCode();
            hash ^= licensedValueValid.GetHashCode();

            hash ^= base.GetHashCode();

            return (hash);
        }

        public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (visitor.StartType(typeof(LicenseReply), field))
            {
                base.AcceptVisitor(visitor, null);

                // The order of these calls sets the field order on the wire, so reading and
                // writing go through the same sequence.
                visitor.Process32(MetaInfo.BATON, ref baton);
                visitor.ProcessBoolean(MetaInfo.LICENSED_VALUE_VALID, ref licensedValueValid);

                // Closes the body length only for the exact type, not when a derived type calls
                // this method.
                if (GetType() == typeof(LicenseReply))
                {
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
                }

                visitor.EndType(typeof(LicenseReply), field);
            }
        }
  
        internal class MetaInfo: MetaMessage.MetaInfo
        {
            public MetaInfo()
            {
            }

            public static readonly MetaFieldInfo BATON = new MetaFieldInfo(typeof(LicenseReply), "baton", FieldPurpose.Normal, 0);
            public static readonly MetaFieldInfo LICENSED_VALUE_VALID = new MetaFieldInfo(typeof(LicenseReply), "licensedValueValid", FieldPurpose.Normal, 0);
        }
	}
}
