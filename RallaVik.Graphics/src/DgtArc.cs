/*
 * Draws an elliptical arc or pie on a Syncfusion diagram and keeps its geometry in two linked
 * forms: VDC-unit values (center, radii, and start and end angles in degrees) that are edited and
 * saved, and pixel drawing state (a bounding rectangle, negated angles and a helper rectangle
 * path) used to build the rendered path. UpdateGraphicsPath turns VDC values into pixels through
 * the attached DgtModel. UpdateDerivedGeometry turns moves, scales and bounds changes back into
 * VDC values. Both need RallaVikModel and are skipped while isLoading is set, so Load rebuilds the
 * path once at its end.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
	/// <summary>
	/// Class that represents a dynamic graphic arc.
	/// </summary>
	[Serializable]
	[System.ComponentModel.TypeConverter(typeof(DgtTypeConverter))]
	public class DgtArc : Syncfusion.Windows.Forms.Diagram.Ellipse, IDgtStaticObject
	{
		#region Constants

		/// <summary>
		/// The DGT type name for the RallaVik dynamic graphic arc.
		/// </summary>
		public const string DgtTypeName = "ARC";

		#endregion

		#region Fields

		private DgtColor backColor;
		private int borderLineWidth;
		private int centerX;
		private int centerY;

		/// <summary>
		/// Pixel rectangle of the whole ellipse the arc is cut from; the pie or arc and the helper
		/// path are both built from it.
		/// </summary>
		private System.Drawing.RectangleF creationBounds;
		private DgtColor dgtLineColor;
		/// <summary>
		/// GDI+ angles, the negatives of startAngle and endAngle; UpdateDrawingAngles recomputes
		/// all three from those two fields.
		/// </summary>
		private float drawingEndAngle;
		private float drawingStartAngle;
		private float drawingSweepAngle;
		private float endAngle;
		private DgtBrushType fillPattern;
		private DgtColor foreColor;

		/// <summary>
		/// Holds only the rectangle of creationBounds, so transforming it by the world transform
		/// gives the current ellipse extent whatever part of the ellipse the arc covers.
		/// </summary>
		private GraphicsPath helperPath;
		private int horizontalRadius;
		private string id;
		/// <summary>
		/// True only inside Load, where it stops the property setters from rebuilding the path or
		/// rederiving VDC values from a half-read state.
		/// </summary>
		private bool isLoading;
		private string label;
		private DgtModel model;
		private bool performFill;
		private int shapeLayer = 1;
		private float startAngle;
		private int verticalRadius;
		private bool writeLineBackground;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs an instance of this class.
		/// </summary>
		public DgtArc()
		{
			Initialize();
		}

		/// <summary>
		/// Constructs an instance of this class using the specified points.
		/// </summary>
		/// <param name="points">The points that define the location of the object. 
		/// Should contain exactly 2 points.</param>
		public DgtArc(System.Drawing.PointF[] points) 
			: base(points)
		{
			// Initialize sets default styles after the base class has taken the two defining
			// points.
			Initialize();
		}

		/// <summary>
		/// Constructs a copy of the specified instance.
		/// </summary>
		/// <param name="obj">The instance to copy.</param>
		public DgtArc(DgtArc obj) 
			: base(obj)
		{
			label = obj.label;
			// The model is not copied, so the copy has no RallaVikModel until one is assigned and
			// will not update its path or VDC values before then.
			id = Dgt.CopyEzEngID(obj.id);
			shapeLayer = obj.shapeLayer;
			writeLineBackground = obj.writeLineBackground;
			performFill = obj.performFill;
			dgtLineColor = obj.dgtLineColor;
			foreColor = obj.foreColor;
			backColor = obj.backColor;
			fillPattern = obj.fillPattern;
			borderLineWidth = obj.borderLineWidth;
			startAngle = obj.startAngle;
			endAngle = obj.endAngle;
            centerX = obj.centerX;
            centerY = obj.centerY;
            horizontalRadius = obj.horizontalRadius;
            verticalRadius = obj.verticalRadius;
			creationBounds = obj.creationBounds;
			drawingStartAngle = obj.drawingStartAngle;
			drawingEndAngle = obj.drawingEndAngle;
			drawingSweepAngle = obj.drawingSweepAngle;
			// The path is cloned so that transforming one shape's helper path cannot change the
			// other's; the source must already have a helper path, which the PerformFill
			// assignment in Initialize builds.
			helperPath = (GraphicsPath)obj.helperPath.Clone();
		}

		/// <summary>
		/// Constructs an instance of this class as initialized from serialization.
		/// </summary>
		/// <param name="info">The information with which to initialize this instance.</param>
		/// <param name="context">The serialization context for this instance.</param>
		protected DgtArc(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			label = info.GetString("label");
			id = info.GetString("id");
			shapeLayer = info.GetInt32("shapeLayer");
			writeLineBackground = info.GetBoolean("writeLineBackground");
			performFill = info.GetBoolean("performFill");
			// Colors and the fill pattern were stored as their Index integers by GetObjectData and
			// are turned back with an explicit cast.
			dgtLineColor = (DgtColor)info.GetInt32("dgtLineColor");
			foreColor = (DgtColor)info.GetInt32("foreColor");
			backColor = (DgtColor)info.GetInt32("backColor");
			fillPattern = (DgtBrushType)info.GetInt32("fillPattern");
			borderLineWidth = info.GetInt32("borderLineWidth");
			startAngle = info.GetSingle("startAngle");
			endAngle = info.GetSingle("endAngle");
            centerX = info.GetInt32("centerX");
            centerY = info.GetInt32("centerY");
            horizontalRadius = info.GetInt32("horizontalRadius");
            verticalRadius = info.GetInt32("verticalRadius");
			creationBounds = (RectangleF)info.GetValue("creationBounds", typeof(RectangleF));
			drawingStartAngle = info.GetSingle("drawingStartAngle");
			drawingEndAngle = info.GetSingle("drawingEndAngle");
			drawingSweepAngle = info.GetSingle("drawingSweepAngle");
			// GraphicsPath is not serializable, so the helper path is rebuilt from the point and
			// type arrays GetObjectData stored.
			PointF[] helperPathPoints = (PointF[])info.GetValue("helperPathPoints", typeof(PointF[]));
			byte[] helperPathTypes = (byte[])info.GetValue("helperPathTypes", typeof(byte[]));
			helperPath = new GraphicsPath(helperPathPoints, helperPathTypes);
		}

		#endregion

		#region Properties

		/// <summary>
		/// The category enumeration of this dynamic object.
		/// </summary>
		public DgtCategory Category
		{
			get { return DgtCategory.Static; }
		}

		/// <summary>
		/// The RallaVik dynamic graphics model.
		/// </summary>
		public DgtModel RallaVikModel
		{
			get { return model; }
            set
            {
                if (model != value)
                {
                    model = value;
                    // Attaching a model converts the current pixel geometry into VDC values, which
                    // the model-free constructors could not do.
                    UpdateDerivedGeometry();
                }
            }
		}

		/// <summary>
		/// Gets/sets the bounds, keeping the current aspect ratio.
		/// </summary>
		public override System.Drawing.RectangleF Bounds
		{
			get { return base.Bounds; }
			set
			{
                // Widths of zero or less are ignored. The requested height is discarded and the
                // height is scaled by the same factor as the width: bounds of 100 by 50 set to
                // width 200 give a ratio of 2 and a height of 100.
                if ( value.Width > 0 )
                {
                    RectangleF rec = this.Bounds;
                    float ratio = value.Width / rec.Width;
                    value.Height = rec.Height * ratio;
                    base.Bounds = new RectangleF( value.X, value.Y, value.Width, value.Height );
                }
			}
		}

		/// <summary>
		/// Gets/sets the layer of the static graphics object.
		/// </summary>
		[System.ComponentModel.Editor(typeof(DgtShapeLayerEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[DgtProperty]
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.DefaultValue(1)]
		[System.ComponentModel.Description("The layer number for this static graphic object. This layer number is only used to identify which shape an object is associated with in a dynamic object with shape support")]
		public int ShapeLayer
		{
			get { return shapeLayer; }
			set { Dgt.SetShapeLayer(this, ref shapeLayer, value); }
		}

		/// <summary>
		/// Gets/sets whether we write the background color when writing the line that
		/// surrounds the arc (if applicable).
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(false)]
		[System.ComponentModel.Description("Whether the background color is used when drawing a dashed or dotted border line. Note that this is not presented in the graphic editor.")]
		public bool WriteLineBackground
		{
			get { return writeLineBackground; }
			set { Dgt.Set(this, "WriteLineBackground", ref writeLineBackground, value); }
		}

		/// <summary>
		/// Gets/sets whether the arc is filled.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("Whether the inside of the arc is filled with the background color.")]
        public bool PerformFill
		{
            get { return performFill; }
			set
			{
                bool oldVal = performFill;

                performFill = value;
                if (FillStyle != null)
                {
                    // The fill is shown at full alpha only when filling; otherwise it is made
                    // fully transparent rather than removed.
                    FillStyle.AlphaFactor = performFill ? 255 : 0;
                }
                // The path is rebuilt because filling switches it between a pie (closed to the
                // center) and an open arc.
                UpdateGraphicsPath();
                UpdateDerivedGeometry();

				RaiseEvent(new PropertyEventArgs(this, "PerformFill", oldVal, performFill));
			}
		}
		
		/// <summary>
		/// Gets/sets the arc foreground brush color.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The foreground color of the fill brush.")]
		public DgtColor FillForegroundColor
		{
			get { return foreColor; }
			set 
			{ 
				foreColor = value;
                // The fill style is always rebuilt from the pattern and both colors together, so
                // each of the three setters passes all of them.
                Dgt.SetFillStyle(FillStyle, RallaVikModel, FillPattern, foreColor, backColor);
            }
		}

		/// <summary>
		/// Gets/sets the arc background brush color.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The background color of the fill brush.")]
		public DgtColor FillBackgroundColor
		{
			get { return backColor; }
			set 
			{
				backColor = value; 
                Dgt.SetFillStyle(FillStyle, RallaVikModel, FillPattern, foreColor, backColor);
			}
		}

		/// <summary>
		/// Gets/sets the arc's fill brush style.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(DgtBrushType.Solid)]
		[System.ComponentModel.Description("The fill pattern for the arc. Note that hatch patterns are not displayed by the graphic editor.")]
		public DgtBrushType FillPattern
		{
			get { return fillPattern; }
			set 
            { 
                fillPattern = value;
                Dgt.SetFillStyle(FillStyle, RallaVikModel, FillPattern, foreColor, backColor);
            }
		}

		/// <summary>
		/// Gets/sets whether to draw a border line around the arc.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(true)]
		[System.ComponentModel.Description("Whether a border line is drawn around the arc.")]
		public bool DrawBorder
		{
            // Border visibility has no field of its own: a transparent pen color means no border,
            // so any other pen color reads as true.
            get { return LineStyle.LineColor != Color.Transparent; }
			set
			{
	            if ( value )
		        {
                    // The stored color is resolved to a real color through the model each time the
                    // border is turned back on.
                    LineStyle.LineColor = Dgt.GetColor(dgtLineColor, RallaVikModel);
                }
			    else
				{
                    LineStyle.LineColor = Color.Transparent;
                }
            }
		}

		/// <summary>
		/// Gets/sets the arc border line's enumerated color.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.Description("The line color of the arc border.")]
		public DgtColor BorderLineColor
		{
			get { return dgtLineColor; }
			set
			{
                Dgt.Set(this, "BorderLineColor", ref dgtLineColor, value);
                // While the border is hidden, the pen stays transparent and the new color is only
                // stored until DrawBorder is set true.
                if ( DrawBorder )
				{
                    LineStyle.LineColor = Dgt.GetColor(dgtLineColor, RallaVikModel);
                }
			}
		}

		/// <summary>
		/// Gets/sets the arc border line type.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(DgtLineType.Solid)]
		[System.ComponentModel.Description("The line type of the arc's border.")]
		public DgtLineType BorderLineType
		{
			// The two enums are cast into each other directly, so each DgtLineType value must
			// share its number with the matching DashStyle.
			get { return (DgtLineType)LineStyle.DashStyle; }
			set { LineStyle.DashStyle = (System.Drawing.Drawing2D.DashStyle)value; }
		}

		/// <summary>
		/// Gets/sets the arc border line width.
		/// </summary>
		[DgtProperty]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue(0)]
		[System.ComponentModel.Description("The width of the arc's border line in VDC units.")]
		public int BorderLineWidth
		{
			get { return borderLineWidth; }
			set 
			{ 
				borderLineWidth = Dgt.CheckSetVdcUnits( borderLineWidth, value );
				// Needs RallaVikModel to be set; the stored width is in VDC units and the pen
				// width in pixels.
				LineStyle.LineWidth = RallaVikModel.GetPixelLength( borderLineWidth );
			}
		}

		/// <summary>
		/// Gets/sets the arc starting angle.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Description("The starting angle for the arc in degrees.")]
		public float StartAngle
		{
			get { return startAngle; }
			set 
			{ 
				float oldVal = startAngle;
				startAngle = value;
				// Angles are stored as given; the drawing angles and the path are recomputed from
				// them in UpdateGraphicsPath.
				UpdateGraphicsPath();

                RaiseEvent(new PropertyEventArgs(this, "StartAngle", oldVal, startAngle));
			}
		}

		/// <summary>
		/// Gets/sets the arc ending angle.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Description("The ending angle for the arc in degrees.")]
		public float EndAngle
		{
			get { return endAngle; }
			set 
			{ 
				float oldVal = endAngle;
				endAngle = value;
				UpdateGraphicsPath();

                RaiseEvent(new PropertyEventArgs(this, "EndAngle", oldVal, endAngle));
			}
		}

		/// <summary>
		/// Gets/sets the arc starting angle in tenths of degrees.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("The starting angle for the arc in tenths of degrees.")]
		public int StartAngleInTenths
		{
			// Multiplies by ten and truncates toward zero: 45.67 degrees gives 456, and setting
			// 455 gives 45.5 degrees.
			get { return (int)(StartAngle * 10); }
			set { StartAngle = value / 10f; }
		}

		/// <summary>
		/// Gets/sets the arc ending angle in tenths of degrees.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Description("The ending angle for the arc in tenths of degrees.")]
		public int EndAngleInTenths
		{
			get { return (int)(EndAngle * 10); }
			set { EndAngle = value / 10f; }
		}
	
		/// <summary>
		/// Gets/sets the center X coordinate in VDC units.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Description("The X coordinate of the center of the arc in VDC units.")]
		public int CenterX
		{
			get { return centerX; }
			set 
			{ 
				int oldVal = centerX;
				// The value stored is whatever CheckSetVdcUnits returns for the old and new
				// values, and that stored value is what the event reports.
				centerX = Dgt.CheckSetVdcUnits( centerX, value ); 
				UpdateGraphicsPath();

                RaiseEvent(new PropertyEventArgs(this, "CenterX", oldVal, centerX));
			}
		}

		/// <summary>
		/// Gets/sets the center Y coordinate in VDC units.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Description("The Y coordinate of the center of the arc in VDC units.")]
		public int CenterY
		{
			get { return centerY; }
			set 
			{ 
				int oldVal = centerY;
				centerY = Dgt.CheckSetVdcUnits( centerY, value ); 
				UpdateGraphicsPath();

                RaiseEvent(new PropertyEventArgs(this, "CenterY", oldVal, centerY));
			}
		}

		/// <summary>
		/// Gets/sets the horizontal radius in VDC units.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Description("The horizontal radius of the elliptical arc in VDC units.")]
		public int HorizontalRadius
		{
			get { return horizontalRadius; }
			set 
			{ 
				int oldVal = horizontalRadius;
				horizontalRadius = Dgt.CheckSetVdcUnits( horizontalRadius, value ); 
				UpdateGraphicsPath();

                RaiseEvent(new PropertyEventArgs(this, "HorizontalRadius", oldVal, horizontalRadius));
			}
		}

		/// <summary>
		/// Gets/sets the vertical radius in VDC units.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Bounds")]
		[System.ComponentModel.Description("The vertical radius of the elliptical arc in VDC units.")]
		public int VerticalRadius
		{
			get { return verticalRadius; }
			set 
			{ 
				int oldVal = verticalRadius;
				verticalRadius = Dgt.CheckSetVdcUnits( verticalRadius, value ); 
				UpdateGraphicsPath();

                RaiseEvent(new PropertyEventArgs(this, "VerticalRadius", oldVal, verticalRadius));
			}
		}

		/// <summary>
		/// Gets the type name.
		/// </summary>
		[DgtProperty]
		[System.ComponentModel.Category("Misc")]
		[System.ComponentModel.Description("The type of dynamic graphic object.")]
		public string DgtType
		{
			get { return DgtTypeName; }
		}

		/// <summary>
		/// Gets/sets the value of the Label property.
		/// </summary>
		public string Label
		{
			get { return label; }
			// Needs RallaVikModel, which checks the new label against the current one.
			set { label = RallaVikModel.CheckLabel(label, value); }
		}

		/// <summary>
		/// Gets/sets the value of the ID property.
		/// </summary>
		public string ID
		{
			get { return id; }
			set { id = RallaVikModel.CheckID(id, value); }
		}

		#endregion
	
		#region Methods

		/// <summary>
		/// Saves this object to the specified writer.
		/// </summary>
		/// <param name="writer">The writer to which to save.</param>
		public void Save(DgtWriter writer)
		{
			// The fifteen integers below are written in the order Load reads them back; angles go
			// out in tenths of a degree and coordinates and lengths pass through the model's write
			// adjustments.
			writer.WriteHeader(this);
			writer.Write(Convert.ToInt32(WriteLineBackground),
				Convert.ToInt32(PerformFill),
				(int)FillForegroundColor,
				(int)FillBackgroundColor,
				(int)FillPattern,
				Convert.ToInt32(DrawBorder), (int)BorderLineColor, (int)BorderLineType,
				RallaVikModel.GetWriteAdjustedWidth(BorderLineWidth),
				StartAngleInTenths,
				EndAngleInTenths,
				RallaVikModel.GetWriteAdjustedX(CenterX),
				RallaVikModel.GetWriteAdjustedY(CenterY),
				RallaVikModel.GetWriteAdjustedWidth(HorizontalRadius),
				RallaVikModel.GetWriteAdjustedHeight(VerticalRadius));
		}

		/// <summary>
		/// Loads this object from the specified reader.
		/// </summary>
		/// <param name="reader">The reader from which to load.</param>
		public void Load(DgtReader reader)
		{
			try
			{
				isLoading = true;
				// Index order matches Save: 0 line background, 1 fill, 2 and 3 fill colors, 4
				// pattern, 5 border, 6 and 7 border color and type, 8 border width, 9 and 10
				// angles, 11 and 12 center, 13 and 14 radii.
				int[] v = reader.ReadIntegers(15);
				// These setters still run their side effects, such as fill style, pen and property
				// change events, but their path rebuilds are skipped because isLoading is set.
				WriteLineBackground = Convert.ToBoolean(v[0]);
				FillForegroundColor = (DgtColor)v[2];
				FillBackgroundColor = (DgtColor)v[3];
				FillPattern = (DgtBrushType)v[4];
				DrawBorder = Convert.ToBoolean(v[5]);
				BorderLineColor = (DgtColor)v[6];
				BorderLineType = (DgtLineType)v[7];
				BorderLineWidth = RallaVikModel.GetReadAdjustedWidth(v[8]);
				StartAngleInTenths = v[9];
				EndAngleInTenths = v[10];
				// PerformFill is read from slot 1 but assigned after the angles; with isLoading
				// set, its path rebuild and geometry update do nothing here.
				PerformFill = Convert.ToBoolean(v[1]);
				// Center and radii are written to the fields directly, skipping CheckSetVdcUnits
				// and the change events of their setters.
				centerX = RallaVikModel.GetReadAdjustedX(v[11]);
				centerY = RallaVikModel.GetReadAdjustedY(v[12]);
				horizontalRadius = RallaVikModel.GetReadAdjustedWidth(v[13]);
				verticalRadius = RallaVikModel.GetReadAdjustedHeight(v[14]);

				// Each radius is raised to at least the model's VdcPixelWidth or VdcPixelHeight; a
				// read value below that is replaced by it.
				if (horizontalRadius < RallaVikModel.VdcPixelWidth)
				{
					horizontalRadius = RallaVikModel.VdcPixelWidth;
				}

				if (verticalRadius < RallaVikModel.VdcPixelHeight)
				{
					verticalRadius = RallaVikModel.VdcPixelHeight;
				}
            }
			catch
			{
				// Clears the flag before rethrowing so a failed load does not leave later property
				// changes permanently ignored.
				isLoading = false;
				throw;
			}
            isLoading = false;
            // One rebuild from the fully loaded VDC values replaces the rebuilds skipped during
            // loading.
            UpdateGraphicsPath();
        }

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The clone of this instance.</returns>
		public override object Clone()
		{
			return new DgtArc(this);
		}

		/// <summary>
		/// Gets object data for serialization.
		/// </summary>
		/// <param name="info">The serialize information object.</param>
		/// <param name="context">The serialization context.</param>
		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Fields are added under the names the serialization constructor reads; the model is
			// not stored.
			base.GetObjectData (info, context);
			info.AddValue("label", label);
			info.AddValue("id", id);
			info.AddValue("shapeLayer", shapeLayer);
			info.AddValue("writeLineBackground", writeLineBackground);
			info.AddValue("performFill", performFill);
			info.AddValue("dgtLineColor", dgtLineColor.Index);
			info.AddValue("foreColor", foreColor.Index);
			info.AddValue("backColor", backColor.Index);
			info.AddValue("fillPattern", fillPattern.Index);
			info.AddValue("borderLineWidth", borderLineWidth);
			info.AddValue("startAngle", startAngle);
			info.AddValue("endAngle", endAngle);
			info.AddValue("centerX", centerX);
			info.AddValue("centerY", centerY);
			info.AddValue("horizontalRadius", horizontalRadius);
			info.AddValue("verticalRadius", verticalRadius);
			info.AddValue("creationBounds", creationBounds);
			info.AddValue("drawingStartAngle", drawingStartAngle);
			info.AddValue("drawingEndAngle", drawingEndAngle);
			info.AddValue("drawingSweepAngle", drawingSweepAngle);
			// The helper path is split into points and types because GraphicsPath itself is not
			// serializable.
			info.AddValue("helperPathPoints", helperPath.PathPoints);
			info.AddValue("helperPathTypes", helperPath.PathTypes);
		}

		private void Initialize()
		{
            // Rotation is allowed; UpdateDerivedGeometry takes rotation into account through the
            // world transform applied to the helper path.
            this.EditStyle.AllowRotate = true; 

            this.BorderLineColor = DgtColor.BrightBlue;
            this.FillPattern = DgtBrushType.Solid;
            this.FillForegroundColor = DgtColor.Black;
            this.FillBackgroundColor = DgtColor.Black;
            this.LineStyle.LineWidth = 0;
            // BorderLineColor is set first so that turning the border on resolves the intended
            // color.
            this.DrawBorder = true;
            this.borderLineWidth = 0;
            // Assigned last because its setter calls UpdateGraphicsPath, which creates the helper
            // path the copy constructor clones.
            this.PerformFill = false;
        }

        /// <summary>
        /// Converts the shape's current on-screen geometry back into VDC center and radii. The
        /// helper rectangle is cloned and transformed by the world transform, so moves, scales and
        /// rotations are included, and the result's bounds give the center and half-extents: a
        /// transformed rectangle 200 by 80 pixels gives a horizontal radius of 100 and a vertical
        /// radius of 40 pixels before conversion. The clone keeps helperPath itself untransformed
        /// for later calls.
        /// </summary>
        public void UpdateDerivedGeometry()
        {
            if (RallaVikModel != null && !isLoading && helperPath != null)
            {
                GraphicsPath transPath = (GraphicsPath)helperPath.Clone();
                transPath.Transform(this.WorldTransform);

                RectangleF drawingBounds = transPath.GetBounds();
                PointF drawingCenter = Syncfusion.Windows.Forms.Diagram.Geometry.CenterPoint(drawingBounds);

                // Refreshes the drawing angles from startAngle and endAngle; the angles themselves
                // are not rederived from the transform.
                UpdateDrawingAngles();

                horizontalRadius = RallaVikModel.GetVdcX(drawingBounds.Width / 2, horizontalRadius);
                verticalRadius = RallaVikModel.GetVdcY(drawingBounds.Height / 2, verticalRadius);

                centerX = RallaVikModel.GetVdcX(drawingCenter.X, centerX);
                centerY = RallaVikModel.GetVdcY(drawingCenter.Y, centerY);
            }
        }

        protected override void OnBoundsChanged(BoundsEventArgs e)
        {
            // The base handler runs first so the world transform already reflects the change when
            // VDC values are rederived.
            base.OnBoundsChanged(e);

            UpdateDerivedGeometry();
        }

        protected override void OnMove(MoveEventArgs e)
        {
            base.OnMove(e);

            UpdateDerivedGeometry();
        }

        protected override void OnScale(ScaleEventArgs e)
        {
            base.OnScale(e);

            UpdateDerivedGeometry();
        }

        /// <summary>
        /// Builds the path from two defining points. Syncfusion's ArcFromPoints gives the ellipse
        /// rectangle plus a start and sweep, and these are turned into counter-clockwise DGT angles
        /// whose negatives recover the same span. Example: drawing start 0 with sweep 90 gives
        /// startAngle 270 and endAngle 360, which UpdateDrawingAngles turns into drawing start -270
        /// with sweep -90, covering the same quarter.
        /// </summary>
        protected override GraphicsPath CreateGraphicsPath(PointF[] points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }

            if (points.Length < 2)
            {
                throw new System.ArgumentException("Two points are needed to define a DGT arc.", "points");
            }

            // These locals hide the fields of the same names; the fields are recomputed from
            // startAngle and endAngle in CreateGraphicsPath.
            float drawingStartAngle;
            float drawingSweepAngle;

            Syncfusion.Windows.Forms.Diagram.Geometry.ArcFromPoints(points[0], points[1], out creationBounds, out drawingStartAngle, out drawingSweepAngle);

            // With a negative sweep the start and end swap roles: drawing start 0 with sweep -90
            // gives startAngle 0 and endAngle 90.
            if (drawingSweepAngle > 0)
            {
                startAngle = GetDgtAngle(drawingStartAngle + drawingSweepAngle);
                endAngle = GetEndDgtAngle(drawingStartAngle);
            }
            else
            {
                startAngle = GetDgtAngle(drawingStartAngle);
                endAngle = GetEndDgtAngle(drawingStartAngle + drawingSweepAngle);
            }

            return CreateGraphicsPath();
        }

        /// <summary>
        /// Negates a GDI+ angle, which runs clockwise on screen, into a counter-clockwise DGT
        /// angle: 90 gives 270 and -90 gives 90.
        /// </summary>
        public static float GetDgtAngle(float drawingAngle)
        {
            return (360 - drawingAngle) % 360;
        }
        /// <summary>
        /// Same conversion, except that a result of 0 becomes 360, so an end angle at 0 or 360
        /// drawing degrees gives a nonzero sweep: with start 0 it gives end 360 and a full turn.
        /// </summary>
        public static float GetEndDgtAngle(float drawingAngle)
        {
            float angle = (360 - drawingAngle) % 360;

            if (angle == 0)
            {
                angle = 360;
            }

            return angle;
        }

        /// <summary>
        /// Builds a pie when filling and an open arc otherwise, from creationBounds and the current
        /// angles. A zero sweep or empty bounds returns an empty path and leaves the helper path
        /// empty too.
        /// </summary>
        protected GraphicsPath CreateGraphicsPath()
        {
            GraphicsPath path = new GraphicsPath();

            // The helper path is replaced on every build so it always matches the current
            // creationBounds.
            this.helperPath = new GraphicsPath();

            UpdateDrawingAngles();

            if ((this.drawingSweepAngle != 0) &&
                !this.creationBounds.IsEmpty)
            {
                if (this.performFill)
                {
                    path.AddPie(creationBounds.X, creationBounds.Y, creationBounds.Width, creationBounds.Height,
                        drawingStartAngle, drawingSweepAngle);
                }
                else
                {
                    path.AddArc(this.creationBounds,
                            this.drawingStartAngle, this.drawingSweepAngle);
                }
                this.helperPath.AddRectangle(this.creationBounds);
            }
            return path;
        }

        private void UpdateGraphicsPath()
        {
            if (!isLoading)
            {
                if (RallaVikModel != null)
                {
                    // The ellipse rectangle is placed in pixel space from the center and radii:
                    // center (100, 60) with radii 40 and 20 gives a rectangle at (60, 40) sized 80
                    // by 40.
                    float centerPixelX = RallaVikModel.GetPixelX(centerX);
                    float centerPixelY = RallaVikModel.GetPixelY(centerY);
                    float pixelRadiusX = RallaVikModel.GetPixelX(horizontalRadius);
                    float pixelRadiusY = RallaVikModel.GetPixelY(verticalRadius);

                    creationBounds = new RectangleF(centerPixelX - pixelRadiusX, centerPixelY - pixelRadiusY, 2 * pixelRadiusX, 2 * pixelRadiusY);
                    // The inherited matrix is reset to identity because the new rectangle already
                    // holds the shape's position and size in pixels.
                    matrix = new Matrix();
                }
                // Runs even without a model, rebuilding the path from the creationBounds already
                // held.
                this.grfxPath = CreateGraphicsPath();
            }
        }

        private void UpdateDrawingAngles()
        {
            // DGT angles and GDI+ angles run in opposite directions, so negation converts between
            // them: start 0 and end 90 give a sweep of -90.
            drawingStartAngle = -startAngle;
            drawingEndAngle = -endAngle;
            drawingSweepAngle = drawingEndAngle - drawingStartAngle;
        }

        /// <summary>
        /// Raises the property change event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        public void RaiseEvent(PropertyEventArgs e)
        {
            // Public so that Dgt helpers and other shapes can raise change events on this shape.
            OnPropertyChanged(e);
        }

        /// <summary>
        /// Explicit interface member that passes visibility straight to the inherited Visible
        /// property.
        /// </summary>
        bool IDgtStaticObject.Visible { get { return this.Visible; } set { this.Visible = value; } }

        #endregion
    }
}
