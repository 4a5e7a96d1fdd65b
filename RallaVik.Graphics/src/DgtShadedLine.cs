using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Common;
using RallaVik.Graphics;
using RallaVik.Graphics.Design;


namespace RallaVik.Graphics
{
    /// <summary>
    /// The DGT wrapper class for a shaded line.
    /// </summary>
    [TypeConverter(typeof(RallaVik.Graphics.Design.DgtTypeConverter))]
    [Serializable]
    public class DgtShadedLine : Line, IDgtStaticObject
    {
        /// <summary>
        /// The DGT type name of this class.
        /// </summary>
        public const string DgtTypeName = "SHADED LINE";

        /// <summary>
        /// The shaded line types.
        /// </summary>
        public enum ShadedLineType
        {
            /// <summary>
            /// A bump parallel to the Y axis
            /// </summary>
            VerticalBump,
            
            /// <summary>
            /// A bump parallel to the X axis
            /// </summary>
            HorizontalBump,
        
            /// <summary>
            /// A dip parallel to the Y axis
            /// </summary>
            VerticalDip,
            
            /// <summary>
            /// A dip parallel to the X axis
            /// </summary>
            HorizontalDip,
        }

        /// <summary>
        /// Constructor. Creates a DgtShadedLine object with all default values.
        /// </summary>
        public DgtShadedLine()
        {
            // Initialize sets the line color through the LineColor setter, so the Syncfusion line
            // style is brought into line with the DGT color from the start.
            this.Initialize();
        }


        /// <summary>
        /// Constructor. Creates a DgtShadedLine object with the specified set of vertices.
        /// </summary>
        /// <param name="points">Vertices to draw Line from.</param>
        public DgtShadedLine(PointF[] points)
            : base(points)
        {
            // The base constructor has already built the path from the points, so the edit style
            // and color are applied on top of that geometry.
            this.Initialize();
        }


        /// <summary>
        /// Copy constructor. Creates a new DgtShadedLine as a copy of the supplied object. 
        /// </summary>
        /// <param name="obj">Object to make copy off.</param>
        public DgtShadedLine(DgtShadedLine obj)
            : base(obj)
        {
            label = obj.label;
            // The ID goes through Dgt.CopyEzEngID instead of being copied straight across, so a
            // copy need not carry the exact ID of its source.
            id = Dgt.CopyEzEngID(obj.id);
            shapeLayer = obj.shapeLayer;
            bevelThickness = obj.bevelThickness;
            isRaised = obj.isRaised;
            autoShadingColors = obj.autoShadingColors;
            lineColor = obj.lineColor;
            startX = obj.startX;
            startY = obj.startY;
            // The VDC coordinates are copied as they stand and are not recalculated. They stay as
            // they were until a bounds, move or scale event calls UpdateDerivedGeometry.
            endCoord = obj.endCoord;
        }


        /// <summary>
        /// Make a copy of this object.
        /// </summary>
        /// <returns>Copy of this object.</returns>
        public override object Clone()
        { 
            return new DgtShadedLine(this);
        }

        #region Serialization Operations


        /// <summary>
        /// Constructor. Used when deserializing this object.
        /// </summary>
        /// <param name="info">Serialized data.</param>
        /// <param name="context">Streaming context.</param>
        protected DgtShadedLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The keys and their types must match GetObjectData exactly. A missing key makes
            // deserialization throw.
            label = info.GetString("label");
            id = info.GetString("id");
            shapeLayer = info.GetInt32("shapeLayer");
            bevelThickness = info.GetInt32("bevelThickness");
            isRaised = info.GetBoolean("isRaised");
            autoShadingColors = info.GetBoolean("autoShadingColors");
            // The color is stored as its integer index and cast back to DgtColor here. This must
            // stay paired with lineColor.Index in GetObjectData.
            lineColor = (DgtColor)info.GetInt32("lineColor");
            startX = info.GetInt32("startX");
            startY = info.GetInt32("startY");
            endCoord = info.GetInt32("endCoord");
        }


