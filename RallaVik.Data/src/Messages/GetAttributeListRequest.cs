/*
 * Request message asking for an attribute list, carrying one flag that says whether standard
 * attributes are included. Its MetaInfo holds the field descriptor the visitor uses for that flag,
 * and AcceptVisitor processes the base message fields before the flag.
 */
using System;

using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	internal class GetAttributeListRequest : MetaMessage
	{
		internal class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly MetaFieldInfo
				STANDARD_ATTRIBUTES_INCLUDED = new MetaFieldInfo(typeof(GetAttributeListRequest), "standardAttributesIncluded", FieldPurpose.StringData, 0);
		}

		private bool standardAttributesIncluded;

		public GetAttributeListRequest()
		{
			TypeID = (uint)MetaObjectType.GetAttributeListRequestType;
		}

		public bool StandardAttributesIncluded { get { return standardAttributesIncluded; } set { standardAttributesIncluded = value; } }

		public override bool Equals(object o)
		{
			if (o == null)
				return false;
			// Requires an exact type match, so an instance of a derived class never equals a plain
			// instance, even with the same flag.
			if (GetType() != o.GetType())
				return false;
			GetAttributeListRequest other = (GetAttributeListRequest)o;
			if (standardAttributesIncluded != other.standardAttributesIncluded)
				return false;
			return base.Equals(other);
		}
		public override int GetHashCode()
		{
			int result = standardAttributesIncluded.GetHashCode();
			result ^= base.GetHashCode();
			return result;
		}


		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(GetAttributeListRequest), field))
			{
				base.AcceptVisitor(visitor, null);
				visitor.ProcessBoolean(MetaInfo.STANDARD_ATTRIBUTES_INCLUDED, ref standardAttributesIncluded);
				// Only the most-derived type closes the body length, so a subclass can append its
				// own fields after this one before the length is ended.
				if (GetType() == typeof(GetAttributeListRequest))
				{
					visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				}
				visitor.EndType(typeof(GetAttributeListRequest), field);
			}
		}
	}
}
