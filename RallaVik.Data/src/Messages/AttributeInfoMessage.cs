#region Using directives

using System;
using RallaVik.Serialization;
using RallaVik.Common;

#endregion

namespace RallaVik.Data.Messages
{
	/// <summary>
	/// This message type is used to represent collection attribute information while
	/// retrieving a collection.
	/// </summary>
	internal class AttributeInfoMessage : MetaMessage, IAttributeInfo
	{
		/// <summary>
		/// Attribute name.
		/// </summary>
		private string name;


		/// <summary>
		/// If an attribute set is sent to the broker, will it be logged.
		/// </summary>
		private bool setsLogged = false;


		/// <summary>
		/// If an attribute set is sent to the broker, will it be confirmed.
		/// </summary>
		private bool setsConfirmed = false;


		/// <summary>
		/// If the attribute supports ramping, this tells the amount to move.
		/// </summary>
		private uint rampDeltaThousandths = 0;

		/// <summary>
		/// A standard attribute is one defined in the off the shelf model. A non-standard
		/// is a customized value.
		/// </summary>
		private bool standardAttribute = false;

		/// <summary>
		/// Specifies the type of data. This is backed
		/// by a byte to save space in serialization.
		/// </summary>
		private byte valueType = 0;  
 
		/// <summary>
		/// Specifies what the max width of a subscribed data item might be -- use only for string data.
		/// </summary>
		private ushort maxCharacterWidth = 0;

		/// <summary>
		/// Address of this attribute, computed by the server.
		/// </summary>
		private string attributeAddress;

		#region Constructors

		/// <summary>
		/// Default constructor for serialization.
		/// </summary>
		public AttributeInfoMessage() : base()
		{
			TypeID = (uint)MetaObjectType.AttributeInfoMessageType;
		}
		#endregion // Constructors

		#region Public Methods

		/// <summary>
		/// Attribute name.
		/// </summary>
		public string Name
		{
			get 
			{
				return name;
			}
			set 
			{
				name = value;
			}
		}

		/// <summary>
		/// Will sets of this attribute be logged?
		/// </summary>
		public bool SetsLogged
		{
			get
			{
				return setsLogged;
			}
			set
			{
				setsLogged = value;
			}
		}

		/// <summary>
		/// Will sets of this attribute be confirmed?
		/// </summary>
		public bool SetsConfirmed
		{
			get
			{
				return setsConfirmed;
			}
			set
			{
				setsConfirmed = value;
			}
		}

		/// <summary>
		/// How much to move the value when ramping.
		/// </summary>
		public uint RampDeltaThousandths {
			get {
				return this.rampDeltaThousandths;
			}
			set {
				this.rampDeltaThousandths = value;
			}
		}

		public bool StandardAttribute {
			get {
				return this.standardAttribute;
			}
			set {
				this.standardAttribute = value;
			}
		}

		public byte ValueType {
			get {
				return this.valueType;
			}
			set {
				this.valueType = value;
			}
		}

		public ushort MaxCharacterWidth {
			get {
				return this.maxCharacterWidth;
			}
			set {
				this.maxCharacterWidth = value;
			}
		}

		public string AttributeAddress 
		{
			get
			{
				return attributeAddress;
			}
			set
			{
				attributeAddress = value;
			}
		}

		#endregion // Public Methods
		#region Public Overrides

		public override bool Equals(Object o)
		{
			if (o == null) {
				return false;
			}

			if (!this.GetType().Equals(o.GetType()) ) {
				return false;
			}

			AttributeInfoMessage inst = (AttributeInfoMessage) o;

			if (this.name != inst.name) {
				return false;
			}

			if (this.setsLogged != inst.setsLogged) {
				return false;
			}

			if (this.setsConfirmed != inst.setsConfirmed) {
				return false;
			}

			if (this.rampDeltaThousandths != inst.rampDeltaThousandths) {
				return false;
			}

			if (this.standardAttribute != inst.standardAttribute) {
				return false;
			}

			if (this.valueType != inst.valueType) {
				return false;
			}
            
			if (this.maxCharacterWidth != inst.maxCharacterWidth) {
				return false;
			}
            
			if (this.attributeAddress != inst.attributeAddress) {
				return false;
			}
            
			return base.Equals( (object) inst);
		}

		public override int GetHashCode()
		{
			int h = (name == null) ? 0 : name.GetHashCode();
			h ^=	setsLogged.GetHashCode();
			h ^=	setsConfirmed.GetHashCode();
			h ^=	rampDeltaThousandths.GetHashCode();
			h ^=	standardAttribute.GetHashCode();
			h ^=	valueType.GetHashCode();
			h ^=	maxCharacterWidth.GetHashCode();
			h ^=	(attributeAddress == null) ? 0 : attributeAddress.GetHashCode();
            h ^=    base.GetHashCode();
			return h;
		}

