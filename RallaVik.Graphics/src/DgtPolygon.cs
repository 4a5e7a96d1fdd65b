using System; 
using System.Drawing; 
using System.Drawing.Drawing2D; 
using System.Drawing.Design; 
using System.ComponentModel; 
 
namespace RallaVik.Graphics 
{ 
	/// <summary> 
	/// Represents a RallaVik <b>POLYGON</b> object. 
	/// </summary> 
	/// <remarks> 
	/// <p>This object extends the Polygon class of the diagram library.</p> 
	/// <p>When saved with EZEng commands, it has the type name <b>POLYGON</b>.</p> 
	/// </remarks> 
	[Serializable] 
	[TypeConverter(typeof(RallaVik.Graphics.Design.DgtTypeConverter))] 
	public class DgtPolygon : Syncfusion.Windows.Forms.Diagram.Polygon, IDgtStaticObject 
	{ 
		public const string DgtTypeName = "POLYGON"; 
		/// <summary>
		/// Point values in the saved integer record begin at this index; entries 0 to 8 hold the
		/// fill and border settings written by Save and read by Load.
		/// </summary>
		private const int StartOfPointsIndex = 9; 
 
		private DgtColor backColor; 
		private int borderLineWidth; 
		private DgtColor dgtLineColor; 
		private DgtBrushType fillPattern; 
		private DgtColor foreColor; 
		private string id; 
		private string label; 
		/// <summary>
		/// VDC coordinates as read from the file, kept so Save can pass each one to GetVdcX/GetVdcY
		/// alongside the current pixel point. Null until Load runs or a clone copies them.
		/// </summary>
		private Point[] loadedVdcPoints; 
		private DgtModel model; 
		private int shapeLayer = 1; 
		private bool writeLineBackground; 
 
		/// <summary> 
		/// Creates a new instance of the DgtPolygon class. 
		/// </summary> 
		public DgtPolygon() 
		{ 
			Initialize(); 
		} 
 
		/// <summary> 
		/// Creates a new instance of the DgtPolygon class with the specified points. 
		/// </summary> 
		public DgtPolygon( PointF[] points ) : base( points ) 
		{ 
			Initialize(); 
		} 
 
		/// <summary> 
		/// Allows an object to clone itself. 
		/// </summary> 
		public DgtPolygon( DgtPolygon obj ) : base( obj ) 
		{ 
			label           = obj.label; 
			// The ID goes through Dgt.CopyEzEngID rather than being copied directly, so the
			// clone's identifier is whatever that call returns for the source ID.
			id              = Dgt.CopyEzEngID( obj.id ); 
			shapeLayer      = obj.shapeLayer; 
			writeLineBackground = obj.writeLineBackground; 
			 
			dgtLineColor    = obj.dgtLineColor; 
			foreColor       = obj.foreColor; 
			backColor       = obj.backColor;  
			fillPattern     = obj.fillPattern; 
			borderLineWidth = obj.borderLineWidth; 
			 
			if ( obj.loadedVdcPoints != null ) 
				loadedVdcPoints = (Point[]) obj.loadedVdcPoints.Clone(); 
		} 
 
		/// <summary> 
		/// This constructor takes serialized data to create a new instance of this class. 
		/// </summary> 
		/// <param name="info">A SerializationInfo that contains the serialized data.</param> 
		/// <param name="context">A StreamingContext that indicates from where was the serialization performed.</param> 
		protected DgtPolygon( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) : base( info, context ) 
		{ 
			label               = info.GetString( "label" ); 
			id                  = info.GetString( "id" ); 
			shapeLayer          = info.GetInt32( "shapeLayer" ); 
			writeLineBackground = info.GetBoolean( "writeLineBackground" ); 
 
			// Colors and the brush type are stored as integer indexes and cast back here.
			// loadedVdcPoints is written by GetObjectData but is not read back, so a deserialized
			// polygon saves as if it had never been loaded.
			dgtLineColor        = (DgtColor)info.GetInt32( "dgtLineColor" ); 
			foreColor           = (DgtColor)info.GetInt32( "foreColor" ); 
			backColor           = (DgtColor)info.GetInt32( "backColor" ); 
			fillPattern         =  (DgtBrushType)info.GetInt32( "fillPattern" ); 
			borderLineWidth     = info.GetInt32( "borderLineWidth" ); 
		} 
 
