/*
 * Request with no body fields of its own, which Entity associates with its conversation to ask the
 * server for the entity's details. Only the base message fields are serialized, so equality and
 * hashing defer entirely to the base.
 */
namespace RallaVik.Data.Messages
{
	using System;
	using RallaVik.Serialization;

    internal class GetEntityDetailsRequest: MetaMessage
	{
        public GetEntityDetailsRequest()
            : base()
        {
            TypeID = (uint)MetaObjectType.GetEntityDetailsRequestType;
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

            GetEntityDetailsRequest that = (GetEntityDetailsRequest)o;
            

            return base.Equals(that);
        }

        public override int GetHashCode() 
        {
            int hash = base.GetHashCode();

            return (hash);
        }

        public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (visitor.StartType(typeof(GetEntityDetailsRequest), field))
            {
                base.AcceptVisitor(visitor, null);


                // The body length is closed here only when the object is exactly this type, not
                // when a derived type calls this method.
                if (GetType() == typeof(GetEntityDetailsRequest))
                {
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
                }

                visitor.EndType(typeof(GetEntityDetailsRequest), field);
            }
        }

        internal class MetaInfo: MetaMessage.MetaInfo
        {
            public MetaInfo()
            {
            }
        }
	}
}
