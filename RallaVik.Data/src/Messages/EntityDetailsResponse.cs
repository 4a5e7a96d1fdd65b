/*
 * Defines the message that describes one entity, with twelve fields behind plain get/set
 * properties. Equality and hashing cover those fields and then the base type's. The nested
 * MetaInfo holds one static descriptor per field. AcceptVisitor hands each descriptor and a ref to
 * its field to the visitor, so one pass can read or assign the fields, base fields first and then
 * these in a fixed order. The constructor stamps the type id, so every new instance carries it
 * before any field is set.
 */
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>
	/// Server reply describing one entity. The scale limits are carried as text and the last two
	/// fields as 32-bit unsigned values.
	/// </summary>
	internal class EntityDetailsResponse : MetaMessage
	{
		/// <summary>
		/// The new modifier hides the base MetaInfo, so MetaInfo.X inside this class means these
		/// descriptors. The base length descriptor is therefore reached by its full name,
		/// MetaObject.MetaInfo.BODY_LENGTH, further down.
		/// </summary>
		new internal class MetaInfo : MetaMessage.MetaInfo
		{
			/// <summary>
			/// The name strings match the private field names below.
			/// </summary>
			public static readonly MetaFieldInfo ENTITY_NAME = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "entityName", FieldPurpose.Normal, 0);
			/// <summary>
			/// Each descriptor passes FieldPurpose.Normal and 0 as its last two arguments, the same
			/// as ENTITY_NAME.
			/// </summary>
			public static readonly MetaFieldInfo SOURCE_NAME = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "sourceName", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo TYPE_NAME = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "typeName", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo ENTITY_ADDRESS = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "entityAddress", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo SCALE_HIGH = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "scaleHigh", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo SCALE_LOW = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "scaleLow", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo DESCRIPTION1 = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "description1", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo DESCRIPTION2 = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "description2", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo ENGINEERING_UNITS = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "engineeringUnits", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo AREA_NAME = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "areaName", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo SECURITY_LEVEL = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "securityLevel", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo SCAN_TIME_SECONDS = 
				new MetaFieldInfo(typeof(EntityDetailsResponse), "scanTimeSeconds", FieldPurpose.Normal, 0);
		}
		
		private string entityName;
		private string sourceName;
		private string typeName;
		private string entityAddress;
		private string scaleHigh;
		private string scaleLow;
		private string description1;
		private string description2;
		private string engineeringUnits;
		private string areaName;
		/// <summary>
		/// The two numeric fields are unsigned and visited with Process32, so each holds 0 to
		/// 4294967295.
		/// </summary>
		private uint securityLevel;
		private uint scanTimeSeconds;
		
		#region Constructors and finalisers
		public EntityDetailsResponse()
		{
			// A new instance has null strings and zero numbers, and only this type id set.
			TypeID = (uint)MetaObjectType.EntityDetailsResponseType;
		}
		#endregion

		#region External Properties
		public string EntityName
		{
			get { return entityName; }
			set { entityName = value; }
		}
		
		public string SourceName
		{
			get { return sourceName; }
			set { sourceName = value; }
		}
		
		public string TypeName
		{
			get { return typeName; }
			set { typeName = value; }
		}

		public string EntityAddress
		{
			get { return entityAddress; }
			set { entityAddress = value; }
		}

		/// <summary>
		/// The scale limits stay text. Nothing here parses them or checks that ScaleHigh is above
		/// ScaleLow.
		/// </summary>
		public string ScaleHigh
		{
			get { return scaleHigh; }
			set { scaleHigh = value; }
		}
		public string ScaleLow
		{
			get { return scaleLow; }
			set { scaleLow = value; }
		}

		public string Description1
		{
			get { return description1; }
			set { description1 = value; }
		}

		public string Description2
		{
			get { return description2; }
			set { description2 = value; }
		}

		public string EngineeringUnits
		{
			get { return engineeringUnits; }
			set { engineeringUnits = value; }
		}
		
		public string AreaName
		{
			get { return areaName; }
			set { areaName = value; }
		}
		
		public uint SecurityLevel
		{
			get { return securityLevel; }
			set { securityLevel = value; }
		}

		public uint ScanTimeSeconds
		{
			get { return scanTimeSeconds; }
			set { scanTimeSeconds = value; }
		}

		/// <summary>
		/// Same type, all twelve fields, then the base fields.
		/// </summary>
		public override bool Equals(object o) 
		{
			if (o == null)
				return false; 

			// Exact type comparison rather than a type test, so a subclass instance never equals
			// an instance of this class. This keeps Equals symmetric between the two types.
			if (this.GetType() != o.GetType())
				return false;

			EntityDetailsResponse msg = (EntityDetailsResponse) o;

			// String inequality compares by value. Two nulls are equal, but null and an empty
			// string are not.
			if (entityName != msg.entityName)
				return false;
			
			if (sourceName != msg.sourceName)
				return false;
			
			if (typeName != msg.typeName)
				return false;
			
			if (entityAddress != msg.entityAddress)
				return false;
			
			if (scaleHigh != msg.scaleHigh)
				return false;

			if (scaleLow != msg.scaleLow)
				return false;

			if (description1 != msg.description1)
				return false;

			if (description2 != msg.description2)
				return false;

			if (engineeringUnits != msg.engineeringUnits)
				return false;

			if (areaName != msg.areaName)
				return false;

			if (securityLevel != msg.securityLevel)
				return false;
			
			if (scanTimeSeconds != msg.scanTimeSeconds)
				return false;
			
			// Reached only when all twelve fields match, so the base comparison runs last.
			return base.Equals(msg);
		}

		public override int GetHashCode()
		{
			// A null string contributes zero to the hash. Because the
			// hashes are XORed, equal fields cancel: if ScaleHigh and ScaleLow are both "100",
			// they add nothing to the hash.
			int hashCode = (entityName == null ? 0 : entityName.GetHashCode());

			hashCode ^= (sourceName == null ? 0 : sourceName.GetHashCode());
			hashCode ^= (typeName == null ? 0 : typeName.GetHashCode());
			hashCode ^= (entityAddress == null ? 0 : entityAddress.GetHashCode());
			hashCode ^= (scaleHigh == null ? 0 : scaleHigh.GetHashCode());
			hashCode ^= (scaleLow == null ? 0 : scaleLow.GetHashCode());
			hashCode ^= (description1 == null ? 0 : description1.GetHashCode());
			hashCode ^= (description2 == null ? 0 : description2.GetHashCode());
			hashCode ^= (engineeringUnits == null ? 0 : engineeringUnits.GetHashCode());
			hashCode ^= (areaName == null ? 0 : areaName.GetHashCode());
			// A uint hashes to its own value, so a security level of 3 flips the low two bits.
			hashCode ^= securityLevel.GetHashCode();
			hashCode ^= scanTimeSeconds.GetHashCode();

			// XOR is order-independent, so reordering these lines leaves the hash unchanged. Two
			// fields swapped between instances, such as ScaleHigh "0" with ScaleLow "100" against
			// the reverse, give the same hash but are not Equal.
			hashCode ^= base.GetHashCode();

			return hashCode;
		}
		#endregion

		#region AcceptVisitor method
		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			// When StartType returns false, nothing below runs: no base fields, no own fields and
			// no EndType.
			if ( visitor.StartType(typeof(EntityDetailsResponse), field) )
			{
				// Base fields come first in the stream.
				base.AcceptVisitor(visitor, null);

				// This order, ten strings and then two 32-bit values, fixes the serialized layout.
				// Adding or moving a field changes what a peer must read.
				visitor.ProcessString(MetaInfo.ENTITY_NAME, ref entityName);
				visitor.ProcessString(MetaInfo.SOURCE_NAME, ref sourceName);
				visitor.ProcessString(MetaInfo.TYPE_NAME, ref typeName);
				visitor.ProcessString(MetaInfo.ENTITY_ADDRESS, ref entityAddress);
				visitor.ProcessString(MetaInfo.SCALE_HIGH, ref scaleHigh);
				visitor.ProcessString(MetaInfo.SCALE_LOW, ref scaleLow);
				visitor.ProcessString(MetaInfo.DESCRIPTION1, ref description1);
				visitor.ProcessString(MetaInfo.DESCRIPTION2, ref description2);
				visitor.ProcessString(MetaInfo.ENGINEERING_UNITS, ref engineeringUnits);
				visitor.ProcessString(MetaInfo.AREA_NAME, ref areaName);
				// Both uint fields go through the 32-bit path by reference, so a reading visitor
				// can assign them in place.
				visitor.Process32(MetaInfo.SECURITY_LEVEL, ref securityLevel);
				visitor.Process32(MetaInfo.SCAN_TIME_SECONDS, ref scanTimeSeconds);

				// Only the most derived type closes the body length, so a subclass must do this
				// itself.
				if (this.GetType() == typeof(EntityDetailsResponse))
				{
					// The length is closed after every field, base and own, has been visited.
					visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				}

				// Paired with the StartType call above, with the same type and field arguments,
				// and reached only when that call returned true.
				visitor.EndType(typeof(EntityDetailsResponse), field);
			}
		}
		#endregion
	}
}
