/*
 * Request message asking for entity names, with an optional filter string that is processed after
 * the base message fields whenever a visitor serializes or reads it.
 */
using System;

using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	internal class GetEntityNamesRequest : MetaMessage
	{
		string entityFilter;

		public GetEntityNamesRequest()
		{
			TypeID = (uint)MetaObjectType.GetEntityNamesRequestType;
		}

		public string EntityFilter { get { return entityFilter; } set { entityFilter = value; } }

		public override bool Equals(object o)
		{
			if (o == null)
				return false;
			if (GetType() != o.GetType())
				return false;
			GetEntityNamesRequest other = (GetEntityNamesRequest)o;
			// Strings are compared by value, and two null filters count as equal, which matches
			// the zero hash used for null below.
			if (entityFilter != other.entityFilter)
				return false;
			return base.Equals(other);
		}
		/// <summary>
		/// A null EntityFilter hashes as zero.
		/// </summary>
		public override int GetHashCode()
		{
			int result = (entityFilter == null ? 0 : entityFilter.GetHashCode());
			result ^= base.GetHashCode();
			return result;
		}

		internal class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly MetaFieldInfo
				ENTITY_FILTER = new MetaFieldInfo(typeof(GetEntityNamesRequest), "entityFilter", FieldPurpose.StringData, 0);
		}

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(GetEntityNamesRequest), field))
			{
				// Inherited fields come before entityFilter in the stream; changing this order
				// changes the message layout.
				base.AcceptVisitor(visitor, null);
				visitor.ProcessString(MetaInfo.ENTITY_FILTER, ref entityFilter);
				// The body length is closed here only when this is the runtime type; otherwise a
				// subclass closes it.
				if (GetType() == typeof(GetEntityNamesRequest))
				{
					visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				}
				visitor.EndType(typeof(GetEntityNamesRequest), field);
			}
		}
	}
}