		#region Field Information 
		/// <summary>
		/// Provide a run-time mechanism for pass complete field access.
		/// </summary>
		internal new class MetaInfo : MetaMessage.MetaInfo 
		{
			public static readonly MetaFieldInfo NAME                   = new MetaFieldInfo(typeof(AttributeInfoMessage), "name",                    FieldPurpose.Data, 0);
			public static readonly MetaFieldInfo SETS_LOGGED            = new MetaFieldInfo(typeof(AttributeInfoMessage), "setsLogged",               FieldPurpose.Data, 0);
			public static readonly MetaFieldInfo SETS_CONFIRMED         = new MetaFieldInfo(typeof(AttributeInfoMessage), "setsConfirmed",            FieldPurpose.Data, 0);
			public static readonly MetaFieldInfo RAMP_DELTA_THOUSANDTHS = new MetaFieldInfo(typeof(AttributeInfoMessage), "rampDeltaThousandths",      FieldPurpose.Data, 0);
			public static readonly MetaFieldInfo STANDARD_ATTRIBUTE     = new MetaFieldInfo(typeof(AttributeInfoMessage), "standardAttribute",        FieldPurpose.Data, 0);
			public static readonly MetaFieldInfo VALUE_TYPE             = new MetaFieldInfo(typeof(AttributeInfoMessage), "valueType",                FieldPurpose.Data, 0);
			public static readonly MetaFieldInfo MAX_CHARACTER_WIDTH    = new MetaFieldInfo(typeof(AttributeInfoMessage), "maxCharacterWidth",        FieldPurpose.Data, 0);
			public static readonly MetaFieldInfo ATTRIBUTE_ADDRESS      = new MetaFieldInfo(typeof(AttributeInfoMessage), "attributeAddress",         FieldPurpose.Data, 0);
		}
		
		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(AttributeInfoMessage), field)) {
				base.AcceptVisitor(visitor, null);
				
				// ****** Mandatory fields -- one of each in order ******
				visitor.ProcessString(MetaInfo.NAME,                              ref this.name);
				visitor.ProcessBoolean(MetaInfo.SETS_LOGGED,                      ref this.setsLogged);
				visitor.ProcessBoolean(MetaInfo.SETS_CONFIRMED,                   ref this.setsConfirmed);
				visitor.Process32(MetaInfo.RAMP_DELTA_THOUSANDTHS,                ref this.rampDeltaThousandths);
				visitor.ProcessBoolean(MetaInfo.STANDARD_ATTRIBUTE,               ref this.standardAttribute);
				visitor.Process8(MetaInfo.VALUE_TYPE,                             ref this.valueType);
				visitor.Process16(MetaInfo.MAX_CHARACTER_WIDTH,                   ref this.maxCharacterWidth);
				visitor.ProcessString (MetaInfo.ATTRIBUTE_ADDRESS,                ref this.attributeAddress);

				if (GetType().Equals(typeof(AttributeInfoMessage))) {
					visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
				}
				visitor.EndType(typeof(AttributeInfoMessage), field);
			}
		}
		#endregion // Field Information
		#endregion

		#region IAttributeInfo
		public bool IsEndMarker
		{
			get 
			{
				return !StringTool.IsDefined(this.Name);
			}
		}


		public MetascriptResultType AttributeValueType
		{
			get 
			{
				return(MetascriptResultType) valueType;
			}
			set 
			{
				valueType = (byte) value;
			}
		}

		public Type ColumnDataType {
			get {
				switch(AttributeValueType) {
					case MetascriptResultType.DoubleResultType:
						return typeof(System.Decimal);

					case MetascriptResultType.DurationResultType:
						return typeof(TimeSpan);

					case MetascriptResultType.TimeStampResultType:
						return typeof(DateTime);
				}

				// Default everything to strings
				return typeof(string);
			}
		}

		public object ColumnDefaultValue {
			get {
				switch(AttributeValueType) {
					case MetascriptResultType.DoubleResultType:
						return (decimal) 0;

					case MetascriptResultType.DurationResultType:
						return new TimeSpan(0);

					case MetascriptResultType.TimeStampResultType:
						return DateTime.MinValue;
				}

				// Default everything to strings
				return string.Empty;
			}
		}

		public void InitializeColumn(System.Data.DataColumn column)	{
			column.ColumnName = Name;
			column.AllowDBNull = true;
			column.AutoIncrement = false;
			column.Caption = Name;
			column.ColumnMapping = System.Data.MappingType.Element;
			column.ColumnName = Name;
			column.DataType = ColumnDataType;
			column.DefaultValue = ColumnDefaultValue;
			column.ReadOnly = false;
			column.Unique = false;
			if(MaxCharacterWidth > 0 && column.DataType.Equals(typeof(string))) {
				column.MaxLength = MaxCharacterWidth;
			}
		}

		int IAttributeInfo.RampDeltaThousandths {
			get {
				return (int) this.RampDeltaThousandths;
			}
		}

		short IAttributeInfo.MaxCharacterWidth {
			get {
				return (short) this.MaxCharacterWidth;
			}
		}

		#endregion
	}
}
