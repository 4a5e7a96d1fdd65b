namespace RallaVik.Graphics
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Runtime.Serialization;

	using RallaVik.Script;
	using RallaVik.Graphics.Design;

	[TypeConverter(typeof(DgtTypeConverter))]
	[DefaultProperty("ScaleHighScript")]
	[Serializable()]
	public class DgtSlider : DgtTextWidget
	{
		#region Public Methods

		#region Constructors and Destructors
 
		public DgtSlider() 
		{
		}

		public DgtSlider(PointF[] points) : base(points)
		{
		}
		public DgtSlider(DgtSlider obj) : base(obj) 
		{
			orientation = obj.orientation;
			range = obj.range;
			pageSize = obj.pageSize;
			tracking = obj.tracking;
			readDelaySeconds = obj.readDelaySeconds;
			outOfRangeColor = obj.outOfRangeColor;
			slideWidth = obj.slideWidth;
			slideHeight = obj.slideHeight;
			displayValueText = obj.displayValueText;
			decimalPlaces = obj.decimalPlaces;
			readOnly = obj.readOnly;
			editVariable = obj.editVariable;
			// note that these are completely independent copies, not referenced copies!
			scaleHighScript = (Metascript)obj.scaleHighScript.SourceCode;
			scaleLowScript = (Metascript)obj.scaleLowScript.SourceCode;
		}
		protected DgtSlider(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			orientation = (SliderOrientation)info.GetInt32("orientation");
			range = info.GetInt32("range");
			pageSize = info.GetInt32("pageSize");
			tracking = info.GetBoolean("tracking");
			readDelaySeconds = info.GetInt32("readDelaySeconds");
			outOfRangeColor = (DgtColor)info.GetInt32("outOfRangeColor");
			slideWidth = info.GetInt32("slideWidth");
			slideHeight = info.GetInt32("slideHeight");
			displayValueText = info.GetBoolean("displayValueText");
			decimalPlaces = info.GetInt32("decimalPlaces");
			readOnly = info.GetBoolean("readOnly");
			editVariable = info.GetString("editVariable");
			scaleHighScript = (Metascript)info.GetString("scaleHighScript");
			scaleLowScript = (Metascript)info.GetString("scaleLowScript");
		}
		#endregion

		#region Properties

		/// <summary>
		/// Whether the slider is horizontal or vertical
		/// </summary>
		[Category("Appearance")]
		[DgtProperty]
		[Description("Whether the slider is vertical or horizontal in orientation.")]
		public SliderOrientation Orientation
		{
			get{return orientation;}
			set
			{
				// Marks the model as modified directly instead of going through a Set helper like
				// the other properties.
				orientation = value;
				Dgt.SetModification(this.RallaVikModel);
			}
		}
		/// <summary>
		/// Whether the slider position is tracked as the edited variable changes or only when
		/// the operator changes the slider position.
		/// </summary>
		[Category("Appearance")]
		[DgtProperty]
		[Description("Whether slider tracks changes to the edit variable as they occur.")]
		public bool Tracking
		{
			get{return tracking;}
			set{SetBool("Tracking", ref tracking, value);}
		}

		/// <summary>
		/// The range (i.e. discrete steps) of the slider
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(DefaultRange)]
		[DgtProperty]
		[Description("An integer value that represents the entire range of possible slider units i.e. 0 through to the range.")]
		public int Range
		{
			get{return range;}
			set{SetInt("Range", ref range, value);}
		}
		/// <summary>
		/// The page size is the amount the slider moves when the user clicks the mouse button
		/// in within the slider area but not on the up/down selecters or on the slider bar
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(DefaultPageSize)]
		[DgtProperty]
		[Description("The number of slider units that make up a 'page'. This is the amount the slider moves when the user clicks the mouse button in within the slider area but not on the up/down selecters or on the slider bar.")]
		public int PageSize
		{
			get{return pageSize;}
			set{SetInt("PageSize", ref pageSize, value);}
		}
		/// <summary>
		/// The color the slider is drawn in when the edit variable has gone out of the slider
		/// range
		/// </summary>
		[Category("Appearance")]
		[DgtProperty]
		[Description("The color the slider is displayed in when the edited value is out of the range of the slider.")]
		public DgtColor OutOfRangeColor
		{
			get{return outOfRangeColor;}
			set{SetColor("OutOfRangeColor", ref outOfRangeColor, value);}
		}

		/// <summary>
		/// The delay to apply to external write requests. If in this number of seconds
		/// the operator does not change the slider position the write request is processed
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(0)]
		[DgtProperty]
		[Description("The time in seconds that the system will wait after detecting an external change in the edited variable before allowing the operator to modify the slider position.")]
		public int ReadDelaySeconds
		{
			get{return readDelaySeconds;}
			set{SetInt("ReadDelaySeconds", ref readDelaySeconds, value);}
		}

		/// <summary>
		/// The name of the edited variable
		/// </summary>
		[Category("Data")]
		[DefaultValue("")]
		[DgtProperty]
		[Description("The name of the variable or entity.attribute that is to be edited by the slider.")]
		public string EditVariable
		{
			get
			{
				// A null or empty name is reported as "unspecified", so the getter never returns
				// an empty string.
				if ((editVariable != null) && (editVariable.Length > 0))
				{
					return editVariable;
				}
				else
				{
					return "unspecified";
				}
			}
			set
			{
				SetString("EditVariable", ref editVariable, value);
			}
		}
		/// <summary>
		/// The script that is run to resolve the high end of the output range
		/// </summary>
		[DefaultValue("RETURN 100;")]
		[DgtProperty]
		[Description("A metascript which determines the maximum value of the edit variable. This affects how the range of the slider is interpreted with respect to the edited value.")]
		public Metascript ScaleHighScript
		{
			get{return scaleHighScript;}
			set{SetScript("ScaleHighScript", ref scaleHighScript, value);}
		}
		/// <summary>
		/// The script that is run to resolve the low end of the output range
		/// </summary>
		[DefaultValue("RETURN 0;")]
		[DgtProperty]
		[Description("A metascript which determines the minimum value of the edit variable. This affects how the range of the slider is interpreted with respect to the edited value.")]
		public Metascript ScaleLowScript
		{
			get{return scaleLowScript;}
			set{SetScript("ScaleLowScript", ref scaleLowScript, value);}
		}

		/// <summary>
		/// The width of the slider element itself in VDC units
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(DefaultSlideWidth)]
		[DgtProperty]
		[Description("The width of the slider in VDC units.")]
		public int SlideWidth
		{
			get{return slideWidth;}
			set{SetInt("SlideWidth", ref slideWidth, value);}
		}
		/// <summary>
		/// The height of the slider element itself in VDC units
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(DefaultSliderHeight)]
		[DgtProperty]
		[Description("The height of the slider in VDC units.")]
		public int SlideHeight
		{
			get{return slideHeight;}
			set{SetInt("SlideHeight", ref slideHeight, value);}
		}

		/// <summary>
		/// Whether the value text is displayed
		/// </summary>
		[Category("Appearance")]
		[DgtProperty]
		[Description("Whether the slider value text is displayed.")]
		public bool DisplayValueText
		{
			get{return displayValueText;}
			set{SetBool("DisplayValueText", ref displayValueText, value);}
		}

		/// <summary>
		/// The number of decimal places to display the output with
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(0)]
		[DgtProperty]
		[Description("The number of decimal places to display the edit variable with.")]
		public int DecimalPlaces
		{
			get{return decimalPlaces;}
			set{SetInt("DecimalPlaces", ref decimalPlaces, value);}
		}

		/// <summary>
		/// Whether this slider is read only (i.e. display only)
		/// </summary>
		[Category("Behavior")]
		[DgtProperty]
		[Description("Whether the slider is read only.")]
		public bool ReadOnly
		{
			get{return readOnly;}
			set{SetBool("ReadOnly", ref readOnly, value);}
		}

		#endregion // Public Properties

		public enum SliderOrientation
		{
			Horizontal = 0,
			Vertical = 1
		}

		#endregion // Public Methods

		#region Protected Properties
		/// <summary>
		/// Sliders override DefaultEzEngable to return true.
		/// </summary>
		protected override bool DefaultEzEngable
		{
			get{return true;}
		}
		protected override string DrawingLabel
		{
			get{return "Slider: " + this.EditVariable;}
		}
		#endregion // Protected Properties

		#region Public Properties
		/// <summary>
		/// The type of this dynamic graphic object
		/// </summary>
		[DgtProperty]
		[Description("The type of dynamic graphic object.")]
		[Category("Misc")]
		public override string DgtType
		{
			get{return DgtTypeName;}
		}
		#endregion // Public Properties

		#region Save and Load

		public override void Save(DgtWriter writer)
		{
			writer.WriteHeader(this);
			// The field order here must match indexes 10-20 in Load.
			Write(writer,
				(int)Orientation, 
				SlideWidth, 
				SlideHeight, 
				Range,
				PageSize,
				Convert.ToInt32(Tracking),
				Convert.ToInt32(DisplayValueText),
				DecimalPlaces,
				ReadDelaySeconds,
				Convert.ToInt32(ReadOnly),
				(int)OutOfRangeColor);
			WriteBaseStringData(writer);
			// This writes the EditVariable property, which substitutes "unspecified" for a null or
			// empty name. That substitution is therefore also what gets saved to the file.
			writer.Write(EditVariable);

			writer.Write((string)ScaleHighScript);
			writer.Write((string)ScaleLowScript);
		}
		public override void Load(DgtReader reader)
		{
			// Reads 21 integers. Indexes 0-9 go to the base class, and the slider's own eleven
			// values follow at 10-20, in the same order that Save writes them.
			int[] ints = reader.ReadIntegers(21);
			Load(ints);

			Orientation = (SliderOrientation)ints[10];
			SlideWidth = ints[11];
			SlideHeight = ints[12];
			Range = ints[13];
			PageSize = ints[14];
			Tracking = Convert.ToBoolean(ints[15]);
			DisplayValueText = Convert.ToBoolean(ints[16]);
			DecimalPlaces = ints[17];
			ReadDelaySeconds = ints[18];
			ReadOnly = Convert.ToBoolean(ints[19]);
			OutOfRangeColor = (DgtColor)ints[20];

			// String data is read in the order Save writes it: base strings first, then the edit
			// variable, then the high script and finally the low script.
			ReadBaseStringData(reader);
			EditVariable = reader.ReadString();

			// The loaded text is assigned to the existing script objects' SourceCode rather than
			// replacing the objects.
			ScaleHighScript.SourceCode = reader.ReadString();
			ScaleLowScript.SourceCode = reader.ReadString();
		}
		
		#endregion // Save and Load

		/// <summary>
		/// The default page size
		/// </summary>
		public const int DefaultPageSize = 10;
		/// <summary>
		/// The default range
		/// </summary>
		public const int DefaultRange = 100;
		/// <summary>
		/// The default height of the slider
		/// </summary>
		public const int DefaultSliderHeight = 10;
		/// <summary>
		/// The default width of the slider
		/// </summary>
		public const int DefaultSlideWidth = 10;

		public const string DgtTypeName = "SLIDER";

		public override Object Clone()
		{
			return new DgtSlider(this);
		}

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// Orientation is added as the enum value itself, while the deserializing constructor
			// reads it back with GetInt32.
			info.AddValue("orientation", orientation);
			info.AddValue("range", range);
			info.AddValue("pageSize", pageSize);
			info.AddValue("tracking", tracking);
			info.AddValue("readDelaySeconds", readDelaySeconds);
			info.AddValue("outOfRangeColor", (int)outOfRangeColor);
			info.AddValue("slideWidth", slideWidth);
			info.AddValue("slideHeight", slideHeight);
			info.AddValue("displayValueText", displayValueText);
			info.AddValue("decimalPlaces", decimalPlaces);
			info.AddValue("readOnly", readOnly);
			info.AddValue("editVariable", editVariable);
			// Scripts are stored as source text and rebuilt through the Metascript conversion on
			// deserialization.
			info.AddValue("scaleHighScript", scaleHighScript.SourceCode);
			info.AddValue("scaleLowScript", scaleLowScript.SourceCode);
		}

		#region Private Fields

		// whether to display the value text
		private bool displayValueText;
		// the number of decimal places to display the output value with
		private int decimalPlaces;
		// the orientation of the slider
		private SliderOrientation orientation;
		// the color the slider is drawn in when the edit variable has gone out of the slider
		// range
		private DgtColor outOfRangeColor;
		// the number of seconds that the system will ignore writes to the slider
		// after detecting an external change in its value
		private int readDelaySeconds;
		// whether this slider is read only
		private bool readOnly;
		// the height in VDC units of the slider element
		private int slideHeight;
		// the width in VDC units of the slider element
		private int slideWidth;
		// whether the slider tracks the edit variable as it changes or only when the operator
		// changes the slider value
		private bool tracking;
		// the name of the edited variable
		private string editVariable = "unspecified";
		// the amount the slider moves when you click in the slider bar area
		private int pageSize = DefaultPageSize;
		// the number of steps in the range
		private int range = DefaultRange;
		// the script which determines the value of the high end of the output range
		private Metascript scaleHighScript = (Metascript)"RETURN 100;";
		// the script which determines the value of the low end of the output range
		private Metascript scaleLowScript = (Metascript)"RETURN 0;";

		#endregion // Private Fields

	}
}