		#region "IDgtStaticObject implementation" 
 
		/// <summary> 
		/// Identifies the category of this 
		/// dynamic graphic object. 
		/// </summary>		 
		public DgtCategory Category  
		{  
			get{ return DgtCategory.Static;}  
		} 
		 
		/// <summary> 
		/// Gets or sets the RallaVik graphic model that contains this object. 
		/// </summary> 
		public DgtModel RallaVikModel  
		{ 
			get 
			{ 
				return model; 
			} 
			set 
			{ 
				if( model != value ) 
				{ 
					model = value; 
				} 
			} 
		} 
 
		/// <summary> 
		/// The shape layer this object belongs to among the shapes composing a display shape. 
		/// </summary> 
		[Category( "Misc" )] 
		[Description( "The layer number for this static graphic object. This layer number is only used to identify which shape an object is associated with in a dynamic object with shape support" )]  
		[Editor(typeof(RallaVik.Graphics.Design.DgtShapeLayerEditor),typeof(UITypeEditor))] 
		[DefaultValue( 1 )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		public int ShapeLayer 
		{ 
			get{ return shapeLayer;} 
			// Dgt.SetShapeLayer decides what is accepted and what is raised; the field changes
			// only through it.
			set{ Dgt.SetShapeLayer( this, ref shapeLayer, value);} 
		} 
 
		/// <summary> 
		/// Indicates whether whether the background color is used to draw dashed or dotted border lines.  
		/// </summary> 
		[Category( "Appearance" )] 
		[Description( "Whether the background color is used when drawing a dashed or dotted border line. Note that this is not presented in the graphic editor." )] 
		[DefaultValue( false )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		public bool WriteLineBackground  
		{  
			get 
			{ 
				return writeLineBackground;  
			} 
			set 
			{ 
				Dgt.Set( this, "WriteLineBackground", ref writeLineBackground, value ); 
			} 
		} 
 
		#endregion 
 
		#region "Region: Fill Properties" 
		[Category( "Appearance" )] 
		[Description( "Whether the inside of the polygon is filled with the background color." )] 
		[DefaultValue( true )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		public bool PerformFill 
		{ 
			get 
			{ 
				// Fill on or off is kept in the fill alpha, not in a field: any non-zero alpha
				// counts as filled.
				return ( FillStyle.AlphaFactor != 0 ); 
			} 
			set 
			{  
				// Turning fill on sets the alpha to full opacity, so any partial alpha set
				// elsewhere is lost.
				FillStyle.AlphaFactor = ( value ? (byte)255 : (byte)0 ); 
			} 
		} 
 
		/// <summary> 
		/// Indicates the foreground color of the fill brush.  
		/// </summary> 
		[Category( "Appearance" )] 
		[Description( "The foreground color of the fill brush." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		public DgtColor FillForegroundColor 
		{ 
			get 
			{ 
				return foreColor; 
			} 
			set 
			{ 
				foreColor = value; 
				// The diagram fill style is rebuilt from pattern, foreground and background on
				// every change, and this needs RallaVikModel to be available.
				UpdateFillStyle(); 
			} 
		} 
 
		/// <summary> 
		/// Indicates the background color of the fill brush. 
		/// </summary> 
		[Category( "Appearance" )] 
		[Description( "The background color of the fill brush." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		public DgtColor FillBackgroundColor  
		{ 
			get 
			{ 
				return backColor; 
			} 
			set 
			{ 
				backColor = value; 
				UpdateFillStyle(); 
			} 
		} 
 
		/// <summary> 
		/// Indicates the brush style to use when filling the interior of the polygon.  
		/// </summary> 
		[Category( "Appearance" )] 
		[Description( "The fill pattern for the polygon. Note that hatch patterns are not displayed by the graphic editor." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( DgtBrushType.Solid )] 
		public DgtBrushType FillPattern 
		{ 
			get 
			{ 
				return fillPattern; 
			} 
			set 
			{ 
				fillPattern = value; 
				UpdateFillStyle(); 
			} 
		} 
		#endregion 
 
		#region "Region: Border Properties" 
		/// <summary> 
		/// Indicates whether a border line is drawn around the polygon.  
		/// </summary> 
		[Category( "Appearance" )] 
		[Description( "Whether a border line is drawn around the polygon." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( true )] 
		public bool DrawBorder 
		{ 
			get 
			{  
				// Border on or off is kept as the line color: transparent means no border, so a
				// border color that maps to Color.Transparent reads back as no border.
				return ( LineStyle.LineColor != Color.Transparent ); 
			} 
			set 
			{ 
				if ( value ) 
					LineStyle.LineColor = Dgt.GetColor( dgtLineColor, RallaVikModel ); 
				else 
					LineStyle.LineColor = Color.Transparent; 
			} 
		} 
 
		/// <summary> 
		/// Gets or sets the dynamic graphic color object that specifies the border line color. 
		/// </summary> 
		[Category( "Appearance" )] 
		[Description( "The line color of the rectangle border." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		public DgtColor BorderLineColor 
		{ 
			get 
			{ 
				return dgtLineColor; 
			} 
			set 
			{ 
				// While the border is hidden the line color stays transparent; the new color is
				// only stored and applied the next time DrawBorder is set to true.
				if (DrawBorder) 
					LineStyle.LineColor = Dgt.GetColor( value, RallaVikModel ); 
				 
				Dgt.Set( this, "BorderLineColor", ref dgtLineColor, value ); 
			} 
		} 
 
		/// <summary> 
		/// Gets or sets a value indicating the style of the border line  
		/// </summary> 
		[Category( "Appearance" )] 
		[Description( "The line type of the polygon's border." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( DgtLineType.Solid )] 
		public DgtLineType BorderLineType 
		{ 
			get 
			{ 
				// DgtLineType values are cast straight to and from DashStyle, so the two enums
				// must keep matching numeric values.
				return (DgtLineType)LineStyle.DashStyle; 
			} 
			set 
			{ 
				LineStyle.DashStyle = (DashStyle)value; 
			} 
		} 
 
		/// <summary> 
		/// Gets or sets the width of the border line in VDC Units.  
		/// </summary> 
		[Category( "Appearance" )] 
		[Description( "The width of the rectangle's border line in VDC Units." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( 0 )] 
		public int BorderLineWidth 
		{ 
			get 
			{ 
				return borderLineWidth; 
			} 
			set 
			{ 
				// The stored width is VDC units after Dgt.CheckSetVdcUnits; the diagram line width
				// is the pixel length of that value, so RallaVikModel must be set before this
				// setter runs.
				borderLineWidth = Dgt.CheckSetVdcUnits( borderLineWidth, value ); 
				LineStyle.LineWidth = RallaVikModel.GetPixelLength( borderLineWidth ); 
			} 
		} 
		#endregion 
 
		public override object Clone() 
		{ 
			return new DgtPolygon( this ); 
		} 
 
		protected override void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) 
		{ 
			base.GetObjectData( info, context ); 
			 
			info.AddValue( "label", label ); 
			info.AddValue( "id", id ); 
			info.AddValue( "shapeLayer", shapeLayer ); 
			info.AddValue( "writeLineBackground", writeLineBackground ); 
 
			info.AddValue( "dgtLineColor", dgtLineColor.Index ); 
			info.AddValue( "foreColor", foreColor.Index ); 
			info.AddValue( "backColor", backColor.Index ); 
			info.AddValue( "fillPattern", fillPattern.Index ); 
			info.AddValue( "borderLineWidth", borderLineWidth ); 
			 
			info.AddValue( "loadedVdcPoints", loadedVdcPoints ); 
		} 
 
		private void Initialize() 
		{ 
			// These setters write the diagram line and fill styles through RallaVikModel, which is
			// still null in a new object. How Dgt.GetColor and Dgt.SetFillStyle handle a null
			// model decides whether this works.
			DrawBorder        = true; 
			BorderLineColor   = DgtColor.Black; 
			FillPattern       = DgtBrushType.Solid; 
			FillForegroundColor = DgtColor.Gray; 
			FillBackgroundColor = DgtColor.Gray; 
			borderLineWidth   = 0; 
			// The pixel line width is set directly because BorderLineWidth's setter needs a model
			// to convert units.
			LineStyle.LineWidth = 0; 
			EditStyle.DefaultHandleEditMode = Syncfusion.Windows.Forms.Diagram.HandleEditMode.Vertex; 
		} 
		 
		public void UpdateDerivedGeometry() 
		{ 
		} 
 
		private void UpdateFillStyle() 
		{ 
			Dgt.SetFillStyle( this.FillStyle, RallaVikModel, FillPattern, foreColor, backColor ); 
		} 
 
		public void RaiseEvent( Syncfusion.Windows.Forms.Diagram.PropertyEventArgs e ) 
		{ 
			OnPropertyChanged( e ); 
		} 
 
		#region "IDgtObject implementation" 
		/// <summary> 
		/// Gets the dynamic graphic type name of the object.  
		/// </summary> 
		[Category( "Misc" )] 
		[Description( "The type of dynamic graphic object." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		public string DgtType  
		{ 
			get{ return DgtTypeName;} 
		} 
 
		/// <summary> 
		/// Specifies the label identifying an instance of a dynamic object in the graphic editor  
		/// or undefined if not specified.   
		/// </summary> 
		public string Label  
		{  
			get{ return label;} 
			set 
			{ 
				label = RallaVikModel.CheckLabel( label, value ); 
			} 
		} 
 
		/// <summary> 
		/// Gets or sets the identifier of the object instance, the EzEngVarId.  
		/// </summary> 
		public string ID  
		{  
			get{ return id;} 
			set 
			{  
				id = RallaVikModel.CheckID( id, value ); 
			} 
		} 
		 
		/// <summary> 
		/// Saves this object to the <see cref="DgtWriter"/> instance. 
		/// </summary> 
		public void Save( DgtWriter writer ) 
		{  
			writer.WriteHeader( this ); 
 
			PointF[] points = base.GetPoints(); 
			// A null result from GetPoints falls back to the cached graphics path, moved into
			// world coordinates. With neither available, Save throws.
			if( points == null ) 
				if( grfxPath != null ) 
				{ 
					// The Diagram DLL computes the points lazily 
					points = grfxPath.PathPoints; 
					base.WorldTransform.TransformPoints( points ); 
				} 
				else 
					throw new DgtException( "Polygon object has no points." ); 
 
			// Record layout: 9 header values, then an X,Y pair for each vertex. For example, 4
			// points give 9 + 8 = 17 integers.
			int [] intArray = new int[StartOfPointsIndex + points.Length * 2]; 
 
			intArray[ 0 ] = Convert.ToInt32( WriteLineBackground ); 
			intArray[ 1 ] = Convert.ToInt32( PerformFill ); 
			intArray[ 2 ] = (int)FillForegroundColor; 
			intArray[ 3 ] = (int)FillBackgroundColor; 
			intArray[ 4 ] = (int)FillPattern; 
			intArray[ 5 ] = Convert.ToInt32( DrawBorder ); 
			intArray[ 6 ] = (int)BorderLineColor; 
			intArray[ 7 ] = (int)BorderLineType; 
			intArray[ 8 ] = RallaVikModel.GetWriteAdjustedWidth( BorderLineWidth ); 
 
			for ( int i = 0; i < points.Length; i++ ) 
			{ 
				int index = 2 * i + StartOfPointsIndex; 
				// A vertex loaded from the file passes its original VDC value as a reference for
				// the conversion. Vertices added after loading, past the end of loadedVdcPoints,
				// use 0 instead.
				if ( loadedVdcPoints != null && i < loadedVdcPoints.Length ) 
				{ 
					int x = RallaVikModel.GetVdcX( points[ i ].X, loadedVdcPoints[ i ].X ); 
					int y = RallaVikModel.GetVdcY( points[ i ].Y, loadedVdcPoints[ i ].Y ); 
					intArray[ index ] = RallaVikModel.GetWriteAdjustedX( x ); 
					intArray[ index + 1 ] = RallaVikModel.GetWriteAdjustedY( y ); 
				} 
				else 
				{ 
					int x = RallaVikModel.GetVdcX( points[ i ].X, 0 ); 
					int y = RallaVikModel.GetVdcY( points[ i ].Y, 0 ); 
					intArray[ index ] = RallaVikModel.GetWriteAdjustedX( x ); 
					intArray[ index + 1 ] = RallaVikModel.GetWriteAdjustedY( y ); 
				} 
			} 
 
			writer.Write( intArray ); 
		} 
		 
		/// <summary> 
		/// Loads the <see cref="DgtReader"/> to initialize the object properties and associated graphic view instance. 
		/// </summary> 
		/// <param name="reader">A maintext reader.</param> 
		public void Load( DgtReader reader ) 
		{ 
			// This assumes at least 9 integers; a shorter record fails with an index error. An odd
			// count leaves a single trailing value that is dropped.
			int [] intArray = reader.ReadIntegers();  
 
			WriteLineBackground = Convert.ToBoolean( intArray[ 0 ] ); 
			PerformFill = Convert.ToBoolean( intArray[ 1 ] ); 
			FillForegroundColor = (DgtColor)intArray[ 2 ]; 
			FillBackgroundColor = (DgtColor)intArray[ 3 ]; 
			FillPattern = (DgtBrushType)intArray[ 4 ]; 
			DrawBorder = Convert.ToBoolean( intArray[ 5 ] ); 
			BorderLineColor = (DgtColor)intArray[ 6 ]; 
			BorderLineType = (DgtLineType)intArray[ 7 ]; 
			// The setters run in this order, so BorderLineColor sees the DrawBorder state read
			// just above it.
			BorderLineWidth = RallaVikModel.GetReadAdjustedWidth( intArray[ 8 ] ); 
			 
			// For example, 17 integers give (17 - 9) / 2 = 4 points.
			int numPoints = ( intArray.Length - StartOfPointsIndex ) / 2; 
			PointF[] polygonPoints = new PointF[ numPoints ]; 
			loadedVdcPoints =  new Point[ numPoints ]; 
 
			for( int i = 0; i < numPoints; i++ ) 
			{ 
				int index = i * 2 + StartOfPointsIndex; 
				loadedVdcPoints[ i ].X = RallaVikModel.GetReadAdjustedX( intArray[ index ] ); 
				loadedVdcPoints[ i ].Y = RallaVikModel.GetReadAdjustedY( intArray[ index + 1 ]); 
				polygonPoints[ i ].X = RallaVikModel.GetPixelX( loadedVdcPoints[ i ].X ); 
				polygonPoints[ i ].Y = RallaVikModel.GetPixelY( loadedVdcPoints[ i ].Y ); 
			} 
 
			// When there are more than three points and the last one repeats the one before it,
			// the duplicate is dropped before SetPoints. loadedVdcPoints keeps its full length, so
			// Save still lines up by index for the points that remain.
			if( numPoints > 3 && ( polygonPoints[ numPoints - 1 ].X == polygonPoints[ numPoints - 2 ].X) &&  
				( polygonPoints[ numPoints - 1 ].Y == polygonPoints[ numPoints - 2 ].Y)) 
			{ 
				PointF[] endSkippedPoints = new PointF[ numPoints - 1 ]; 
				Array.Copy( polygonPoints, 0, endSkippedPoints, 0, endSkippedPoints.Length ); 
				polygonPoints = endSkippedPoints; 
			} 
 
			SetPoints( polygonPoints ); 
		} 
		#endregion 
 
		#region IDgtStaticObject Members 
 
		/// <summary>
		/// Implemented explicitly so the interface property maps onto the diagram node's own
		/// Visible.
		/// </summary>
		bool IDgtStaticObject.Visible { 
			get { 
				return base.Visible; 
			} 
			set { 
				base.Visible = value; 
			} 
		} 
		 
		#endregion 
	} 
} 
