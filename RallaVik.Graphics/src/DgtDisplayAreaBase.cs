using System; 
using System.ComponentModel; 
using System.Drawing; 
using System.Drawing.Drawing2D; 
using System.Windows.Forms; 
 
namespace RallaVik.Graphics 
{ 
	/// <summary> 
	/// Abstract base class for all display area objects. 
	/// </summary> 
	/// <remarks> 
	/// <p>This object extends the DgtRectangleBase class.</p> 
	/// </remarks> 
	[TypeConverter(typeof(RallaVik.Graphics.Design.DgtTypeConverter))] 
	public abstract class DgtDisplayAreaBase : DgtRectangleBase 
	{ 
		/// <summary>
		/// Number of leading integers that all display areas write: the four corners of the area,
		/// then the four corners of the embedded view.
		/// </summary>
		protected const int DisplayAreaIntegerHeaderSize = 8; 
 
		private int topLeftViewX; 
		private int topLeftViewY; 
		/// <summary>
		/// By default the view covers 0 to 32767 on both axes, the whole embedded drawing.
		/// </summary>
		private int bottomRightViewX  = Dgt.MaxVdcValue; 
		private int bottomRightViewY  = Dgt.MaxVdcValue; 
 
		/// <summary> 
		/// Creates a new instance of a display area object. 
		/// </summary> 
		public DgtDisplayAreaBase() 
		{ 
		} 
 
		/// <summary> 
		/// Creates a new instance of a display area object with the specified rectangle. 
		/// </summary> 
		public DgtDisplayAreaBase( PointF[] points ) : base( points ) 
		{ 
		} 
 
		/// <summary> 
		/// Allows a display area object to clone itself. 
		/// </summary> 
		public DgtDisplayAreaBase( DgtDisplayAreaBase obj ) : base( obj ) 
		{ 
			topLeftViewX     = obj.topLeftViewX; 
			topLeftViewY     = obj.topLeftViewY; 
			bottomRightViewX = obj.bottomRightViewX; 
			bottomRightViewY = obj.bottomRightViewY; 
		} 
 
		/// <summary> 
		/// This constructor takes serialized data to create a new instance of the display area object. 
		/// </summary> 
		/// <param name="info">A SerializationInfo that contains the serialized data.</param> 
		/// <param name="context">A StreamingContext that indicates from where was the serialization performed.</param> 
		protected DgtDisplayAreaBase( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) : base( info, context ) 
		{ 
			topLeftViewX        = info.GetInt32( "topLeftViewX" ); 
			topLeftViewY        = info.GetInt32( "topLeftViewY" ); 
			bottomRightViewX    = info.GetInt32( "bottomRightViewX" ); 
			bottomRightViewY    = info.GetInt32( "bottomRightViewY" ); 
		} 
		 
		#region "IDgtObject implementation" 
 
		public override DgtCategory Category  
		{  
			get{ return DgtCategory.Widget;}  
		}  
 
		/// <summary> 
		/// Gets or sets the X coordinate of the top left corner of the displayed metafile view. 
		/// </summary> 
		[Category( "Behavior" )] 
		[Description( "The X coordinate of the top left of the displayed metafile view in VDC units. The metafile view coordinates define which portion of an embedded metafile window is shown within the display area." )] 
		[RallaVik.Graphics.Design.DgtProperty] 
		public int TopLeftViewX 
		{ 
			get{ return topLeftViewX;} 
			set 
			{  
				// The value is checked by Dgt.CheckSetVdcUnits before SetInt stores it. The check
				// receives the current value, presumably to fall back on when the new one is
				// rejected.
				SetInt( "TopLeftViewX", ref topLeftViewX, Dgt.CheckSetVdcUnits( topLeftViewX, value ) ); 
			} 
		} 
 
		/// <summary> 
		/// Gets or sets the Y coordinate of the top left corner of the displayed metafile view. 
		/// </summary> 
		[Category( "Behavior" )] 
		[Description( "The Y coordinate of the top left of the displayed metafile view in VDC units." + 
			"The metafile view coordinates define which portion of an embedded metafile window is shown within the display area." )] 
		[RallaVik.Graphics.Design.DgtProperty] 
		public int TopLeftViewY 
		{ 
			get{ return topLeftViewY;} 
			set 
			{  
				SetInt( "TopLeftViewY", ref topLeftViewY, Dgt.CheckSetVdcUnits( topLeftViewY, value ) ); 
			} 
		} 
 
		/// <summary> 
		/// Gets or sets the X coordinate of the bottom right corner of the displayed metafile view. 
		/// </summary> 
		[Category( "Behavior" )] 
		[Description( "The X coordinate of the bottom right of the displayed metafile view in VDC units." + 
			"The metafile view coordinates define which portion of an embedded metafile window is shown within the display area." )] 
		[RallaVik.Graphics.Design.DgtProperty] 
		public int BottomRightViewX 
		{ 
			get{ return bottomRightViewX;} 
			set 
			{ 
				SetInt( "BottomRightViewX", ref bottomRightViewX, Dgt.CheckSetVdcUnits( bottomRightViewX, value ) ); 
			} 
		} 
 