        /// <summary>
        /// The method used when serializing this object.
        /// </summary>
        /// <param name="info">Serialized data.</param>
        /// <param name="context">Streaming context.</param>
        protected override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is written first to match the order of the deserializing constructor,
            // which calls the base constructor before reading these fields.
            base.GetObjectData(info, context);
            info.AddValue("label", label);
            info.AddValue("id", id);
            info.AddValue("shapeLayer", shapeLayer);
            info.AddValue("bevelThickness", bevelThickness);
            info.AddValue("isRaised", isRaised);
            info.AddValue("autoShadingColors", autoShadingColors);
            info.AddValue("lineColor", lineColor.Index);
            info.AddValue("startX", startX);
            info.AddValue("startY", startY);
            info.AddValue("endCoord", endCoord);
        }
        #endregion

        private void Initialize()
        {
            // Vertex editing is turned off so the shape stays a single straight segment, whose
            // bounds decide whether it is vertical.
            EditStyle.AllowRotate = true;
            EditStyle.AllowResize = true;
            EditStyle.AllowVertexEdit = false;
            // The color must be set after EditStyle, because setting LineColor writes into
            // LineStyle, whose defaults EditStyle establishes.
            EditStyle.DefaultHandleEditMode = HandleEditMode.EditSelected;
            // set these after initialzing EditStyle since they set default state of the Line UI members
            this.LineColor = DgtColor.Silver;
        }


        /// <summary>
        /// Update the properties of the object that are in VDC units from the Syncfusion geometry.
        /// </summary>
        public void UpdateDerivedGeometry()
        {
            // With no model attached, the VDC fields keep their old values. This is the case
            // during construction and before the reader assigns the model.
            if (this.RallaVikModel != null)
            {
                // The current VDC value is passed in with the pixel value, so the model can keep
                // the stored VDC number when the pixel value still maps to it. This limits
                // rounding drift.
                startX = this.RallaVikModel.GetVdcX(X, startX);
                startY = this.RallaVikModel.GetVdcY(Y, startY);
                // Only one end coordinate is stored. A vertical line (width < height) ends at Y +
                // Height, and any other line ends at X + Width.
                if (this.IsVertical)
                {
                    endCoord = this.RallaVikModel.GetVdcY(Y + Height, endCoord);
                }
                else
                {
                    endCoord = this.RallaVikModel.GetVdcX(X + Width, endCoord);
                }
            }
        }


        #region Properties


        /// <summary>
        /// Get the DGT category of this object. Always returns DgtCategory.Static.
        /// </summary>
        public DgtCategory Category
        {
            get { return DgtCategory.Static; }
        }


        /// <summary>
        /// Get or set the DGT model that contains this object. 
        /// </summary>
        public DgtModel RallaVikModel
        {
            get { return model; }
            // Changing the model does not reapply LineColor to LineStyle. The drawn color is only
            // refreshed the next time LineColor is set or Draw resolves it.
            set { if (model != value) model = value; }
        }


        /// <summary>
        /// Event raised when the bounds of the object changes.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnBoundsChanged(BoundsEventArgs e)
        {                        
            base.OnBoundsChanged(e);
            // The VDC fields are recomputed after every geometry change, so that Save writes the
            // current position.
            UpdateDerivedGeometry();
        }


        /// <summary>
        /// Event raised when the object is moved.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnMove(MoveEventArgs e)
        {
            base.OnMove(e);
            UpdateDerivedGeometry();
        }


        /// <summary>
        /// Event raised when the object is scaled.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnScale(ScaleEventArgs e)
        {
            base.OnScale(e);
            UpdateDerivedGeometry();
        }

        /// <summary>
        /// The ShapeLayer of the static object. This is used to associate a static object with
        /// a shape in the case of 3D shapes that are composed of static graphics.
        /// </summary>
        [Category("Misc")]
        [Editor(typeof(RallaVik.Graphics.Design.DgtShapeLayerEditor), typeof(UITypeEditor))]
        [System.ComponentModel.Description("The layer number for this static graphic object. This layer number is only used to identify which shape an object is associated with in a dynamic object with shape support")]
        [DefaultValue(1)]
        [DgtProperty]
        public int ShapeLayer
        {
            get { return shapeLayer; }
            // Dgt.SetShapeLayer is used instead of plain assignment so that layer changes go
            // through the shared DGT handling.
            set { Dgt.SetShapeLayer(this, ref shapeLayer, value); }
        }


        /// <summary>
        /// Get or sets the thickness of the bevel.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(DefaultBevelThickness)]
        [Description("The thickness of the shaded panel bevel in VDC units.")]
        [DgtProperty]
        public int BevelThickness
        {
            get { return bevelThickness; }
            set { Dgt.Set(this, "BevelThickness", ref bevelThickness, value); }
        }


        /// <summary>
        /// Get the type of shaded line that this object is.
        /// </summary>
        [Category("Appearance")]
        [Browsable(false)]
        [Description("The type of shaded line being displayed.")]
        [DgtProperty]
        public ShadedLineType LineType
        {
            get 
            {
                // The type is derived from the geometry each time and is not stored. Resizing a
                // line so that width and height swap order changes it between horizontal and
                // vertical.
                if (IsVertical)
                {
                    return IsRaised ? ShadedLineType.VerticalBump : ShadedLineType.VerticalDip;
                }
                else
                {
                    return IsRaised ? ShadedLineType.HorizontalBump : ShadedLineType.HorizontalDip;
                }
            }
        }


        /// <summary>
        /// Whether or not the object is vertical (parallel to the Y axis). Determined by comparing width and height.
        /// </summary>
        private bool IsVertical
        {
            // Equal width and height, as with a zero-length line, counts as horizontal.
            get { return Width < Height; }
        }


        /// <summary>
        /// Get or set whether the line is a bump or a dip.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Whether the shaded panel is a raised panel. The alternative is an indented panel.")]
        [DgtProperty]
        public bool IsRaised
        {
            get { return isRaised; }
            set { Dgt.Set(this, "IsRaised", ref isRaised, value); }
        }


        /// <summary>
        /// Get or set whether to use the auto-determined shading colors. Alternative is to use the specified colors.
        /// Auto-determined shading colors are calculated from the main panel color. The alternative is to specify the shading colors.
        /// </summary>
        [DefaultValue(false)]
        [Description("Whether the shading colors for the panel are auto-determined from the main panel color. The default are light grey and dark grey shading colors.")]
        [DgtProperty]
        [Category("Appearance")]
        public bool AutoShadingColors
        {
            get { return autoShadingColors; }
            set { Dgt.Set(this, "AutoShadingColors", ref autoShadingColors, value); }
        }


        /// <summary>
        /// Get or set the initial color of the line.
        /// </summary>
        [Description("The color of the shaded line.")]
        [DgtProperty]
        [Category("Appearance")]
        public DgtColor LineColor
        {
            get { return lineColor; }
            set
            {
                lineColor = value;
                // The DGT color is resolved against the model. When RallaVikModel is null, as
                // during construction, the resolution depends on Dgt.GetColor.
                this.LineStyle.LineColor = Dgt.GetColor(lineColor, this.RallaVikModel);
            }
        }


        /// <summary>
        /// Get the X coordinate of the start of the line.
        /// </summary>
        [Category("Bounds")]
        [Description("The X coordinate of the start of the shaded line in VDC units.")]
        [DgtProperty]
        public int StartX
        {
            get { return startX; }
        }


        /// <summary>
        /// Get the Y coordinate of the start of the line.
        /// </summary>
        [Category("Bounds")]
        [Description("The Y coordinate of the start of the shaded line in VDC units.")]
        [DgtProperty]
        public int StartY
        {
            get { return startY; }
        }


        /// <summary>
        /// Get the VDC X or Y coordinate of the end of the line. Actual coordinate returned depends on the type of shaded line.
        /// </summary>
        [Category("Bounds")]
        [Description("The X or Y coordinate of the end of the shaded line in VDC units. The coordinate returned depends on the type of shaded line.")]
        [DgtProperty]
        public int EndCoordinate
        {
            get { return endCoord; }
        }
        #endregion


        /// <summary>
        /// Overridden because Syncfusion Line will not render when shading is turned on.
        /// </summary>
        /// <param name="graphics">Graphics surface to draw on.</param>
        public override void Draw(System.Drawing.Graphics graphics)
        {
            if (Visible)
            {
                // The view matrix is set first, and the object's own matrix is pushed onto the
                // global stack so nested transforms combine. Every Push must be matched by the Pop
                // below.
                graphics.Transform = Global.ViewMatrix;

                System.Drawing.Drawing2D.Matrix transform = Global.MatrixStack.Push(matrix, System.Drawing.Drawing2D.MatrixOrder.Prepend);
                // The path is cloned so that applying the transform does not change the stored
                // geometry.
                using (System.Drawing.Drawing2D.GraphicsPath newPath = (System.Drawing.Drawing2D.GraphicsPath)grfxPath.Clone())
                {
                    newPath.Transform(transform);
                    // The bevel is converted from VDC units to pixels plus one, so a bevel that
                    // rounds to 0 pixels still draws 1 pixel wide. This reads RallaVikModel
                    // without a null check.
                    float lineThickness = this.RallaVikModel.GetPixelLength(this.BevelThickness) + 1;
                    // The panel is drawn from the transformed bounds. The last-but-one flag is
                    // passed as "sunken", so a raised line passes false.
                    DgtPaint.DrawShadedPanel(graphics, newPath.GetBounds(), Dgt.GetColor(this.LineColor, this.RallaVikModel), !this.IsRaised, lineThickness, AutoShadingColors);
                }
                Global.MatrixStack.Pop();
            }
        }


        /// <summary>
        /// For internal use only. <para>Raises the PropertyChanged event.</para>
        /// </summary>
        /// <param name="e">Property event args.</param>
        public void RaiseEvent(PropertyEventArgs e)
        {
            // Necessary because OnPropertyChanged is protected. This allows it to be called from the DgtPropertyCollection object, which does
            // not otherwise have access to the protected member.
            OnPropertyChanged(e);
        }
        
        
        #region IDgtStaticObject Members
        
        #region DGT Objects Common (Subset)


        /// <summary>
        /// The DGT type. This is a fixed value for this class.
        /// </summary>
        [Category("Misc")]
        [DgtProperty]
        [System.ComponentModel.Description("The type of dynamic graphic object.")]
        public string DgtType
        {
            get { return DgtTypeName; }
        }


        /// <summary>
        /// The programmer supplied label 
        /// </summary>
        public string Label
        {
            get { return label; }
            // The model checks the old and new labels and decides the stored value. There must be
            // a model attached before this is set.
            set { label = this.RallaVikModel.CheckLabel(label, value); }
        }


        /// <summary>
        /// The object's assigned ID
        /// </summary>
        public string ID
        {
            get { return id; }
            // The ID is checked by the model in the same way as Label, so a model must also be
            // attached here.
            set { id = this.RallaVikModel.CheckID(id, value); }
        }
        #endregion


        /// <summary>
        /// Method used by DGT code to save the value of this object. Warning: this method is 
        /// has no error handling and is used by the DGT save methods. Only call this method if you called 
        /// the 'Load' method to initialize this object and did not make changes to it by 
        /// calling the 'Set' method or changing a property. Failure to follow these restrictions may result in ill 
        /// formed files that will not load properly by DGT.
        /// </summary>
        /// <param name="writer">Output stream.</param>
        public void Save(DgtWriter writer)
        {
            // The header line (type, label and ID) has to come before the values, because
            // DgtReader.ReadObjectHeader reads it before calling Load.
            writer.WriteHeader(this);
            // need to refresh the VDC geometry from the current pixel geometry first
            this.RallaVikModel.GetWriteAdjustedX(this.StartX);
            this.RallaVikModel.GetWriteAdjustedY(this.StartY);
            this.RallaVikModel.GetWriteAdjustedWidth(this.BevelThickness);
            // For horizontal types the end coordinate is an X value, otherwise a Y value. This
            // must match the branch in Load.
            if (LineType == ShadedLineType.HorizontalBump || LineType == ShadedLineType.HorizontalDip)
            {
                this.RallaVikModel.GetWriteAdjustedX(this.endCoord);
            }
            else
            {
                this.RallaVikModel.GetWriteAdjustedY(this.endCoord);
            }
            // Syncfusion line creation uses pixel values. This means rounding errors can occurs, which can make
            // it impossible to load certain saved VDC values back into syncfusion graphics properly. To overcome this
            // problem we save out the non-geometric properties as read from the original file, or as set by
            // user actions.
            writer.Write(
                this.RallaVikModel.GetWriteAdjustedX(this.StartX),
                this.RallaVikModel.GetWriteAdjustedY(this.StartY),
                (LineType == ShadedLineType.HorizontalBump || LineType == ShadedLineType.HorizontalDip) ? this.RallaVikModel.GetWriteAdjustedX(this.endCoord) : this.RallaVikModel.GetWriteAdjustedY(this.endCoord),
                this.RallaVikModel.GetWriteAdjustedWidth(BevelThickness),
                (int)LineType,
                Convert.ToInt32(this.AutoShadingColors),
                (int)LineColor);
        }


        /// <summary>
        /// Method used by DGT code to load the value of this object. Warning: this method is 
        /// has no error handling and is used by the DGT load methods. Do not call this method
        /// after you have done any other operations on this object. Failure to follow this 
        /// restriction may result in an unloadable DGT file and unpredictable behavior.
        /// </summary>
        /// <param name="reader">Input stream.</param>
        public void Load(DgtReader reader)
        {
            // load the VDC geometry from the file
            int[] coords = reader.ReadIntegers(7);
            // The two start coordinates are adjusted on read and then converted to pixels, because
            // the Syncfusion path is built in pixels.
            startX = RallaVikModel.GetReadAdjustedX(coords[0]);
            startY = RallaVikModel.GetReadAdjustedY(coords[1]);
            int syX1 = RallaVikModel.GetPixelX(startX);
            int syY1 = RallaVikModel.GetPixelY(startY);
            // These go through the property setters, so each change passes through Dgt.Set and the
            // color is applied to LineStyle.
            BevelThickness = RallaVikModel.GetReadAdjustedWidth(coords[3]);
            // The file value is cast with no range check. Any value other than 1 or 3 falls into
            // the vertical branch below.
            ShadedLineType lineType = (ShadedLineType)coords[4];
            AutoShadingColors = Convert.ToBoolean(coords[5]);
            LineColor = (DgtColor)coords[6];

            //  set the syncfusion line geometry based upon the loaded VDC values
            grfxPath = new System.Drawing.Drawing2D.GraphicsPath();
            if (lineType == ShadedLineType.HorizontalBump || lineType == ShadedLineType.HorizontalDip)
            {
                // The end value is an X coordinate here, and the segment keeps syY1, so the line
                // is exactly horizontal.
                endCoord = this.RallaVikModel.GetReadAdjustedX(coords[2]);
                int syX2 = this.RallaVikModel.GetPixelX(endCoord);
                grfxPath.AddLine(syX1, syY1, syX2, syY1);
                // since changing the X and Y sets IsRaised to false, make sure we set horizontal lines to raised last
                IsRaised = (lineType == ShadedLineType.HorizontalBump);
            }
            else
            {
                // The end value is a Y coordinate here, and the segment keeps syX1, so the line is
                // exactly vertical.
                endCoord = this.RallaVikModel.GetReadAdjustedY(coords[2]);
                int syY2 = this.RallaVikModel.GetPixelY(endCoord);
                grfxPath.AddLine(syX1, syY1, syX1, syY2);
                // IsRaised is set after the geometry, following the ordering rule stated for the
                // horizontal branch.
                IsRaised = (lineType == ShadedLineType.VerticalBump);
            }
        }

        bool IDgtStaticObject.Visible
        {
            // This is an explicit interface member that maps to the Syncfusion Visible property.
            get { return this.Visible; }
            set { this.Visible = value; }
        }
        #endregion

        #region Private Members
        private DgtModel model = null;		
        private string label;						// name passed in by caller
        private string id;							// ez engineering id from the ez engine
        private int shapeLayer = 1;                 // 1-based layer number
        /// <summary>
        /// The default is in VDC units. Draw converts it to pixels.
        /// </summary>
        private int bevelThickness = DefaultBevelThickness;     // bevel thickness
        private bool isRaised = true;               // whether this is a raised or indented line
        private bool autoShadingColors = true;      // whether to auto-calculate shading colors
        /// <summary>
        /// This stays as the enum default until Initialize sets it to Silver.
        /// </summary>
        private DgtColor lineColor;					// color of line
        private int startX;							// VDC X coordinate of start of the line
        private int startY;							// VDC Y coordinate of start of the line
        private int endCoord;						// VDC X or Y coordinate of end of the line, depending on the type of shaded line
        private const int DefaultBevelThickness = 50;// default bevel thickness
        #endregion
    }
}
