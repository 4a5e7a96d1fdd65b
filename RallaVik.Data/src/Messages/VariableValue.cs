using System;
using System.Data.Common;

using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>
	/// Carries one named variable's value as text, together with a byte giving its type.
	/// </summary>
	internal class VariableValue : MetaObject
	{
		new internal class MetaInfo : MetaObject.MetaInfo
		{
			public static readonly MetaFieldInfo VARIABLE_NAME = 
				new MetaFieldInfo(typeof(VariableValue), "variableName", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo VALUE_TYPE = 
				new MetaFieldInfo(typeof(VariableValue), "valueType", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo STRING_VALUE = 
				new MetaFieldInfo(typeof(VariableValue), "stringValue", FieldPurpose.Normal, 0);

		}


		private string		variableName;
		private byte		valueType;
		private string		stringValue;

		#region Constructors and Finalisers

		public VariableValue()
		{
			TypeID = (uint)MetaObjectType.VariableValueType;
		}

		#endregion

		#region External Properties

		public string VariableName
		{
			get	{	return variableName;	}
			set	{	variableName = value;	}
		}
		
		public byte ValueType
		{
			get	{	return valueType;	}
			set	{	valueType = value;	}
		}

		public string StringValue
		{
			get	{	return stringValue;	}
			set	{	stringValue = value;	}
		}

		public override bool Equals(object o) 
		{
			if (o == null)
				return false; 

			if (this.GetType() != o.GetType())
				return false;

			VariableValue msg = (VariableValue) o;

			if (variableName != msg.variableName)
				return false;

			if (valueType != msg.valueType)
				return false;

			if (stringValue != msg.stringValue)
				return false;

			return base.Equals(msg);
		}

		public override int GetHashCode()
		{
			int hashCode = (variableName == null ? 0 : variableName.GetHashCode());

			hashCode ^= valueType.GetHashCode();
			hashCode ^= (stringValue == null ? 0 : stringValue.GetHashCode());

			hashCode ^= base.GetHashCode();

			return hashCode;
		}

		#endregion

		#region AcceptVisitor method

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if ( visitor.StartType(typeof(VariableValue), field) )
			{
				base.AcceptVisitor(visitor, null);

				// Fields are visited in this order after the base fields, so this order fixes the
				// serialized layout.
				visitor.ProcessString(MetaInfo.VARIABLE_NAME, ref variableName);
				visitor.Process8(MetaInfo.VALUE_TYPE, ref valueType);
				visitor.ProcessString(MetaInfo.STRING_VALUE, ref stringValue);

				// Only the most derived type closes the body length; a subclass must close it in
				// its own AcceptVisitor.
				if (this.GetType() == typeof(VariableValue))
				{
					visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				}

				visitor.EndType(typeof(VariableValue), field);
			}
		}

		#endregion

        public RallaVikValueType VariableType
        {
            get { return (RallaVikValueType) valueType; }
            // The cast keeps only the low 8 bits of the enum value.
            set { valueType = (byte) value; }
        }
    }
}
