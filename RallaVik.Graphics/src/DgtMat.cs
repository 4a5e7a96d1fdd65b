using System; 
using System.Drawing; 
using System.Drawing.Drawing2D; 
using System.ComponentModel; 
 
namespace RallaVik.Graphics 
{ 
	/// <summary> 
	/// Represents a RallaVik <b>MAT</b> object. 
	/// </summary> 
	/// <remarks> 
	/// <p>This object extends the DgtRectangleBase class.</p> 
	/// <p>When saved with EZEng commands, it has the type name <b>MAT</b>.</p> 
	/// </remarks> 
	[Serializable] 
	[TypeConverter(typeof(RallaVik.Graphics.Design.DgtTypeConverter))] 
	public class DgtMat : DgtRectangleBase, IDgtObject 
	{ 
		public const string DgtTypeName = "MAT"; 
 
		private DgtColor inherentColor; 
 
		/// <summary> 
		/// Creates a new instance of the DgtMat class. 
		/// </summary> 
		public DgtMat() 
		{ 
		} 
 
		/// <summary> 
		/// Creates a new instance of the DgtMat class with the specified points. 
		/// </summary> 
		public DgtMat( PointF[] points ) : base( points ) 
		{ 
		} 
 
		/// <summary> 
		/// Allows an object to clone itself. 
		/// </summary> 
		public DgtMat( DgtMat obj ) : base( obj ) 
		{ 
			inherentColor = obj.inherentColor; 
		} 
 
		/// <summary> 
		/// This constructor takes serialized data to create a new instance of the object. 
		/// </summary> 
		/// <param name="info">A SerializationInfo that contains the serialized data.</param> 
		/// <param name="context">A StreamingContext that indicates from where was the serialization performed.</param> 
		protected DgtMat( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) : base( info, context ) 
		{ 
			inherentColor = (DgtColor)info.GetInt32( "inherentColor" ); 
		} 
 
		/// <summary>
		/// Mats report true here, unlike the base default this overrides.
		/// </summary>
		protected override bool DefaultEzEngable  
		{ 
			get 
			{ 
				return true;  
			} 
		} 
 
		#region "IDgtObject implementation" 
 
		public override DgtCategory Category  
		{  
			get{ return DgtCategory.Widget;}  
		}  
 
		/// <summary> 
		/// Indicates the inherent color of the mat. 
		/// </summary> 
		[Category( "Appearance" )] 
		[DefaultValue( DgtColor.Lightgreen )] 
		[Description( "The inherent color of the mat." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		public DgtColor InherentColor  
		{ 
			get{ return inherentColor;} 
			set 
			{ 
				// The change event fires on every set, even when the value has not changed.
				object oldValue = inherentColor; 
				inherentColor = value; 
				OnPropertyChanged( new Syncfusion.Windows.Forms.Diagram.PropertyEventArgs( this, "InherentColor", oldValue, inherentColor ) );  
			} 
		} 
 
		/// <summary> 
		/// Gets the dynamic graphic type name of the object.  
		/// </summary> 
		[Category( "Misc" )] 
		[Description( "The type of dynamic graphic object." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		public override string DgtType  
		{ 
			get{ return DgtTypeName;} 
		} 
 
		/// <summary> 
		/// Saves this object to the <see cref="DgtWriter"/> instance. 
		/// </summary> 
		public override void Save( DgtWriter writer ) 
		{  
			writer.WriteHeader( this ); 
			// One extra integer is written after the 8 display values. Load, though, reads 5
			// integers and takes the color from index 4, so this pairing relies on
			// DgtRectangleBase.Write and Load using a different layout from the display-area
			// override.
			Write( writer, (int)InherentColor ); 
		} 
		/// <summary> 
		/// Loads the <see cref="DgtReader"/> to initialize the object properties and associated graphic view instance. 
		/// </summary> 
		/// <param name="reader">A compiled text reader.</param> 
		public override void Load( DgtReader reader ) 
		{ 
			int[] values = reader.ReadIntegers( 5 ); 
			Load( values ); 
			InherentColor = (DgtColor)values[ 4 ]; 
		} 
 
		/// <summary> 
		/// Allows an object to clone itself. 
		/// </summary> 
		public override object Clone() 
		{ 
			return new DgtMat( this ); 
		} 
 
		protected override void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) 
		{ 
			base.GetObjectData (info, context); 
			 
			info.AddValue( "inherentColor", (int)inherentColor ); 
		} 
		#endregion 
 
		public override void Draw( System.Drawing.Graphics graphics ) 
		{ 
			if ( Visible )  
			{ 
				graphics.Transform = Syncfusion.Windows.Forms.Diagram.Global.ViewMatrix; 
				Matrix deviceMatrix = Syncfusion.Windows.Forms.Diagram.Global.MatrixStack.Push( matrix, MatrixOrder.Prepend ); 
 
				using( GraphicsPath fillGrfxPath = (GraphicsPath)grfxPath.Clone() ) 
				{ 
					HatchBrush brushHatchBrush; 
					Color backgroundColor; 
				 
					fillGrfxPath.Transform( deviceMatrix ); 
					backgroundColor = Dgt.GetColor( RallaVikModel.BackgroundColor, RallaVikModel ); 
					 
					// On a light green model background the hatch is black on white. Otherwise it
					// is white lines over the background color, so the mat stays visible against
					// any backdrop.
					if ( RallaVikModel.BackgroundColor == DgtColor.Lightgreen )  
						brushHatchBrush = new HatchBrush( HatchStyle.BackwardDiagonal, Color.Black, Color.White ); 
					else  
						brushHatchBrush = new HatchBrush( HatchStyle.BackwardDiagonal, Color.White, backgroundColor ); 
 
					using( brushHatchBrush ) 
						graphics.FillPath( brushHatchBrush, fillGrfxPath ); 
				} 
			 
				// This pops the matrix pushed above. An exception thrown while filling would skip
				// it.
				Syncfusion.Windows.Forms.Diagram.Global.MatrixStack.Pop(); 
			} 
		} 
	} 
} 
