using System; 
using System.ComponentModel; 

namespace RallaVik.Graphics 
{ 
	/// <summary> 
	/// Represents a RallaVik <b>DISPLAY AREA</b> object. 
	/// </summary> 
	/// <remarks> 
	/// <p>This object extends the <see cref="DgtDisplayAreaBase"/> class: it shows another
	/// metafile inside its area.</p> 
	/// <p>When saved with EZEng commands, it has the type name <b>DISPLAY AREA</b>.</p> 
	/// </remarks> 
	[Serializable] 
	[DefaultProperty( "MetafileName" )] 
	[TypeConverter(typeof(RallaVik.Graphics.Design.DgtTypeConverter))] 
	public class DgtDisplayArea : DgtDisplayAreaBase 
	{ 
		public const string DgtTypeName = "DISPLAY AREA"; 

		private string metafileName = string.Empty; 

		/// <summary> 
		/// Creates a new instance of the DgtDisplayArea class. 
		/// </summary> 
		public DgtDisplayArea() 
		{ 
		} 

		/// <summary> 
		/// Creates a new instance of the DgtDisplayArea class with the specified rectangle. 
		/// </summary> 
		public DgtDisplayArea( System.Drawing.PointF[] points ) : base( points ) 
		{ 
		} 

		/// <summary> 
		/// Allows a display area object to clone itself. 
		/// </summary> 
		public DgtDisplayArea( DgtDisplayArea obj ) : base( obj ) 
		{ 
			metafileName = obj.metafileName; 
		} 

		/// <summary> 
		/// This constructor takes serialized data to create a new instance of this class. 
		/// </summary> 
		protected DgtDisplayArea( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) : base( info, context ) 
		{ 
			metafileName = info.GetString( "metafileName" ); 
		} 

		#region "IDgtObject implementation" 

		/// <summary> 
		/// Specifies the metafile shown in the display area.  
		/// </summary> 
		[Category( "Data" )] 
		[Description( "The name of the metafile shown in the display area." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( "" )] 
		public string MetafileName  
		{ 
			get 
			{ 
				if ( RallaVik.Common.StringTool.IsDefined( metafileName ) ) 
					return metafileName; 
				else 
					return "unspecified"; 
			} 
			set 
			{ 
				SetString( "MetafileName", ref metafileName, value );  
			} 
		} 

		#endregion 

		protected override string DrawingLabel  
		{ 
			get 
			{ 
				return "Display Area: " + metafileName;  
			} 
		} 

		#region "Overridden DgtDisplayAreaBase Members" 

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
			// The 8 display-area values, then the metafile name; Load reads them in that order.
			Write( writer ); 
			writer.Write( MetafileName ); 
		} 

		/// <summary> 
		/// Loads the object properties from the <see cref="DgtReader"/> instance. 
		/// </summary> 
		public override void Load( DgtReader reader ) 
		{ 
			int[] values = reader.ReadIntegers( DisplayAreaIntegerHeaderSize ); 
			Load( values ); 
			MetafileName = reader.ReadString(); 
		} 

		/// <summary> 
		/// Makes a copy of this instance of the display area object. 
		/// </summary> 
		public override object Clone()  
		{ 
			return new DgtDisplayArea( this ); 
		} 

		protected override void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) 
		{ 
			base.GetObjectData( info, context ); 
			info.AddValue( "metafileName", metafileName ); 
		} 

		#endregion 
	} 
} 