		/// <summary> 
		/// Gets or sets the Y coordinate of the bottom right corner of the displayed metafile view. 
		/// </summary> 
		[Category( "Behavior" )] 
		[Description( "The Y coordinate of the bottom right of the displayed metafile view in VDC units." + 
			"The metafile view coordinates define which portion of an embedded metafile window is shown within the display area." )] 
		[RallaVik.Graphics.Design.DgtProperty] 
		public int BottomRightViewY 
		{ 
			get{ return bottomRightViewY;} 
			set 
			{ 
				SetInt( "BottomRightViewY", ref bottomRightViewY, Dgt.CheckSetVdcUnits( bottomRightViewY, value ) ); 
			} 
		} 
		#endregion 
 
		protected override void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) 
		{ 
			base.GetObjectData( info, context ); 
 
			info.AddValue( "topLeftViewX", topLeftViewX ); 
			info.AddValue( "topLeftViewY", topLeftViewY ); 
			info.AddValue( "bottomRightViewX", bottomRightViewX ); 
			info.AddValue( "bottomRightViewY", bottomRightViewY ); 
		} 
 
		protected override void Write( DgtWriter writer, params int[] header )  
		{ 
			// Subclass values follow the 8 common ones. For example, a single header value gives 9
			// integers, with that value at index 8.
			int[] values = new int[ header.Length + DisplayAreaIntegerHeaderSize]; 
			 
			values[ 0 ] = TopLeftX; 
			values[ 1 ] = TopLeftY; 
			values[ 2 ] = BottomRightX; 
			values[ 3 ] = BottomRightY; 
			values[ 4 ] = TopLeftViewX; 
			values[ 5 ] = TopLeftViewY; 
			values[ 6 ] = BottomRightViewX; 
			values[ 7 ] = BottomRightViewY; 
 
			Array.Copy( header, 0, values, DisplayAreaIntegerHeaderSize, header.Length ); 
			 
			writer.Write( values ); 
		} 
 
		protected override void Load( int[] values ) 
		{ 
			// The base class reads the area corners from indexes 0 to 3. Indexes 4 to 7 hold the
			// view corners.
			base.Load( values ); 
			TopLeftViewX = values[ 4 ]; 
			TopLeftViewY = values[ 5 ]; 
			BottomRightViewX = values[ 6 ]; 
			BottomRightViewY = values[ 7 ]; 
		} 
 
		/// <summary> 
		/// Draws the object on the specified graphics object. 
		/// </summary> 
		/// <param name="graphics">The graphics object to use for each style in this object.</param> 
		public override void Draw( System.Drawing.Graphics graphics ) 
		{ 
			if ( Visible ) 
			{ 
				// The matrix pushed here must be popped on every path. An exception thrown inside
				// the using block would skip the Pop below.
				graphics.Transform = Syncfusion.Windows.Forms.Diagram.Global.ViewMatrix; 
				Matrix deviceMatrix = Syncfusion.Windows.Forms.Diagram.Global.MatrixStack.Push( matrix, MatrixOrder.Prepend ); 
 
				using ( GraphicsPath drawGrfxPath = (GraphicsPath)grfxPath.Clone() ) 
				{ 
					drawGrfxPath.Transform( deviceMatrix ); 
					RectangleF rect = drawGrfxPath.GetBounds(); 
 
					SolidBrush highlightBrush; 
 
					// The outline and label use white on a black model background and black
					// otherwise, so they always contrast with it.
					if ( RallaVikModel.BackgroundColor == DgtColor.Black ) 
						highlightBrush = new SolidBrush( Color.White ); 
					else 
						highlightBrush = new SolidBrush( Color.Black ); 
 
					// Width 0 draws a one-pixel line whatever the zoom.
					Pen displayAreaPen = new Pen( highlightBrush, 0 ); 
						 
					displayAreaPen.DashStyle = DashStyle.Dash; 
 
					graphics.DrawPath( displayAreaPen, drawGrfxPath ); 
 
					// The label is centered on the outline's device-space bounds, using the menu
					// font.
					Font drawFont = SystemInformation.MenuFont; 
					StringFormat stringFormat = new StringFormat( StringFormat.GenericDefault ); 
						 
					stringFormat.Alignment = StringAlignment.Center;  
					stringFormat.LineAlignment = StringAlignment.Center; 
 
					graphics.DrawString( DrawingLabel, drawFont, highlightBrush, rect, stringFormat ); 
 
					displayAreaPen.Dispose(); 
					highlightBrush.Dispose(); 
				} 
				 
				Syncfusion.Windows.Forms.Diagram.Global.MatrixStack.Pop(); 
			} 
		} 
	} 
} 
