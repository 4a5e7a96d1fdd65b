using System;
using System.Collections;
using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>
	/// This message makes it possible to request an operation on MetaEntity-naming strings, where the semantics depend on the particular script. Fundamentally: a collection of GetEntityValueRequests.
	/// </summary>
	internal class GetEntityValuesRequest : MetaMessage
	{
		private ArrayList entityValueNames = new ArrayList();

		public GetEntityValuesRequest()
		{
			this.TypeID = (uint)MetaObjectType.GetEntityValuesRequestType;
		}

		public ArrayList EntityValueNames
		{
			get {return this.entityValueNames;}
			set {this.entityValueNames = value;}
		}

		#region Equals

		public override bool Equals(object o)
		{
			if (o == null) return false;
			if (this.GetType() != o.GetType()) return false; // won't tolerate derived classes!
			GetEntityValuesRequest other = (GetEntityValuesRequest)o;
			// Order matters: the same names in a different order are not equal.
			if (this.entityValueNames.Count != other.entityValueNames.Count) return false;
			for (int i = 0; i < this.entityValueNames.Count; i++)
			{
				if (!this.entityValueNames[i].Equals(other.entityValueNames[i])) return false;
			}
			return base.Equals (other);
		}

		public override int GetHashCode()
		{
			int result = 0;
			// XOR is order-independent but stays consistent with the ordered Equals, since equal
			// lists give equal hashes.
			foreach (object o in this.entityValueNames)
				result ^= o.GetHashCode();

			result ^= base.GetHashCode ();
			return result;
		}

		#endregion

		#region Serialization

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(GetEntityValuesRequest), field))
			{
				base.AcceptVisitor(visitor, null);
				// Elements are read through a MetaObject prototype, which picks each element's
				// class from its typeID; every entry must be a GetEntityValueRequest.
				visitor.ProcessCollection(MetaInfo.ENTITY_VALUE_NAMES, this, this.entityValueNames);
				if (this.GetType() == typeof(GetEntityValuesRequest)) visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				visitor.EndType(typeof(GetEntityValuesRequest), field);
			}
		}
		
		internal class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly CollectionFieldInfo ENTITY_VALUE_NAMES = new CollectionFieldInfo(typeof(GetEntityValuesRequest), "entityValueNames", new MetaObject(), 2);
		}
		#endregion
	}
}
