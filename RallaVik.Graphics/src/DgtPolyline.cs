/*
 * Wraps the diagram library's PolyLine as a static graphic object with a label, ID, shape layer,
 * line colors, line type and a width in VDC units. Appearance setters update the inherited
 * LineStyle, using the assigned RallaVikModel to turn colors and VDC widths into drawing values,
 * so the model must be set before LineWidth is assigned or Load runs. Save and Load exchange one
 * integer array: five style values followed by x,y pairs in VDC units, adjusted by the model on
 * the way out and in. Load also keeps the VDC points it read so a later Save can pass them to the
 * model alongside the current pixel positions.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;

using RallaVik.Common;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
    #region DgtPolyline
        
    [Serializable()]
    [TypeConverter(typeof(Design.DgtTypeConverter))]
    /// <summary>
    /// A wrapper class for the Syncfusion Diagram PolyLine class.
    /// </summary>
    public class DgtPolyline : PolyLine , IDgtStaticObject {
    #region Fields
        public const string DgtTypeName = "POLYLINE"; 
        /// <summary>
        /// Index of the first x coordinate in the saved array; positions 0 to 4 hold the line
        /// background flag, line color, background color, line type and width.
        /// </summary>
        const int StartOfPointsIndex = 5;
    
        string label;
        string id;
        int shapeLayer = 1;
        
        bool writeLineBackground;
        DgtColor lineColor;
        DgtColor lineBackColor;
        int lineWidth;
        /// <summary>
        /// VDC coordinates as read by Load; Save uses them for any point whose index falls within
        /// this array. Neither the copy constructor nor serialization fills it, so clones and
        /// deserialized objects start without them.
        /// </summary>
        Point[] loadedVdcPoints;
        
        DgtModel model;
    #endregion Fields
        
        #region Constructors

        public DgtPolyline() {
            Initialize();
        }
        public DgtPolyline( PointF[] points ) : base(points) {
            Initialize();
        }
        
        public DgtPolyline( 
            DgtPolyline polyline
        ) : base( polyline ){
            label = polyline.label;
            // The ID goes through Dgt.CopyEzEngID rather than being copied as is.
            id = Dgt.CopyEzEngID( polyline.id );
            shapeLayer = polyline.shapeLayer;

            writeLineBackground = polyline.writeLineBackground;
            lineColor = polyline.lineColor;
            lineBackColor = polyline.lineBackColor; 
            lineWidth = polyline.lineWidth;
        }
        protected DgtPolyline(
            SerializationInfo info,
            StreamingContext context
        ) : base(info,context) {
            label = info.GetString("label");
            id = info.GetString("id");
            shapeLayer = info.GetInt32("shapeLayer");
            
            writeLineBackground = info.GetBoolean("writeLineBackground");
            lineColor = (DgtColor)info.GetInt32("lineColor");
            lineBackColor = (DgtColor)info.GetInt32("lineBackColor");            
            lineWidth = info.GetInt32("lineWidth");
        } 
        #endregion Constructors

        public DgtCategory Category { get { return DgtCategory.Static; } }

        public DgtModel RallaVikModel {
            get { return model; }
            set {
                if (model!=value) {
                    model = value;
                }
            }
        }
                        
        [DgtProperty]
        [Category( "Misc" )]
        [Description("The layer number for this static graphic object. " +
        "This layer number is only used to identify which shape an object is associated with in a dynamic object with shape support")]
        [DefaultValue(1)]
        [Editor( typeof(DgtShapeLayerEditor ), typeof(System.Drawing.Design.UITypeEditor))]
        public int ShapeLayer {
            get { return shapeLayer; }
            set {
                Dgt.SetShapeLayer(this,ref shapeLayer,value);
            }
        }
        
        [DgtProperty]
        [Category( "Appearance" )]
        [Description("Whether the background color is used when drawing a dashed or dotted border line. Note that " +
        "this is not presented in the graphic editor.")]
        [DefaultValue(false)]
        public bool WriteLineBackground {
            get { return writeLineBackground; }
            set {
                Dgt.Set(this,"WriteLineBackground", ref writeLineBackground, value );
            }
        }
        [DgtProperty]
        [Category( "Appearance" )]
        [Description("The line color.")]
        public DgtColor LineColor {
            get {
                return lineColor;
            }
            set { 
                lineColor = value;
                // Besides storing the palette index, the setter pushes the resolved color onto the
                // inherited LineStyle through Dgt.GetColor with the current model.
                this.LineStyle.LineColor = Dgt.GetColor( lineColor, RallaVikModel );
            }
        }

        [DgtProperty]
        [Category( "Appearance" )]
        [Description("The background color of the line. This is only " + 
        "relevant for when a line type other than the solid line type and isn't displayed by." +
        "the graphic editor.")]
        public DgtColor LineBackgroundColor {
            get {
                return lineBackColor;
            }
            set {  
                Dgt.Set( this, "LineBackgroundColor", ref lineBackColor, value );
            }
        }

        [DgtProperty]
        [Category( "Appearance" )]
        [Description("The line type of the polyline's border.")]
        [DefaultValue(DgtLineType.Solid)]
        public DgtLineType LineType {
            get {
                // The getter and setter cast between DgtLineType and DashStyle, so the numeric
                // values of the two enums must correspond.
                return (DgtLineType) this.LineStyle.DashStyle;
            }
            set {
                this.LineStyle.DashStyle = (System.Drawing.Drawing2D.DashStyle) value;
            }
        }

        [DgtProperty]
        [Category( "Appearance" )]
        [Description("The width of the polyline's border line in VDC units.")]
        [DefaultValue(0)]
        public int LineWidth {
            get { return lineWidth; }
            set {
                // Dgt.CheckSetVdcUnits receives both the old and new widths, and its result is
                // what is stored.
                lineWidth = Dgt.CheckSetVdcUnits( lineWidth, value );
                // This uses RallaVikModel, so setting LineWidth before a model is assigned throws.
                this.LineStyle.LineWidth = RallaVikModel.GetPixelLength(lineWidth);
            }
        }
        
        public override object Clone() { return new DgtPolyline(this); }

        protected override void GetObjectData(
            SerializationInfo info,
            StreamingContext context
        ) {
            base.GetObjectData(info,context);
            info.AddValue("label", label );
            info.AddValue("id",id);
            info.AddValue("shapeLayer", shapeLayer);
            
            info.AddValue("writeLineBackground", writeLineBackground);
            info.AddValue("lineColor", lineColor.Index);
            info.AddValue("lineBackColor", lineBackColor.Index);
            info.AddValue("lineWidth", lineWidth);        
        }
    #region Protected and Private Methods
        
        
        void Initialize() { 
            LineColor = DgtColor.Black;
            LineBackgroundColor = DgtColor.White;
            LineType = DgtLineType.Solid;
            // Width is set on the field and the line style directly, bypassing the LineWidth
            // setter, since a newly constructed polyline has no model for that setter to use.
            lineWidth = 0;
            this.LineStyle.LineWidth = 0;
            this.LineStyle.EndCap = LineCap.Round;
            this.EditStyle.DefaultHandleEditMode = HandleEditMode.ExplicitFixedHandles;                
        }
    #endregion Protected and Private Methods        
    
        public void UpdateDerivedGeometry() {
        }
        
        /// <summary>
        /// Lets callers outside the class raise the inherited property-changed notification.
        /// </summary>
        public void RaiseEvent( Syncfusion.Windows.Forms.Diagram.PropertyEventArgs e ) {
            OnPropertyChanged(e);
        }
    #region Implementation of IDgtObject

    #region Properties

        [Description("The type of dynamic graphic object.")]
        [DgtProperty]
        [Category( "Misc" )]
        public string DgtType { get { return DgtTypeName; } }
        
        public string Label { 
            get { return label; } 
            set {
                // The model's CheckLabel gets the old and new labels and decides what is stored;
                // ID works the same way through CheckID.
                label = RallaVikModel.CheckLabel( label, value );
            }
        }
        public string ID {
            get { return id; }
            set {
                id = RallaVikModel.CheckID( id, value );
            }
        }
    #endregion Properties

        public void Save( DgtWriter writer ) {
            DgtModel m = RallaVikModel;        
            writer.WriteHeader(this);
                      
            // When no point list is available but a graphics path exists, the path's points are
            // taken and mapped through WorldTransform; with neither, only the five style values
            // are written.
            PointF[] points = GetPoints();
            if (points==null && grfxPath!=null) {
                points = grfxPath.PathPoints;
                WorldTransform.TransformPoints(points);
            }
            
            int pointCount = 0;
            if (points!=null) pointCount = points.Length;
            
            // Array size is five plus two per point, so three points give 11 integers.
            int[] data = new int[StartOfPointsIndex + 2*pointCount];
            data[0] = Convert.ToInt32( WriteLineBackground );
            data[1] = (int) LineColor;
            data[2] = (int) LineBackgroundColor;
            data[3] = (int) LineType;
            data[4] = RallaVikModel.GetWriteAdjustedWidth( LineWidth );
            
            if (points!=null) {
                for (int i=0; i<pointCount; i++) {
                    int dataIndex = 2*i + StartOfPointsIndex;

                    // Points that have a matching loaded VDC point pass both positions to the
                    // model's GetVdcX/GetVdcY; points beyond the loaded count, such as ones added
                    // after Load, are converted from the pixel position alone.
                    if (loadedVdcPoints!=null && i<loadedVdcPoints.Length) {
                        int vdcX = m.GetVdcX(points[i],loadedVdcPoints[i]);
                        int vdcY = m.GetVdcY(points[i],loadedVdcPoints[i]);
                        // Both branches then apply the model's write adjustment to each VDC
                        // coordinate.
                        data[dataIndex] = RallaVikModel.GetWriteAdjustedX(vdcX);
                        data[dataIndex+1] = RallaVikModel.GetWriteAdjustedY(vdcY);
                    } else {
                        int vdcX = m.GetVdcX(points[i]);
                        int vdcY = m.GetVdcY(points[i]);
                        data[dataIndex] = RallaVikModel.GetWriteAdjustedX(vdcX);
                        data[dataIndex+1] = RallaVikModel.GetWriteAdjustedY(vdcY);
                    }
                }
            }
            writer.Write(data);
        }

        public void Load( DgtReader reader ) {
            // All integers in the record are read, since the length depends on the point count.
            int[] data = reader.ReadIntegers();
            
            WriteLineBackground = Convert.ToBoolean( data[0] );
            LineColor = (DgtColor) data[1];
            LineBackgroundColor = (DgtColor) data[2];
            LineType = (DgtLineType) data[3];
            // The width goes through the LineWidth setter, which also sets the pixel width on the
            // line style and needs RallaVikModel to be set.
            LineWidth = RallaVikModel.GetReadAdjustedWidth( data[4] );
            
            // The point count comes from the array length: 11 integers give (11-5)/2 = 3 points,
            // and an odd trailing value is dropped by the integer division.
            int pointCount = (data.Length - StartOfPointsIndex)/2;
            loadedVdcPoints = new Point[pointCount];
            PointF[] points = new PointF[pointCount];
            for (int i=0; i<pointCount; i++) {
                int dataIndex = 2*i + StartOfPointsIndex;
                // Each coordinate is read-adjusted into VDC units, kept in loadedVdcPoints, then
                // converted to pixels for the points handed to SetPoints.
                loadedVdcPoints[i].X = RallaVikModel.GetReadAdjustedX(data[dataIndex]);
                loadedVdcPoints[i].Y = RallaVikModel.GetReadAdjustedY(data[dataIndex+1]);
                points[i].X = RallaVikModel.GetPixelX(loadedVdcPoints[i].X);
                points[i].Y = RallaVikModel.GetPixelY(loadedVdcPoints[i].Y);
            }
            
            //If the end point is a repeat of the point before it then remove it.
            if (pointCount>2 && points[pointCount-1].X==points[pointCount-2].X && points[pointCount-1].Y==points[pointCount-2].Y) {
                // For example, four points whose last two coincide become three; with two or fewer
                // points a repeated end point is kept.
                PointF[] npts = new PointF[pointCount-1];
                Array.Copy(points,0,npts,0,npts.Length);
                points = npts;
            }
            
            // SetPoints receives pixel positions; the VDC values remain only in loadedVdcPoints.
            SetPoints( points );
        }

    #endregion Implementation of IDgtObject      
        
        bool IDgtStaticObject.Visible {
            // Explicit interface member that forwards to the inherited Visible property.
            get { return this.Visible; }
            set { this.Visible = value; }
        }
    }
    
    #endregion DgtPolyline

}
