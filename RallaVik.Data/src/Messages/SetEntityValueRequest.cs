/*
 * Holds an entity name, an attribute name and a new string value as a message. The constructor
 * sets its type ID, and serialization visits the base message fields first and then the three
 * strings. Equality and hashing check the three strings and then defer to the base message.
 */
using System;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>Asks the server to change a value in an entity attribute.</summary>
	internal class SetEntityValueRequest : MetaMessage
	{
		private string entityName;
		private string attributeName;
		private string stringValue;

		/// <summary>
		/// When you create one of these, also set the other values.
		/// </summary>
		public SetEntityValueRequest()
		{
			// Each instance gets this type ID; the three strings stay null until set through the
			// properties.
			TypeID = (uint)MetaObjectType.SetEntityValueRequestType;
		}

		/// <summary>The entity of interest.</summary>
		public string EntityName
		{
			get { return this.entityName; }
			set { this.entityName = value; }
		}

		/// <summary>The attribute to set.</summary>
		public string AttributeName
		{
			get { return this.attributeName; }
			set { this.attributeName = value; }
		}

		/// <summary>The new value for the attribute.</summary>
		public string StringValue
		{
			get { return this.stringValue; }
			set { this.stringValue = value; }
		}

		/// <summary>Used by an Assert.</summary>
		public override bool Equals(Object o)
		{
			if (o == null)
			{
				return false;
			}

			if (GetType() != o.GetType())
			{
				return false;
			}

			SetEntityValueRequest co = (SetEntityValueRequest)o;

			if (entityName != co.entityName)
			{
				return false;
			}
			if (attributeName != co.attributeName)
			{
				return false;
			}
			if (stringValue != co.stringValue)
			{
				return false;
			}
			return base.Equals(co);
		}

		/// <summary>Used by an Assert.</summary>
		public override int GetHashCode()
		{
			// Null strings add zero. Because XOR ignores field order, swapping two values gives
			// the same hash even though Equals tells them apart.
			int r = (entityName == null ? 0 : entityName.GetHashCode());
			r ^= (attributeName == null ? 0 : attributeName.GetHashCode());
			r ^= (stringValue == null ? 0 : stringValue.GetHashCode());
			r ^= base.GetHashCode();

			return r;
		}

		/// <summary>Used for all serialization operations.</summary>
		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(SetEntityValueRequest), field) != false)
			{
				// Base fields are visited first and the strings follow in this fixed order, which
				// reading and writing must share.
				base.AcceptVisitor(visitor, null);

				visitor.ProcessString(MetaInfo.ENTITY_NAME, ref entityName);
				visitor.ProcessString(MetaInfo.ATTRIBUTE_NAME, ref attributeName);
				visitor.ProcessString(MetaInfo.STRING_VALUE, ref stringValue);

				// The body length is closed only when this is the exact runtime type, so a
				// subclass running this method does not close it here.
				if (GetType() == typeof(SetEntityValueRequest))
				{
					visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
				}

				visitor.EndType(typeof(SetEntityValueRequest), field);
			}
		}
	
		/// <summary>
		/// These field descriptors are the keys passed to the visitor above. BODY_LENGTH is
		/// inherited from the base message's descriptors.
		/// </summary>
		internal class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly MetaFieldInfo ENTITY_NAME = new MetaFieldInfo(typeof(SetEntityValueRequest), "entityName", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo ATTRIBUTE_NAME = new MetaFieldInfo(typeof(SetEntityValueRequest), "attributeName", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo STRING_VALUE = new MetaFieldInfo(typeof(SetEntityValueRequest), "stringValue", FieldPurpose.NONE, 0);
		}
	}
}
