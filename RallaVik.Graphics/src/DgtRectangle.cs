namespace RallaVik.Graphics
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Runtime.Serialization;
	using System.Text;

	using Syncfusion.Windows.Forms.Diagram;

	using RallaVik.Graphics.Design;

	[TypeConverter(typeof(DgtTypeConverter))]
	[Serializable()]
	public class DgtRectangle : Syncfusion.Windows.Forms.Diagram.Rectangle, IDgtStaticObject
	{
		public const string DgtTypeName = "RECTANGLE";

		#region Public Methods

		#region Constructors and Destructors

		public DgtRectangle() : base()
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the DgtRectangle class with the specified rectangle 
		/// </summary>
		/// <param name="rectangle">Specifies the rectangle</param>
		public DgtRectangle(RectangleF rectangle) : base(rectangle)
		{
			Initialize();
		}

		public DgtRectangle(DgtRectangle rectangle) : base(rectangle) 
		{
			this.label = rectangle.label;
			// The identifier is passed through Dgt.CopyEzEngID instead of being shared directly
			// with the source object.
			this.id = Dgt.CopyEzEngID(rectangle.id);
			this.shapeLayer = rectangle.shapeLayer;

			this.writeLineBackground = rectangle.writeLineBackground;
			this.dgtLineColor = rectangle.dgtLineColor;
			this.foreColor = rectangle.foreColor;
			this.backColor = rectangle.backColor;
			this.fillPattern = rectangle.fillPattern;
			borderLineWidth = rectangle.borderLineWidth;
			topLeftX = rectangle.topLeftX;
			topLeftY = rectangle.topLeftY;
			bottomRightX = rectangle.bottomRightX;
			bottomRightY = rectangle.bottomRightY;
		}
		/// <summary>
		/// Each key read here must match a key added in GetObjectData. roundnessFactor is also
		/// restored here, although the copy constructor does not copy it.
		/// </summary>
		protected DgtRectangle(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			label = info.GetString("label");
			id = info.GetString("id");
			shapeLayer = info.GetInt32("shapeLayer");
			
			writeLineBackground = info.GetBoolean("writeLineBackground");
			dgtLineColor = (DgtColor)info.GetInt32("dgtLineColor");
			foreColor = (DgtColor)info.GetInt32("foreColor");
			backColor = (DgtColor)info.GetInt32("backColor");
			fillPattern = (DgtBrushType)info.GetInt32("fillPattern");
			borderLineWidth = info.GetInt32("borderLineWidth");
			topLeftX = info.GetInt32("topLeftX");
			topLeftY = info.GetInt32("topLeftY");
			bottomRightX = info.GetInt32("bottomRightX");
			bottomRightY = info.GetInt32("bottomRightY");
			roundnessFactor = info.GetInt32("roundnessFactor");
		}
		#endregion

		// IDgtStaticObject members
		public virtual DgtCategory Category
		{
			get {return DgtCategory.Static;}
		}
		public DgtModel RallaVikModel
		{
			get{return this.model;}
			set
			{
				// Geometry is only re-derived when a different model is assigned, because VDC
				// conversion depends on the model.
				if (this.model != value)
				{
					this.model = value;
					UpdateDerivedGeometry();
				}
			}
		}

		#region Properties

		/// <summary>
		/// The layer number for this static graphic object. This layer number is only
		/// used to identify which layer the graphic object is associated with in a dynamic object
		/// </summary>
		[Category("Misc")]
		[DefaultValue(1)]
		[Description("The layer number for this static graphic object. This layer number is only used to identify which shape an object is associated with in a dynamic object with shape support")]
		[Editor(typeof(DgtShapeLayerEditor), typeof(UITypeEditor))]
		[DgtProperty]
		public int ShapeLayer
		{
			get{return shapeLayer;}
			set{Dgt.SetShapeLayer(this, ref this.shapeLayer, value);}
		}
		/// <summary>
		/// Whether the background color is used when drawing a dashed or dotted border line
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(false)]
		[DgtProperty]
		[Description("Whether the background color is used when drawing a dashed or dotted border line. Note that this is not presented in the graphic editor.")]
		public bool WriteLineBackground
		{
			get{return writeLineBackground;}
			set
			{
				Dgt.Set(this, "", ref this.writeLineBackground, value);
			}
		}

		/// <summary>
		/// Whether the inside of the rectangle is filled with the background color
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[DgtProperty]
		[Description("Whether the inside of the rectangle is filled with the background color.")]
		public bool PerformFill
		{
			// Fill on/off is encoded in the fill alpha: 255 means filled and 0 means not filled.
			// Any nonzero alpha reads back as true.
			get{return (this.FillStyle.AlphaFactor != 0);}
			set
			{
				this.FillStyle.AlphaFactor = value? 255 : 0;
			}
		}
		/// <summary>
		/// The fill color of the rectangle
		/// </summary>
		[Category("Appearance")]
		[DgtProperty]
		[Description("The foreground color of the fill brush.")]
		public DgtColor FillForegroundColor
		{
			get{return this.foreColor;}
			set
			{
				this.foreColor = value;
				UpdateFillStyle();
			}
		}
		[Category("Appearance")]
		[DgtProperty]
		[Description("The background color of the fill brush.")]
		public DgtColor FillBackgroundColor
		{
			get{return this.backColor;}
			set
			{
				this.backColor = value;
				UpdateFillStyle();
			}
		}

		/// <summary>
		/// The fill pattern for the rectangle
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(DgtBrushType.clrnSolid)]
		[DgtProperty]
		[Description("The fill pattern for the rectangle. Note that hatch patterns are not displayed by the graphic editor.")]
		public DgtBrushType FillPattern
		{
			get{return this.fillPattern;}
			set
			{
				this.fillPattern = value;
				UpdateFillStyle();
			}
		}

		/// <summary>
		/// Whether the border is drawn around the rectangle
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[DgtProperty]
		[Description("Whether a border line is drawn around the rectangle.")]
		public bool DrawBorder
		{
			// A border is considered drawn whenever its line color is not Transparent, so the
			// visibility flag lives in LineStyle rather than in a separate field.
			get{return (LineStyle.LineColor != Color.Transparent);}
			set
			{	
				if (value)
				{
					LineStyle.LineColor = Dgt.GetColor(dgtLineColor, RallaVikModel);
				}
				else
				{
					LineStyle.LineColor = Color.Transparent;
				}
			}
		}
		/// <summary>
		/// The color of the rectangle border
		/// </summary>
		[Category("Appearance")]
		[DgtProperty]
		[Description("The line color of the rectangle border.")]
		public DgtColor BorderLineColor
		{
			get{return this.dgtLineColor;}
			set
			{
				// The pixel line color is only updated while the border is visible. A transparent
				// border keeps the stored color so that setting DrawBorder to true can restore it.
				if (DrawBorder)
				{
					LineStyle.LineColor = Dgt.GetColor(value, RallaVikModel);
				}
				Dgt.Set(this, "BorderLineColor", ref this.dgtLineColor, value);
			}
		}
		/// <summary>
		/// The border line type of the rectangle
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(DgtLineType.Solid)]
		[DgtProperty]
		[Description("The line type of the rectangle's border.")]
		public DgtLineType BorderLineType
		{
			get{return (DgtLineType)LineStyle.DashStyle;}
			set{LineStyle.DashStyle = (DashStyle)value;}
		}

		/// <summary>
		/// The border line width of the rectangle
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(0)]
		[DgtProperty]
		[Description("The width of the rectangle's border line in VDC units.")]
		public int BorderLineWidth
		{
			get{return borderLineWidth;}
			set
			{
				borderLineWidth = Dgt.CheckSetVdcUnits(borderLineWidth, value);
				// A model must be attached before this setter runs, because the pixel width is
				// computed through RallaVikModel.
				LineStyle.LineWidth = (float)this.RallaVikModel.GetPixelLength(borderLineWidth);
			}
		}

		/// <summary>
		/// The roundness of the curvature in the corner of the rectangle as a value from 
		/// 0 through to 100
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(0)]
		[DgtProperty]
		[Browsable(false)]
		[Description("The amount of curvature in the rectangle corners. A zero value represents no curvature.")]
		public int RoundnessFactor
		{
			get{return roundnessFactor;}
			set{roundnessFactor = value;}
		}

		/// <summary>
		/// The x coordinate of the top left corner in VDC units
		/// </summary>
		[Category("Bounds")]
		[DgtProperty]
		[Description("The X coordinate of the top left of the rectangle in VDC units.")]
		public int TopLeftX
		{
			get{return topLeftX;}
			set
			{
				value = Dgt.CheckSetVdcUnits(topLeftX, value);
				// Only the pixel position is changed here. The topLeftX field itself is refreshed
				// by OnMove or OnBoundsChanged through UpdateDerivedGeometry.
				X = (float)this.RallaVikModel.GetPixelX(value);
			}
		}
		/// <summary>
		/// The y coordinate of the top left corner in VDC units
		/// </summary>
		[Category("Bounds")]
		[DgtProperty]
		[Description("The Y coordinate of the top left of the rectangle in VDC units.")]
		public int TopLeftY
		{
			get{return topLeftY;}
			set
			{
				value = Dgt.CheckSetVdcUnits(topLeftY, value);
				Y = (float)this.RallaVikModel.GetPixelY(value);
			}
		}
		/// <summary>
		/// The x coordinate of the botom right corner in VDC units
		/// </summary>
		[Category("Bounds")]
		[DgtProperty]
		[Description("The X coordinate of the bottom right of the rectangle in VDC units.")]
		public int BottomRightX
		{
			get{return bottomRightX;}
			set
			{
				value = Dgt.CheckSetVdcUnits(bottomRightX, value);
				// Width is computed from the VDC distance to the current left edge, so set
				// TopLeftX before BottomRightX. With topLeftX = 100 and a new value of 300, the
				// width is the pixel length of 200 VDC units.
				Width = (float)this.RallaVikModel.GetPixelX(value - topLeftX);
			}
		}
		/// <summary>
		/// The y coordinate of the bottom right corner in VDC units
		/// </summary>
		[Category("Bounds")]
		[DgtProperty]
		[Description("The Y coordinate of the bottom right of the rectangle in VDC units.")]
		public int BottomRightY
		{
			get{return bottomRightY;}
			set
			{
				value = Dgt.CheckSetVdcUnits(bottomRightY, value);
				// Height is likewise measured from topLeftY, so TopLeftY has to be set first.
				Height = (float)this.RallaVikModel.GetPixelY(value - topLeftY);
			}
		}
		public override Object Clone()
		{
			return new DgtRectangle(this);
		}

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("label", label);
			info.AddValue("id", id);
			info.AddValue("shapeLayer", shapeLayer);
			
			info.AddValue("writeLineBackground", writeLineBackground);
			// Colors and the pattern are stored by their Index as Int32 values, which the
			// deserializing constructor casts back.
			info.AddValue("dgtLineColor", dgtLineColor.Index);
			info.AddValue("foreColor", foreColor.Index);
			info.AddValue("backColor", backColor.Index);
			info.AddValue("fillPattern", fillPattern.Index);
			info.AddValue("borderLineWidth", borderLineWidth);
			info.AddValue("topLeftX", topLeftX);
			info.AddValue("topLeftY", topLeftY);
			info.AddValue("bottomRightX", bottomRightX);
			info.AddValue("bottomRightY", bottomRightY);
			info.AddValue("roundnessFactor", roundnessFactor);
		}
		#endregion

		/// <summary>
		/// DrawBorder is set before BorderLineColor so that the color setter sees a visible border
		/// and applies the black line color. The width is written straight to the fields because
		/// the BorderLineWidth setter needs a model, and none is attached yet at construction.
		/// </summary>
		private void Initialize()
		{
			this.EditStyle.AllowRotate = true;

			DrawBorder = true;
			BorderLineColor = DgtColor.clrnBlack;
			FillPattern = DgtBrushType.clrnSolid;
			FillForegroundColor = DgtColor.clrnWhite;
			FillBackgroundColor = DgtColor.clrnWhite;
			borderLineWidth = 0;
			this.LineStyle.LineWidth = 0;
			RoundnessFactor = 0;
		}
		protected override void  OnBoundsChanged(BoundsEventArgs e)
		{
			base.OnBoundsChanged (e);
			UpdateDerivedGeometry();
		}

		protected override void OnMove(MoveEventArgs e)
		{
			base.OnMove (e);
			UpdateDerivedGeometry();
		}
		protected override void OnScale(ScaleEventArgs e)
		{
			base.OnScale (e);
			UpdateDerivedGeometry();
		}
		/// <summary>
		/// Recomputes the VDC corner fields from the pixel bounds after any move, scale or bounds
		/// change, so the VDC properties follow editor drags. Nothing is recomputed while no model
		/// is attached. The current VDC value is passed in alongside each pixel value.
		/// </summary>
		public void UpdateDerivedGeometry()
		{
			if (this.RallaVikModel != null)
			{
				topLeftX = this.RallaVikModel.GetVdcX(X, topLeftX);
				topLeftY = this.RallaVikModel.GetVdcY(Y, topLeftY);
				// Bottom right is derived from X + Width and Y + Height. For example, X = 10 and
				// Width = 40 give a right edge at pixel 50, which is then converted to VDC.
				bottomRightX = this.RallaVikModel.GetVdcX(X + Width, bottomRightX);
				bottomRightY = this.RallaVikModel.GetVdcY(Y + Height, bottomRightY);
			}
		}
		private void UpdateFillStyle()
		{
			Dgt.SetFillStyle(this.FillStyle, this.RallaVikModel, this.FillPattern, 
				this.foreColor, this.backColor);
		}

        /// <summary>
        /// Exposes the protected property-changed notification to callers outside the class.
        /// </summary>
        public new void RaiseEvent(PropertyEventArgs e)
        {
            OnPropertyChanged(e);
        }

		#endregion // Public Methods

		#region Public Properties

		/// <summary>
		/// The type of this static graphic object
		/// </summary>
		[DgtProperty]
		[Description("The type of dynamic graphic object.")]
		[Category("Misc")]
		public virtual string DgtType
		{
			get{return DgtTypeName;}
		}

		/// <summary>
		/// The label is an unused property
		/// </summary>
		public string Label
		{
			get{return label;}
			// Label and ID are validated through the model, so a model must be attached before
			// either is assigned.
			set{label = this.RallaVikModel.CheckLabel(label, value);}
		}

		/// <summary>
		/// The identifier for ezIndex and ezEngine annotation
		/// </summary>
		public string ID
		{
			get {return id;}
			set {id = this.RallaVikModel.CheckID(id, value);}
		}
		/// <summary>
		/// Saves this object to the binary writer
		/// </summary>
		/// <param name="writer">Binary writer to save to</param>
		public void Save(DgtWriter writer)
		{
			writer.WriteHeader(this);

			// Field order here defines the binary file layout and must match the indexes used in
			// Load. Width and coordinates pass through the model's write adjustment, and Load
			// applies the matching read adjustment.
			writer.Write(
				Convert.ToInt32(WriteLineBackground),
				Convert.ToInt32(PerformFill),
				(int)FillForegroundColor,
				(int)FillBackgroundColor, 
				(int)FillPattern, 
				Convert.ToInt32(DrawBorder),
				(int)BorderLineColor, 
				(int)BorderLineType, 
				RallaVikModel.GetWriteAdjustedWidth(BorderLineWidth), 
				RoundnessFactor,
				RallaVikModel.GetWriteAdjustedX(TopLeftX),
				RallaVikModel.GetWriteAdjustedY(TopLeftY),
				RallaVikModel.GetWriteAdjustedX(BottomRightX),
				RallaVikModel.GetWriteAdjustedY(BottomRightY)
				);
		}

		/// <summary>
		/// Loads this object from the binary reader
		/// </summary>
		/// <param name="reader">Binary reader to load from</param>
		public void Load(DgtReader reader)
		{
			// Reads exactly the 14 integers that Save writes, in the same order: flags and colors
			// in 0-7, width in 8, roundness in 9, then the four corner coordinates in 10-13.
			// Changing either list without the other shifts every later field.
			int[] values = reader.ReadIntegers(14);

			WriteLineBackground = Convert.ToBoolean(values[0]);
			PerformFill = Convert.ToBoolean(values[1]);
			FillForegroundColor = (DgtColor)values[2];
			FillBackgroundColor = (DgtColor)values[3];
			FillPattern = (DgtBrushType)values[4];
			DrawBorder = Convert.ToBoolean(values[5]);
			BorderLineColor = (DgtColor)values[6];
			BorderLineType = (DgtLineType)values[7];

			BorderLineWidth = RallaVikModel.GetReadAdjustedWidth(values[8]);
			RoundnessFactor = values[9];

			topLeftX = RallaVikModel.GetReadAdjustedX(values[10]);
			topLeftY = RallaVikModel.GetReadAdjustedY(values[11]);
			bottomRightX = RallaVikModel.GetReadAdjustedX(values[12]);
			bottomRightY = RallaVikModel.GetReadAdjustedY(values[13]);

			// The four corners are assigned to the fields directly, bypassing the VDC setters, so
			// the on-screen shape is rebuilt here from the read values. UpdateDerivedGeometry then
			// maps the pixel bounds back to VDC.
			grfxPath = new GraphicsPath();
			grfxPath.AddRectangle(RallaVikModel.GetPixelRectangle(topLeftX, topLeftY, 
				bottomRightX, bottomRightY));
			UpdateDerivedGeometry();
		}

		#endregion // Public Properties

		#region Private Fields

		private DgtColor 		backColor;
		private int 			borderLineWidth;
		private int 			bottomRightX;
		private int 			bottomRightY;
		private DgtColor 		dgtLineColor;
		private DgtBrushType	fillPattern;
		private DgtColor 		foreColor;
		private string			id;
		private string			label;
		// reference to the model
		private DgtModel		model;
		private int 			roundnessFactor;
		// number for use with cross-reference to dynamic object(s)
		private int 			shapeLayer = 1;
		private int 			topLeftX;
		private int 			topLeftY;
		private bool 			writeLineBackground;

		#endregion // Private Fields

		bool IDgtStaticObject.Visible
		{
			get {return base.Visible;}
			set {base.Visible = value;}
		}
	}
}
