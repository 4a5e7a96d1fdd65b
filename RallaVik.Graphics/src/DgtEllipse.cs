using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Drawing;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
	/// <summary>
	/// This is the dynamic graphic's type used to draw ellipses.
	/// </summary>
	[Serializable, TypeConverter (typeof (DgtTypeConverter))]
	public class DgtEllipse : Ellipse, IDgtStaticObject
	{
		/// <summary>The same as <code>Ellipse</code>.</summary>
		public const string DgtTypeName = "ELLIPSE";
		/// <summary>
		/// The fields in VDC units (border width, center, radii) cache the pixel bounds converted
		/// back through the model; UpdateDerivedGeometry refreshes them, so a setter that only
		/// moves pixels is still reflected here.
		/// </summary>
		private DgtColor backColor;
		private int borderLineWidth;
		private int centerX;
		private int centerY;
		private DgtColor dgtLineColor;
		private DgtBrushType fillPattern;
		private DgtColor foreColor;
		private int horizontalRadius;
		private string id;
		private string label;
		private DgtModel model;
		private int verticalRadius;
		private bool writeLineBackground;
		private int shapeLayer = 1;

		#region Constructors and Initializers

		/// <summary>Instantiates a new <code>DgtEllipse</code>.</summary>
		public DgtEllipse ()
		{
			// Initialize goes through the property setters, so fill and line style are set up
			// before any model is assigned; colours resolve against a null model at this point.
			Initialize ();
		}

		/// <summary>
		/// Instantiates a new <code>DgtEllipse</code> inscribed in the specified
		/// rectangle.
		/// </summary>
		/// <param name="rectangle">The inscribing rectangle.</param>
		public DgtEllipse (RectangleF rectangle) : base (rectangle)
		{
			Initialize ();
		}

		/// <summary>
		/// Instantiates a new <code>DgtEllipse</code> as a copy of another.
		/// </summary>
		/// <param name="obj">
		/// The <code>DgtEllipse</code> to be copied,
		/// </param>
		public DgtEllipse (DgtEllipse obj) : base (obj)
		{
			label = obj.label;
			// The ID goes through Dgt.CopyEzEngID rather than a plain copy, so a copied shape does
			// not simply reuse the source's ID value.
			id = Dgt.CopyEzEngID (obj.id);
			shapeLayer = obj.shapeLayer;
			writeLineBackground = obj.writeLineBackground;
			dgtLineColor = obj.dgtLineColor;
			foreColor = obj.foreColor;
			backColor = obj.backColor;
			fillPattern = obj.fillPattern;
			borderLineWidth = obj.borderLineWidth;
			centerX = obj.centerX;
			centerY = obj.centerY;
			horizontalRadius = obj.horizontalRadius;
			verticalRadius = obj.verticalRadius;
		}

		/// <summary>
		/// Instantiates a new <code>DgtEllipse</code>.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The serialization context.</param>
		protected DgtEllipse (SerializationInfo info, StreamingContext context)
			: base (info, context)
		{
			// Keys and their types must match GetObjectData exactly; renaming a key or changing
			// its stored type breaks loading of previously serialized shapes.
			label = info.GetString ("label");
			id = info.GetString ("id");
			shapeLayer = info.GetInt32 ("shapeLayer");
			writeLineBackground = info.GetBoolean ("writeLineBackground");
			dgtLineColor = (DgtColor) info.GetInt32 ("dgtLineColor");
			foreColor = (DgtColor) info.GetInt32 ("foreColor");
			backColor = (DgtColor) info.GetInt32 ("backColor");
			fillPattern = (DgtBrushType) info.GetInt32 ("fillPattern");
			borderLineWidth = info.GetInt32 ("borderLineWidth");
			centerX = info.GetInt32 ("centerX");
			centerY = info.GetInt32 ("centerY");
			horizontalRadius = info.GetInt32 ("horizontalRadius");
			verticalRadius = info.GetInt32 ("verticalRadius");
		}

		#endregion

		#region Properties

		/// <summary>Same as <code>DgtEllipse.DgtTypeName</code>.</summary>
		[Category ("Misc")]
		[Description ("The type of dynamic graphic object.")]
		[DgtProperty]
		public string DgtType
		{
			get
			{
				return DgtTypeName;
			}
		}

		/// <summary>Indicates this is a static graphic object.</summary>
		public DgtCategory Category
		{
			get
			{
				return DgtCategory.Static;
			}
		}

		/// <summary>
		/// Gets or sets the label of this dynamic graphics object.
		/// </summary>
		public string Label
		{
			get
			{
				return label;
			}
			set
			{
				// CheckLabel receives both the old and new value, so the model can accept, adjust
				// or reject the change; the result, not the value passed in, is stored.
				label = RallaVikModel.CheckLabel (label, value);
			}
		}

		/// <summary>
		/// Gets or sets the ID of the EzEngine associated with this dynamic
		/// graphics object.
		/// </summary>
		public string ID
		{
			get
			{
				return id;
			}
			set
			{
				id = RallaVikModel.CheckID (id, value);
			}
		}

		/// <summary>
		/// Gets or sets the model associated with this static dynamic graphics
		/// object.
		/// </summary>
		public DgtModel RallaVikModel
		{
			get
			{
				return model;
			}
			set
			{
				if (model != value)
				{
					model = value;
					// Reassigning the model changes the VDC-to-pixel mapping, so the cached VDC
					// fields are recomputed from the current pixel bounds.
					UpdateDerivedGeometry ();
				}
			}
		}

		/// <summary>Gets or sets the shape layer of the dynamic graphics object.</summary>
		[Category ("Misc")]
		[Description (
			"The layer number for this static graphic object. This layer number " +
			"is only used to identify which shape an object is associated with " +
			"in a dynamic object with shape support")]
		[Editor (typeof (DgtShapeLayerEditor), typeof (UITypeEditor))]
		[DefaultValue (1)]
		[DgtProperty]
		public int ShapeLayer
		{
			get
			{
				return shapeLayer;
			}
			set
			{
				Dgt.SetShapeLayer (this, ref shapeLayer, value);
			}
		}

		/// <summary>
		/// Gets or sets whether the background color is used when drawing a
		/// dashed or dotted border line. Note that this is not presented in the
		/// graphic editor.
		/// </summary>
		[Category ("Appearance")]
		[Description (
			"Whether the background color is used when drawing a dashed or " +
			"dotted border line. Note that this is not presented in the " +
			"graphic editor.")]
		[DefaultValue (false)]
		[DgtProperty]
		public bool WriteLineBackground
		{
			get
			{
				return writeLineBackground;
			}
			set
			{
				Dgt.Set (this, "WriteLineBackground", ref writeLineBackground, value);
			}
		}

		/// <summary>
		/// Gets or sets whether the interior of the ellipse will be filled in or not.
		/// </summary>
		[Category ("Appearance")]
		[Description ("Whether the inside of the ellipse is filled with the background color.")]
		[DefaultValue (true)]
		[DgtProperty]
		public bool PerformFill
		{
			get
			{
				// Fill is encoded in the fill alpha: 0 means no fill, and any other alpha counts
				// as filled.
				return FillStyle.AlphaFactor != 0;
			}
			set
			{
				FillStyle.AlphaFactor = value ? 255 : 0;
			}
		}

		/// <summary>
		/// Gets or sets the color that will be used in the fill brush for this
		/// ellipse.
		/// </summary>
		[Category ("Appearance")]
		[Description ("The foreground color of the fill brush.")]
		[DgtProperty]
		public DgtColor FillForegroundColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				foreColor = value;
				UpdateFillStyle ();
			}
		}

		/// <summary>
		/// Gets or sets the color that will be used in the background for this
		/// ellipse.
		/// </summary>
		[Category ("Appearance")]
		[Description ("The background color of the fill brush.")]
		[DgtProperty]
		public DgtColor FillBackgroundColor
		{
			get
			{
				return backColor;
			}
			set
			{
				backColor = value;
				UpdateFillStyle ();
			}
		}

		/// <summary>
		/// Gets or sets the fill pattern that will be used to display the fill.
		/// Note that hatch patterns are not displayed by the graphic editor.
		/// </summary>
		[Category ("Appearance")]
		[Description ("The fill pattern for the ellipse. Note that hatch patterns are " +
			"not displayed by the graphic editor.")]
		[DefaultValue (DgtBrushType.Solid)]
		[DgtProperty]
		public DgtBrushType FillPattern
		{
			get
			{
				return fillPattern;
			}
			set
			{
				fillPattern = value;
				UpdateFillStyle ();
			}
		}

		/// <summary>
		/// Gets or sets whether a border line is drawn in the border color.
		/// </summary>
		[Category ("Appearance")]
		[Description ("Whether a border line is drawn around the ellipse.")]
		[DefaultValue (true)]
		[DgtProperty]
		public bool DrawBorder
		{
			get
			{
				// Having no border is stored as a transparent line colour, so a border whose
				// resolved colour is transparent also reads as not drawn.
				return LineStyle.LineColor != Color.Transparent;
			}
			set
			{
				if (value)
				{
					// The chosen DgtColor is kept in dgtLineColor even while the border is off, so
					// turning it back on restores the last colour.
					LineStyle.LineColor =
						Dgt.GetColor (dgtLineColor, RallaVikModel);
				}
				else
				{
					LineStyle.LineColor = Color.Transparent;
				}
			}
		}

		/// <summary>
		/// Gets or sets the line color for the border of this ellipse.
		/// </summary>
		[Category ("Appearance")]
		[Description ("The line color of the ellipse border.")]
		[DgtProperty]
		public DgtColor BorderLineColor
		{
			get
			{
				return dgtLineColor;
			}
			set
			{
				// The pixel line colour is updated only while a border is drawn; otherwise the
				// transparent colour is kept so DrawBorder stays false.
				if (DrawBorder)
				{
					LineStyle.LineColor = Dgt.GetColor (value, RallaVikModel);
				}
				Dgt.Set (this, "BorderLineColor", ref dgtLineColor, value);
			}
		}

		/// <summary>
		/// Gets or sets the line type for the border of this ellipse.
		/// </summary>
		[Category ("Appearance")]
		[Description ("The line type of the ellipse's border.")]
		[DefaultValue (DgtLineType.Solid)]
		[DgtProperty]
		public DgtLineType BorderLineType
		{
			get
			{
				// DgtLineType and DashStyle are cast directly, so their numeric values must stay
				// in step.
				return (DgtLineType) LineStyle.DashStyle;
			}
			set
			{
				LineStyle.DashStyle = (DashStyle) value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the border line for this ellipse in VDC units.
		/// </summary>
		[Category ("Appearance")]
		[Description (
			"The width of the ellipse's border line in VDC units.")]
		[DefaultValue (0)]
		[DgtProperty]
		public int BorderLineWidth
		{
			get
			{
				return borderLineWidth;
			}
			set
			{
				borderLineWidth = Dgt.CheckSetVdcUnits (borderLineWidth, value);
				// The pixel width needs a model; with no model assigned this throws.
				LineStyle.LineWidth = (float) RallaVikModel.GetPixelLength (borderLineWidth);
			}
		}

		/// <summary>Gets or sets the X coordinate of the ellipse's center in VDC units.</summary>
		[Category ("Bounds")]
		[Description ("The X coordinate of the center of the ellipse in VDC units.")]
		[DgtProperty]
		public int CenterX
		{
			get
			{
				return centerX;
			}
			set
			{
				// The VDC value itself is not stored here; moving X fires the move or bounds
				// handlers, which recompute centerX from the pixel position.
				value = Dgt.CheckSetVdcUnits (centerX, value);
				// The center is turned into the top-left corner. Example: center 100 px, width 40
				// px gives X = 80.
				X = (float)(RallaVikModel.GetPixelX (value) - Width / 2);
			}
		}

		/// <summary>Gets or sets the Y coordinate of the ellipse's center in VDC units.</summary>
		[Category ("Bounds")]
		[Description ("The Y coordinate of the center of the ellipse in VDC units.")]
		[DgtProperty]
		public int CenterY
		{
			get
			{
				return centerY;
			}
			set
			{
				value = Dgt.CheckSetVdcUnits (centerY, value);
				Y = (float)(RallaVikModel.GetPixelY (value) - Height / 2);
			}
		}

		/// <summary>
		/// Gets or sets the horizontal radius of the ellipse in VDC units.
		/// </summary>
		[Category ("Bounds")]
		[Description ("The horizontal radius of the ellipse in VDC units.")]
		[DgtProperty]
		public int HorizontalRadius
		{
			get
			{
				return horizontalRadius;
			}
			set
			{
				value = Dgt.CheckSetVdcUnits (horizontalRadius, value);
				// The radius is doubled to give the full width. Example: 25 VDC mapping to 30 px
				// gives Width 60.
				Width = 2 * RallaVikModel.GetPixelX (value);
			}
		}

		/// <summary>Gets or sets the vertical radius of the ellipse in VDC units.</summary>
		[Category ("Bounds")]
		[Description ("The vertical radius of the ellipse in VDC units.")]
		[DgtProperty]
		public int VerticalRadius
		{
			get
			{
				return verticalRadius;
			}
			set
			{
				value = Dgt.CheckSetVdcUnits (verticalRadius, value);
				Height = 2 * RallaVikModel.GetPixelY (value);
			}
		}
		#endregion

		/// <summary>Clones this object.</summary>
		/// <returns>The clone of this object.</returns>
		public override object Clone ()
		{
			return new DgtEllipse (this);
		}

		/// <summary>
		/// Serializes this object.
		/// </summary>
		/// <param name="info">Serialized information object to which to serialize.</param>
		/// <param name="context">Serialized context to which to serialize.</param>
		protected override void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue ("label", label);
			info.AddValue ("id", id);
			info.AddValue ("shapeLayer", shapeLayer);
			info.AddValue ("writeLineBackground", writeLineBackground);
			// Colours are stored as their integer index so the constructor can read them back with
			// GetInt32 and a cast.
			info.AddValue ("dgtLineColor", (int) dgtLineColor);
			info.AddValue ("foreColor", foreColor.Index);
			info.AddValue ("backColor", backColor.Index);
			info.AddValue ("fillPattern", fillPattern.Index);
			info.AddValue ("borderLineWidth", borderLineWidth);
			info.AddValue ("centerX", centerX);
			info.AddValue ("centerY", centerY);
			info.AddValue ("horizontalRadius", horizontalRadius);
			info.AddValue ("verticalRadius", verticalRadius);
		}

		/// <summary>Initialize the properties of this ellipse.</summary>
		private void Initialize ()
		{
			EditStyle.AllowRotate = true;
			// The border is turned off before its colour is set, so setting BorderLineColor does
			// not make the line visible.
			DrawBorder = false;
			BorderLineColor = DgtColor.Black;
			FillPattern = DgtBrushType.Solid;
			FillForegroundColor = DgtColor.RallaVikGreen;
			FillBackgroundColor = DgtColor.RallaVikGreen;
			borderLineWidth = 0;
			LineStyle.LineWidth = 0f;
			PerformFill = true;
		}

		/// <summary>
		/// Updates the derived geometry. This is usually called after a model is
		/// assigned to the object.
		/// </summary>
		public void UpdateDerivedGeometry ()
		{
			if (RallaVikModel != null)
			{
				// The old VDC value is passed along with the new pixel measure, presumably so the
				// model can keep it when the conversion gives back the same pixel value.
				horizontalRadius = RallaVikModel.GetVdcX (Width / 2, horizontalRadius);
				verticalRadius = RallaVikModel.GetVdcY (Height / 2, verticalRadius);
				// The center comes from the top-left corner plus half the size, the inverse of the
				// CenterX and CenterY setters.
				centerX = RallaVikModel.GetVdcX (X + Width / 2, centerX);
				centerY = RallaVikModel.GetVdcY (Y + Height / 2, centerY);
			}
		}

		/// <summary>
		/// Called when the bounds changed.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected override void OnBoundsChanged (BoundsEventArgs e)
		{
			base.OnBoundsChanged (e);
			// Resizing and moving both have to refresh the VDC fields, or the property grid and
			// Save would show stale geometry.
			UpdateDerivedGeometry ();
		}

		/// <summary>
		/// Called when the ellipse has been moved.
		/// </summary>
		/// <param name="e">The event arguments.</param>
		protected override void OnMove (MoveEventArgs e)
		{
			base.OnMove (e);
			UpdateDerivedGeometry ();
		}

		/// <summary>
		/// Sets the fill style of the object based on its fill style components.
		/// </summary>
		private void UpdateFillStyle ()
		{
			Dgt.SetFillStyle (FillStyle, RallaVikModel, FillPattern,
				foreColor, backColor);
		}

		/// <summary>
		/// Raise a property event.
		/// </summary>
		/// <param name="e">The property event.</param>
		public void RaiseEvent (PropertyEventArgs e)
		{
			OnPropertyChanged (e);
		}

		/// <summary>
		/// Saves this object.
		/// </summary>
		/// <param name="writer">The writer for saving.</param>
		public void Save (DgtWriter writer)
		{
			writer.WriteHeader (this);
			// The order and count of these 13 integers are the file format; Load reads them back
			// by position.
			writer.Write
			(
				Convert.ToInt32 (WriteLineBackground),
				Convert.ToInt32 (PerformFill),
				(int) FillForegroundColor,
				(int) FillBackgroundColor,
				(int) FillPattern,
				Convert.ToInt32 (DrawBorder),
				(int) BorderLineColor,
				(int) BorderLineType,
				RallaVikModel.GetWriteAdjustedWidth (BorderLineWidth),
				RallaVikModel.GetWriteAdjustedX (CenterX),
				RallaVikModel.GetWriteAdjustedY (CenterY),
				RallaVikModel.GetWriteAdjustedWidth (HorizontalRadius),
				RallaVikModel.GetWriteAdjustedHeight (VerticalRadius)
			);
		}

		/// <summary>
		/// Loads this object.
		/// </summary>
		/// <param name="reader">The input reader to load from.</param>
		public void Load (DgtReader reader)
		{
			// Indices 0 to 12 match the order of the values written by Save.
			int[] ints = reader.ReadIntegers (13);
			WriteLineBackground = Convert.ToBoolean (ints [0]);
			PerformFill = Convert.ToBoolean (ints [1]);
			FillForegroundColor = (DgtColor) ints [2];
			FillBackgroundColor = (DgtColor) ints [3];
			FillPattern = (DgtBrushType) ints [4];
			DrawBorder = Convert.ToBoolean (ints [5]);
			BorderLineColor = (DgtColor) ints [6];
			BorderLineType = (DgtLineType) ints [7];
			BorderLineWidth = RallaVikModel.GetReadAdjustedWidth (ints [8]);
			// The base class's path is rebuilt directly from the VDC values instead of going
			// through the property setters, which need the current Width and Height.
			grfxPath = new GraphicsPath ();
			centerX = RallaVikModel.GetReadAdjustedX (ints [9]);
			centerY = RallaVikModel.GetReadAdjustedY (ints [10]);
			horizontalRadius = RallaVikModel.GetReadAdjustedWidth (ints [11]);
			verticalRadius = RallaVikModel.GetReadAdjustedHeight (ints [12]);

			int centerXpixels = RallaVikModel.GetPixelX (centerX);
			int centerYpixels = RallaVikModel.GetPixelY (centerY);
			int hRadius = RallaVikModel.GetPixelX (horizontalRadius);
			int vRadius = RallaVikModel.GetPixelY (verticalRadius);
			// Radii are clamped to at least 1 pixel so a zero-size ellipse still gives a drawable
			// path.
			if (hRadius < 1)
				hRadius = 1;
			if (vRadius < 1)
				vRadius = 1;
			grfxPath.AddEllipse
			(
				centerXpixels - hRadius, centerYpixels - vRadius,
				2 * hRadius, 2 * vRadius
			);
			// Called last so the VDC fields match the pixel bounds produced by the new path.
			UpdateDerivedGeometry ();
		}

		// Broken out as it cannot be overridden due to recursion with the
		// object property browser.
		bool IDgtStaticObject.Visible
		{
			get
			{
				return Visible;
			}
			set
			{
				Visible = value;
			}
		}
	}
}
