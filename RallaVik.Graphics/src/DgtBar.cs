using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Runtime.Serialization;
using RallaVik.Script;
using RallaVik.Common;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
	/// <summary>
	/// Defines a RallaVik.Graphics.Dgt bar object.
	/// </summary>
	[TypeConverter(typeof(DgtTypeConverter))]
    [DefaultProperty("ValueScript")]
    [Serializable()]
	public class DgtBar : DgtRectangleBase
	{
        #region Constants

        /// <summary>
        /// The name of a bar.
        /// </summary>
        public const string DgtTypeName = "BAR";

        /// <summary>
        /// Default color script for a bar.
        /// </summary>
        private const string DefaultColorScript = "RETURN HalfGreen;";

        /// <summary>
        /// Default brush background color for a bar.
        /// </summary>
        private const int DefaultBrushBackgroundColor = 3;

        /// <summary>
        /// Default brush pattern for a bar.
        /// </summary>
        private const int DefaultBrushPattern = 2;

        /// <summary>
        /// Default beveled thickness for a bar.
        /// </summary>
        private const int DefaultBevelThickness = 80;

        /// <summary>
        /// BarDirection determines how to fill a bar e.g. up, down, left or right.
        /// </summary>
        public enum BarDirection
        {
            /// <summary>
            /// Upwards bar.
            /// </summary>
            Up = 0,
            /// <summary>
            /// Downwards bar.
            /// </summary>
            Down = 1,
            /// <summary>
            /// Leftwards bar.
            /// </summary>
            Left = 2,
            /// <summary>
            /// Rightwards bar.
            /// </summary>
            Right = 3,
        }

        /// <summary>
        /// Defines the method used to paint a bar.
        /// </summary>
        public enum BarType
        {
            /// <summary>
            /// standard painted style.
            /// </summary>
            Standard = 0,
            /// <summary>
            /// 3D shaded indented style.
            /// </summary>
            Indented = 1,
            /// <summary>
            /// 3D shaded raised style.
            /// </summary>
            Raised = 2,
        }

        #endregion

        #region Fields

        /// <summary>
        /// Defines the fill direction of a bar object.
        /// </summary>
        private BarDirection direction;    							// Bar direction

        /// <summary>
        /// Background color of the bar.
        /// </summary>
        private DgtColor brushBackgroundColor = (DgtColor)DefaultBrushBackgroundColor; // background color

        /// <summary>
        /// Pattern of the bar.
        /// </summary>
        private DgtBrushType brushPattern = (DgtBrushType)DefaultBrushPattern;     // bar pattern

        /// <summary>
        /// The script dertermining the value of the bar.
        /// </summary>
        private Metascript valueScript = "RETURN 0;";						// value script

        /// <summary>
        /// The high scale value of the bar.
        /// </summary>
        private Metascript scaleHighScript = "RETURN 100;";					// high scale script

        /// <summary>
        /// The low scale value of the bar.
        /// </summary>
        private Metascript scaleLowScript = "RETURN 0;";				// low scale script

        /// <summary>
        /// The color of the bar.
        /// </summary>
        private Metascript colorScript = DefaultColorScript;					// foreground

        /// <summary>
        /// The bar type.
        /// </summary>
        private BarType barType;						    			// bar type

        /// <summary>
        /// The bar type script.
        /// </summary>
        private Metascript barTypeScript = "RETURN 0;";				// bar type script

		/// <summary>
		/// The bevel thickness of the bar.
		/// </summary>
        private int bevelThickness = DefaultBevelThickness;								// thickness

        /// <summary>
        /// Whether the automatic shading color is turned on or off.
        /// </summary>
        private bool autoShadingColors = false;						// shading colors

        /// <summary>
        /// Represents bar value, a 4 byte RGB tuple.
        /// </summary>
        private DgtColor barColor;

		#endregion

		#region Constructors
        /// <summary>
		/// Creates a new instance of the DgtBar class.
		/// </summary>
		public DgtBar()
		{
            // Both public constructors derive the bar color and fill style from the default
            // scripts, so a new bar paints correctly before any property is set.
            Initialize();
        }

        /// <summary>
        /// Creates a new instance of the Bar class.
        /// </summary>
        /// <param name="rectangle">A rectangle that represents the dimensions of a DgtBar Shape.</param>
        public DgtBar(RectangleF rectangle) : base(rectangle)
        {
            Initialize();
        }

        /// <summary>
        /// Initialize a Bar object from another object.
        /// </summary>
        public DgtBar(DgtBar obj) : base(obj)
        {
            // Copies barType and barColor directly rather than re-evaluating the scripts, so the
            // clone keeps exactly the original's cached appearance.
            barType = obj.barType;
            barColor = obj.barColor;
            direction = obj.direction;
            brushBackgroundColor = obj.brushBackgroundColor;
            brushPattern = obj.brushPattern;
            bevelThickness = obj.bevelThickness;
            autoShadingColors = obj.autoShadingColors;
            // Each script is rebuilt from its source text, so the clone and original do not share
            // script objects.
            valueScript = obj.valueScript.SourceCode;
            scaleHighScript = obj.scaleHighScript.SourceCode;
            scaleLowScript = obj.scaleLowScript.SourceCode;
            colorScript = obj.colorScript.SourceCode;
            barTypeScript = obj.barTypeScript.SourceCode;
        }

        /// <summary>
		/// Returns a bar object from serialization store.
		/// </summary>
		/// <param name="info">A System.Runtime.Serialization.SerializationInfo object 
		/// containing the information required to serialize the DgtBar object.
		/// </param>
        /// <param name="context">A System.Runtime.Serialization.StreamingContext structure
        /// containing the source and destination of the serialized stream associated with
		/// the DgtBar object. 
		/// </param>
		protected DgtBar(SerializationInfo info, StreamingContext context) : base(info, context)
		{
            // Enum and color values are stored as integers; the keys must match GetObjectData.
            barType = (BarType)info.GetInt32("barType");
            barColor = (DgtColor)info.GetInt32("barColor");
            direction = (BarDirection)info.GetInt32("direction");
            brushBackgroundColor = (DgtColor)info.GetInt32("brushBackgroundColor");
            brushPattern = (DgtBrushType)info.GetInt32("brushPattern");
            bevelThickness = info.GetInt32("bevelThickness");
            autoShadingColors = info.GetBoolean("autoShadingColors");
            valueScript = info.GetString("valueScript");
            scaleHighScript = info.GetString("scaleHighScript");
            scaleLowScript = info.GetString("scaleLowScript");
            colorScript = info.GetString("colorScript");
            barTypeScript = info.GetString("barTypeScript");
		}
		#endregion

        /// <summary>
        /// Whether the dynamic object will is EzEngable by default.
        /// </summary>
        protected override bool DefaultEzEngable
        {
            get
            {
                // Bars start out EzEngable, so the base constructor assigns each new bar an ID.
                return true;
            }
        }
        
        /// <summary>
        /// Gets the category of RallaVik.Graphics.Dynamic object.
        /// </summary>
        public override DgtCategory Category
        {
            get
            {
                return DgtCategory.Dynamic;
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the fill rule for the bar.
        /// </summary>
        [DefaultValue(BarDirection.Up)]
        [Description("The direction of increase for the bar value.")]
        [Category("Behavior"), DgtProperty()]
        public BarDirection Direction
        {
            get
            {
                return this.direction;
            }
            set
            {
                BarDirection oldValue = this.direction;
                this.direction = value;

                // The change event fires only on a real change, unlike the brush setters below
                // which always fire.
                if (oldValue != this.direction)
                {
                    this.OnPropertyChanged(new PropertyEventArgs(this,
                        "Direction", oldValue, this.direction));
                }
            }
        }

        /// <summary>
        /// Gets or sets the thickness of the bevel in VDC units.
        /// </summary>
        [DefaultValue(DefaultBevelThickness)]
        [Description("The thickness of the shaded panel bevel in VDC units.")]
        [Category("Appearance"), DgtProperty()]
        public int BevelThickness
        {
            get
            {
                return bevelThickness;
            }
            set
            {
                this.SetInt("BevelThickness", ref bevelThickness, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the shading colors for the bar are determined
        /// automatically.
        /// </summary>
        [Description("Whether the shading colors for the panel are auto-determined from the main panel color. The default are light grey and dark grey shading colors.")]
        [DefaultValue(false)]
        [Category("Appearance"), DgtProperty()]
        public bool AutoShadingColors
        {
            get
            {
                return autoShadingColors;
            }
            set
            {
                this.SetBool("AutoShadingColors", ref autoShadingColors, value);
            }
        }

        /// <summary>
        /// Gets or sets the background color of the bar.
        /// </summary>
        [Description("The brush background color used to fill the bar. Note that the brush foreground color is supplied by the color script of this bar.")]
        [DefaultValue(11)]
        [Category("Appearance")]
        [DgtProperty()]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public DgtColor BrushBackgroundColor
        {
            get
            {
                return brushBackgroundColor;
            }
            set
            {
                object oldValue = this.brushBackgroundColor;
                this.brushBackgroundColor = value;
                // The fill style is rebuilt from the new background color before listeners are
                // told of the change.
                this.UpdateFillStyle();

                this.OnPropertyChanged(new PropertyEventArgs(this,
                    "BrushBackgroundColor", oldValue, this.brushBackgroundColor));
            }
        }

        /// <summary>
        /// Gets or sets the pattern of the bar.
        /// </summary>
        [Description("The pattern to use to fill in the bar.")]
        [DefaultValue(DefaultBrushPattern)]
        [Category("Appearance")]
        [DgtProperty()]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public DgtBrushType BrushPattern
        {
            get
            {
                return brushPattern;
            }
            set
            {
                object oldValue = this.brushPattern;
                this.brushPattern = value;
                this.UpdateFillStyle();

                this.OnPropertyChanged(new PropertyEventArgs(this,
                    "BrushPattern", oldValue, this.brushPattern));
            }
        }

        /// <summary>
        /// Gets or sets the value of the script.
        /// </summary>
        [Description("The script that determines what value to display in the bar e.g. RETURN $.LEVEL;")]
        [DgtProperty()]
        [DefaultValue("RETURN 0;")]
        public Metascript ValueScript
        {
            get
            {
                return valueScript;
            }
            set
            {
                this.SetScript("ValueScript", ref valueScript, value);
            }
        }

        /// <summary>
        /// Gets or sets the high scale value of the bar.
        /// </summary>
        [Description("A script that determines the value being displayed at the maximum height of the bar i.e. the high scale.")]
        [DgtProperty()]
        [DefaultValue("RETURN 100;")]
        public Metascript ScaleHighScript
        {
            get
            {
                return scaleHighScript;
            }
            set
            {
                this.SetScript("ScaleHighScript", ref scaleHighScript, value);
            }
        }

        /// <summary>
        /// Gets or sets the low scale value of the bar.
        /// </summary>
        [Description("A script that determines the value being displayed at the minimum height of the bar i.e. the low scale.")]
        [DgtProperty()]
        [DefaultValue("RETURN 0;")]
        public Metascript ScaleLowScript
        {
            get
            {
                return scaleLowScript;
            }
            set
            {
                this.SetScript("ScaleLowScript", ref scaleLowScript, value);
            }
        }

        /// <summary>
        /// Gets or sets the color of the bar.
        /// </summary>
        /// <remarks>
        /// The foreground color of the brush is represented by this color.
        /// </remarks>
        [Description("A script that determines the color the bar is displayed in. The color is used as the foreground color of" +
            " the brush used to display the bar. The background color of the bar brush is defined by the BrushBackroundColor property.")]
        [DefaultValue("RETURN Black;")]
        [DgtProperty()]
        public Metascript ColorScript
        {
            get
            {
                return colorScript;
            }
            set
            {
                Metascript oldValue = this.colorScript;
                this.colorScript = value;
                // The cached bar color is derived from the script each time it is set, with the
                // background color as its fallback argument, and must be updated before the fill
                // style is rebuilt.
                this.barColor = Dgt.GetRepresentativeColor(colorScript, BrushBackgroundColor);
                this.UpdateFillStyle();

                this.OnPropertyChanged(new PropertyEventArgs(this,
                    "ColorScript", oldValue, this.colorScript));
            }
        }

        /// <summary>
        /// Gets or sets bar type script.
        /// </summary>
        [Description("The script that determines what type of bar to display. The options are 0 for a standard painted bar, 1 for a 3D shaded indented bar and 2 for a 3D shaded raised bar.")]
        [DefaultValue("RETURN 0;")]
        [DgtProperty()]
        public Metascript BarTypeScript
        {
            get
            {
                return barTypeScript;
            }
            set
            {
                Metascript oldValue = this.barTypeScript;
                this.barTypeScript = value;
                // The bar type is evaluated from the script when it is set; 0 is passed as the
                // fallback, giving Standard.
                this.barType = (BarType)Dgt.GetRepresentativeReturnInteger(barTypeScript, 0);

                this.OnPropertyChanged(new PropertyEventArgs(this,
                    "BarTypeScript", oldValue, this.barTypeScript));
            }
        }
        #endregion

        #region Methods

        private void Initialize()
        {
            this.EditStyle.AllowRotate = true;

            // Set the initial color and fill styles.
            barColor = Dgt.GetRepresentativeColor(colorScript, brushBackgroundColor);
            // Requires barColor to be set first, since the fill style is built from it.
            UpdateFillStyle();
        }

        /// <summary>
        /// This is the main implementation for deep copy.
        /// This function uses DgtBar(DgtBar obj) constructor to
        /// create a new object.
        /// </summary>
        public override object Clone()
        {
            return new DgtBar(this);
        }

        #region Serialization implementation

        /// <summary>
        /// Populates a SerializationInfo with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo to populate with data.</param>
        /// <param name="context">The destination (see System.Runtime.Serialization.StreamingContext) for this serialization.</param>
        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("barType", barType);
            info.AddValue("barColor", (int)barColor);
            info.AddValue("direction", direction);
            info.AddValue("brushBackgroundColor", (int)brushBackgroundColor);
            info.AddValue("brushPattern", (int)brushPattern);
            info.AddValue("bevelThickness", bevelThickness);
            info.AddValue("autoShadingColors", autoShadingColors);
            info.AddValue("valueScript", valueScript.SourceCode);
            info.AddValue("scaleHighScript", scaleHighScript.SourceCode);
            info.AddValue("scaleLowScript", scaleLowScript.SourceCode);
            info.AddValue("colorScript", colorScript.SourceCode);
            info.AddValue("barTypeScript", barTypeScript.SourceCode);
        }

        #endregion

        /// <summary>
        /// Draws a visual element.
        /// </summary>
        /// <param name="graphics">The graphic context used to draw.</param>
        public override void Draw(System.Drawing.Graphics graphics)
        {
            if (Visible == true)
            {
                // The view transform is reset here for every draw, discarding any transform left
                // on the graphics object.
                graphics.Transform = Global.ViewMatrix;

                // Bring the matrix of the shape towards the view matrix of the graphics
                Matrix tempMatrix = Global.MatrixStack.Push(this.matrix, MatrixOrder.Prepend);

                // A copy is transformed so the stored path stays in shape coordinates.
                using (GraphicsPath tempGrfxPath = (GraphicsPath)grfxPath.Clone())
                {
                    tempGrfxPath.Transform(tempMatrix);
                    if (this.barType == BarType.Raised ||
                        this.barType == BarType.Indented)
                    {
                        // Draw the panel in the appropriate shading.
                        bool isRaised = (this.barType == BarType.Raised);
                        // One pixel is taken off the bevel length and the result is held at a
                        // minimum of 1, e.g. a length of 1.5 pixels becomes 1.
                        float bevelPixelSize = RallaVikModel.GetPixelLength(this.BevelThickness) - 1;
                        if (bevelPixelSize < 1)
                        {
                            bevelPixelSize = 1;
                        }

                        // Determine the color of the panel
                        Color panelColor = Dgt.GetColor(this.barColor, RallaVikModel);
                        DgtPaint.DrawShadedPanel(graphics, tempGrfxPath.GetBounds(),
                            panelColor, isRaised, bevelPixelSize, this.AutoShadingColors);
                    }
                    else
                    {
                        // The standard style fills the bounding rectangle of the transformed path
                        // with the pattern brush.
                        RectangleF bounds = tempGrfxPath.GetBounds();
                        using (Brush brush = base.FillStyle.CreateBrush(graphics, bounds))
                        {
                            // Draw the bar.
                            graphics.FillRectangle(brush, bounds);
                        }
                    }
                }
                // Pop must pair with the Push above or the shared matrix stack drifts for later
                // shapes.
                Global.MatrixStack.Pop();
            }
        }

        private void UpdateFillStyle()
        {
            Dgt.SetFillStyle(this.FillStyle, this.RallaVikModel, this.brushPattern,
                this.barColor, this.BrushBackgroundColor);
        }

        /// <summary>
        /// Gets the RallaVik.Graphics.Dgt type of this object.  This function must be 
        /// overwriten in each child shape class.
        /// </summary>
        [Category("Misc"), DgtProperty()]
        [Description("The type of dynamic graphic object.")]
        public override string DgtType
        {
            get
            {
                return DgtBar.DgtTypeName;
            }
        }

        /// <summary>
        /// Saves this Bar shape to writer.
        /// </summary>
        /// <param name="writer">The RallaVik.Graphics.Dgt file writer.</param>
        public override void Save(DgtWriter writer)
        {
            // Five integers follow the base units, read back in Load as units 4 to 8 in this
            // order.
            writer.WriteHeader(this);

            // Write ints
            this.Write(writer, (int)Direction,
                (int)BrushBackgroundColor, (int)BrushPattern,
                BevelThickness, Convert.ToInt32(AutoShadingColors));

            writer.Write(ValueScript);
            writer.Write(ScaleHighScript);
            writer.Write(ScaleLowScript);
            writer.Write(ColorScript);
            // The bar type itself is not saved; it is recomputed from this script on load.
            writer.Write(BarTypeScript);
        }

        /// <summary>
        /// Loads this Bar shape from reader.
        /// </summary>
        /// <param name="reader">The RallaVik.Graphics.Dgt file reader.</param>
        public override void Load(DgtReader reader)
        {
            // Load ints
            int[] dgtUnits = reader.ReadIntegers(9);
            // The first four units are handled by the base load; units 4 to 8 are this bar's own.
            this.Load(dgtUnits);
			
            // Load Bar data
            this.Direction = (BarDirection)dgtUnits[4];
            // Each brush setter rebuilds the fill style from the bar color that is cached at this
            // point.
            this.BrushBackgroundColor = (DgtColor)dgtUnits[5];
            this.BrushPattern = (DgtBrushType)dgtUnits[6];
            this.BevelThickness = dgtUnits[7];
            // Any nonzero stored value loads as true.
            this.AutoShadingColors = Convert.ToBoolean(dgtUnits[8]);

            // Load scripts
            this.ValueScript.SourceCode = reader.ReadString();
            this.ScaleHighScript.SourceCode = reader.ReadString();
            this.ScaleLowScript.SourceCode = reader.ReadString();
            // Color and bar type go through their setters so the cached color, fill style and bar
            // type are recomputed; the first three scripts are filled in place.
            this.ColorScript = reader.ReadString();
            this.BarTypeScript = reader.ReadString();
        }

        #endregion
    }
}
