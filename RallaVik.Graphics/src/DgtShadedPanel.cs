using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	#region Documentation

	/// <summary>
	/// An rectangular tri-dimensional panel with optional shading colors.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This type of graphic displays a raised or inverted panel area with
	/// optional shading surrounding the panel area.  Normally a color is supplied with
	/// which to fill the panel, but if no color is supplied, the color of the previously drawn
	/// graphic is used.  In an inverted panel the perimeter shading color is reversed.
	/// </para>
	/// <para>
	/// The <see cref="AutoShadingColors">AutoShadingColors</see> property is used to determine whether the shading colors
	/// of the panel (perimeter pixels) should be automatically determined from the main panel color.  If so, the
	/// <see cref="PanelColor">PanelColor</see> is used as the basis for the shading colors.
	/// </para>
	/// </remarks>

	#endregion

	[Serializable]
	[TypeConverter (typeof (Design.DgtTypeConverter))]
	public class DgtShadedPanel : DgtRectangleBase, IDgtStaticObject
	{
		/// <summary>
		/// Bevel width in VDC units; it is converted to pixels when the panel is drawn.
		/// </summary>
		const int DefaultBevelThickness = 100;

		#region Members

    public const string DgtTypeName = "SHADED PANEL";
		
    bool autoShadingColors = false;
    bool isRaised = true;
		
    DgtColor panelColor;
    int bevelThickness = DefaultBevelThickness;
    int shapeLayer = 1;

		#endregion

		#region Constructors

		public DgtShadedPanel ()
		{
			Initialize ();
		}

		public DgtShadedPanel (RectangleF rectangle) : base (rectangle)
		{
			Initialize ();
		}

    /// <summary>
    /// Copies the fields directly, so the PanelColor setter is not run and the fill style comes
    /// from the base copy.
    /// </summary>
    public DgtShadedPanel (DgtShadedPanel obj) : base (obj)
    {
			shapeLayer = obj.shapeLayer;
      bevelThickness = obj.bevelThickness;
      isRaised = obj.isRaised;
      autoShadingColors = obj.autoShadingColors;
      panelColor = obj.panelColor;
    }

		protected DgtShadedPanel (SerializationInfo info, StreamingContext context) : base (info, context)
		{
			shapeLayer = info.GetInt32 ("shapeLayer");
			bevelThickness = info.GetInt32 ("bevelThickness");
			isRaised = info.GetBoolean ("isRaised");
			autoShadingColors = info.GetBoolean ("autoShadingColors");
			// The color is stored as an int index; GetObjectData writes panelColor.Index under
			// this key.
			panelColor = (DgtColor) info.GetInt32 ("panelColor");
		}
		#endregion

		#region Overrides

		#region Category

		public override DgtCategory Category
		{
			get {return DgtCategory.Static;}
		}
		#endregion

		#region Properties

		#region ShapeLayer

		/// <summary>
		/// The layer number for this static graphic object. This layer number is only used to identify
		/// which shape an object is associated with in a dynamic object with shape support.
		/// </summary>
		[Description ("The layer number for this static graphic object. This layer number is only used to identify which shape an object is associated with in a dynamic object with shape support")]
[RallaVik.Graphics.Design.DgtProperty]
		[Category ("Misc")]
		[DefaultValue (1)]
		[Editor (typeof (Design.DgtShapeLayerEditor), typeof (System.Drawing.Design.UITypeEditor))]
		public int ShapeLayer
		{
			get {return shapeLayer;}
			set {Dgt.SetShapeLayer (this, ref shapeLayer, value);}
		}
		#endregion

		#region BevelThickness
		/// <summary>
		/// The thickness of the shaded panel bevel in VDC units.
		/// </summary>
[RallaVik.Graphics.Design.DgtProperty]
		[Category ("Appearance")]
		[DefaultValue (DefaultBevelThickness)]
		[Description ("The thickness of the shaded panel bevel in VDC units.")]
		public int BevelThickness
		{
			get {return bevelThickness;}
			set {Dgt.Set ((IDgtStaticObject) this, "BevelThickness", ref bevelThickness, value); }
		}
		#endregion

		#region IsRaised
		/// <summary>
		/// Whether the shaded panel is a raised panel.  The alternative is an indented panel.
		/// </summary>
[RallaVik.Graphics.Design.DgtProperty]
		[Category ("Appearance")]
		[DefaultValue (true)]
		[Description ("Whether the shaded panel is a raised panel. The alternative is an indented panel.")]
		public bool IsRaised
		{
			get {return isRaised;}
			set {Dgt.Set ((IDgtStaticObject) this, "IsRaised", ref isRaised, value); }
		}
		#endregion

		#region AutoShadingColors
		/// <summary>
		/// Whether the shading colors for the panel are auto-determined from the main panel color.  The default are
		/// light grey and dark grey shading colors.
		/// </summary>
[RallaVik.Graphics.Design.DgtProperty]
		[Category ("Appearance")]
		[DefaultValue (false)]
		[Description ("Whether the shading colors for the panel are auto-determined from the main panel color. The default are light grey and dark grey shading colors.")]
		public bool AutoShadingColors
		{
			get {return autoShadingColors;}
			set {Dgt.Set ((IDgtStaticObject) this, "AutoShadingColors", ref autoShadingColors, value);}
		}
		#endregion

		#region PanelColor
		/// <summary>
		/// The color of the main panel area.
		/// </summary>
[RallaVik.Graphics.Design.DgtProperty]
		[Category ("Appearance")]
		[Description ("The color of the main panel area.")]
		public DgtColor PanelColor
		{
			get {return panelColor;} 
			set
			{
				// Also sets a solid fill in the panel color, so the base shape fill stays in step
				// with PanelColor.
				panelColor = value;
				FillStyle.Color = Dgt.GetColor (panelColor, RallaVikModel);
				FillStyle.Type  = FillStyleType.Solid;
			}
		}
		#endregion

		#region DgtType
		/// <summary>
		/// The type of dynamic graphic object.
		/// </summary>
		[Category ("Misc")]
[RallaVik.Graphics.Design.DgtProperty]
		[Description ("The type of dynamic graphic object.")]
		public override string DgtType
		{
			get {return DgtTypeName;}
		}
		#endregion

		#endregion

		#endregion
		#region Implementation

		public override object Clone ()
		{
			return new DgtShadedPanel (this);
		}

		protected override void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue ("shapeLayer", shapeLayer);
			info.AddValue ("bevelThickness", bevelThickness);
			info.AddValue ("isRaised", isRaised);
			info.AddValue ("autoShadingColors", autoShadingColors);
			info.AddValue ("panelColor", panelColor.Index);
		}

		#region Initialize
		void Initialize ()
		{
			EditStyle.AllowRotate = true;	// Rotation supported
			// Goes through the property so the fill style is set up along with the default color.
			PanelColor = DgtColor.Grey;		// Default color
		}
		#endregion

		#region UpdateDerivedGeometry
		public void UpdateDerivedGeometry ()
		{
			UpdateVdcBounds ();
		}
		#endregion

		#region Draw
		public override void Draw (System.Drawing.Graphics graphics)
		{
			if (Visible) 
			{
				graphics.Transform = Global.ViewMatrix;
				//-------------------------------------------------------------
				// The transformation is needed to get the final pixel coordinates
				// for the panel so we can draw the shading on the perimeter of
				// the panel area.
				//-------------------------------------------------------------
				Matrix matrix = Global.MatrixStack.Push (this.matrix, MatrixOrder.Prepend);
				// A clone is transformed, so the stored path keeps its untransformed coordinates.
				using (GraphicsPath path = (GraphicsPath) grfxPath.Clone ())
				{
					path.Transform (matrix);
					// The shading is one pixel thinner than the bevel but never under 1 pixel. A
					// bevel of 5 pixels gives 4; a bevel of 1 pixel gives 1.
					float shadeThickness = RallaVikModel.GetPixelLength (BevelThickness) - 1;
					if (shadeThickness < 1) shadeThickness = 1;

					DgtPaint.DrawShadedPanel (graphics, path.GetBounds(), Dgt.GetColor (PanelColor, RallaVikModel),
						IsRaised, shadeThickness, AutoShadingColors);
				}
				// Balances the Push above; leaving it out would skew every later drawing that uses
				// the stack.
				Global.MatrixStack.Pop ();
			}
		}
		#endregion

		#endregion

		#region IDgtIO Members

		/// <summary>
		/// Writes eight integers: four corners, bevel, raised flag, auto-shading flag, color. Load
		/// reads them back by these positions.
		/// </summary>
		public override void Save (DgtWriter writer)
		{
			writer.WriteHeader (this);
			writer.Write (
				RallaVikModel.GetWriteAdjustedX (TopLeftX),
				RallaVikModel.GetWriteAdjustedY (TopLeftY),
				RallaVikModel.GetWriteAdjustedX (BottomRightX),
				RallaVikModel.GetWriteAdjustedY (BottomRightY),
				RallaVikModel.GetWriteAdjustedWidth (BevelThickness),
				Convert.ToInt32 (IsRaised),
				Convert.ToInt32 (AutoShadingColors),
				(int) PanelColor);
		}

		public override void Load (DgtReader reader)
		{
			// Positions 0 to 3 are the bounds. Positions 4 to 7 match the order used in Save.
			int[] ints = reader.ReadIntegers (8);
			Load (ints); // load bounds
			// Undoes the width adjustment that Save applies to the bevel.
			BevelThickness = RallaVikModel.GetReadAdjustedWidth (ints [4]);
			IsRaised = Convert.ToBoolean (ints[5]);
			AutoShadingColors = Convert.ToBoolean (ints[6]);
			PanelColor = (DgtColor) ints[7];
		}
		#endregion

		#region IDgtStaticObject Members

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

		#endregion
    }
}
