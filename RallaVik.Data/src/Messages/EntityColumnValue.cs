/*
 * Holds one column value of an entity row as a serializable message object. A separate null flag
 * sits beside the string, so a null value can be told apart from an empty string. Equality,
 * hashing and visitor serialization all cover the same two fields, flag first, plus the base
 * object's state.
 */
using System;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>
	/// This is the value of a DataRow column, which may be null.
	/// </summary>
	internal class EntityColumnValue : MetaObject
	{
		private bool nullValue;
		private string stringValue;

		public EntityColumnValue()
		{
			TypeID = (uint)MetaObjectType.EntityColumnValueType;
		}
		
		public bool NullValue
		{
			get {return this.nullValue;}
			set {this.nullValue = value;}
		}
		
		public string StringValue
		{
			get {return this.stringValue;}
			set {this.stringValue = value;}
		}


		#region Equals

		public override bool Equals(object o)
		{
			if (o == null) return false;
			if (this.GetType() != o.GetType()) return false; // won't tolerate derived classes!
			EntityColumnValue other = (EntityColumnValue)o;
			if (this.nullValue != other.nullValue) return false;
			if (this.stringValue != other.stringValue) return false;
			return base.Equals (other);
		}

		public override int GetHashCode()
		{
			int result = this.nullValue.GetHashCode();
			// A null string adds 0 to the hash, which fits Equals treating two null strings as
			// equal.
			result ^= (stringValue != null ? stringValue.GetHashCode() : 0);
			result ^= base.GetHashCode ();
			return result;
		}

		#endregion


		#region Serialization

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(EntityColumnValue), field))
			{
				base.AcceptVisitor(visitor, null);
				visitor.ProcessBoolean(MetaInfo.NULL_VALUE, ref nullValue);
				visitor.ProcessString(MetaInfo.STRING_VALUE, ref stringValue);
				// Only the exact class closes the body length, so a subclass that calls this
				// method can write its own fields first and then close the length itself.
				if (this.GetType() == typeof(EntityColumnValue)) visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				visitor.EndType(typeof(EntityColumnValue), field);
			}
		}
		
		internal class MetaInfo : MetaObject.MetaInfo
		{
			public static readonly MetaFieldInfo NULL_VALUE = new MetaFieldInfo(typeof(EntityColumnValue), "nullValue", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo STRING_VALUE = new MetaFieldInfo(typeof(EntityColumnValue), "stringValue", FieldPurpose.Normal, 0);
		}
		#endregion
	}
}
