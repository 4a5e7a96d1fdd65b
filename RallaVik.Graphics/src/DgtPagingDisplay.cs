using System; 
using System.ComponentModel; 
 
namespace RallaVik.Graphics 
{ 
	/// <summary> 
	/// Represents a RallaVik <b>PAGING DISPLAY</b> object. 
	/// </summary> 
	/// <remarks> 
	/// <p>This object extends the <see cref="DgtDisplayAreaBase"/> class.</p> 
	/// <p>When saved with EZEng commands, it has the type name <b>PAGING DISPLAY</b>.</p> 
	/// </remarks> 
	[Serializable] 
	[DefaultProperty( "NewPageScript" )] 
	[TypeConverter(typeof(RallaVik.Graphics.Design.DgtTypeConverter))] 
	public class DgtPagingDisplay : DgtDisplayAreaBase 
	{ 
		public const string DgtTypeName = "PAGING DISPLAY"; 
 
		/// <summary>
		/// Unlike the other strings, which start empty, the two variable names start with non-empty
		/// names.
		/// </summary>
		private string currentPageVariable = "currentPage"; 
		private string  displayDirectory = string.Empty; 
		private string metafileField = string.Empty; 
		private RallaVik.Script.Metascript newPageScript = (RallaVik.Script.Metascript)"RETURN;"; 
		private string pageCountVariable = "pageCount"; 
		private string pagingEntity = string.Empty; 
 
		/// <summary> 
		/// Creates a new instance of the DgtPagingDisplay class. 
		/// </summary> 
		public DgtPagingDisplay() 
		{ 
		} 
 
		/// <summary> 
		/// Creates a new instance of the DgtPagingDisplay class with the specified rectangle. 
		/// </summary> 
		public DgtPagingDisplay( System.Drawing.PointF[] points ) : base( points ) 
		{ 
		} 
 
		/// <summary> 
		/// Allows a paging display object to clone itself. 
		/// </summary> 
		public DgtPagingDisplay( DgtPagingDisplay obj ) : base( obj ) 
		{ 
			pagingEntity         = obj.pagingEntity; 
			metafileField        = obj.metafileField; 
			displayDirectory     = obj.displayDirectory; 
			currentPageVariable  = obj.currentPageVariable; 
			pageCountVariable    = obj.pageCountVariable;  
			// A new Metascript is built from the source text, so the clone and the original never
			// share one script object.
			newPageScript        = (RallaVik.Script.Metascript)obj.newPageScript.SourceCode; 
		} 
 
		/// <summary> 
		/// This constructor takes serialized data to create a new instance of this class. 
		/// </summary> 
		/// <param name="info">A SerializationInfo that contains the serialized data.</param> 
		/// <param name="context">A StreamingContext that indicates from where was the serialization performed.</param> 
		protected DgtPagingDisplay( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) : base( info, context ) 
		{ 
			pagingEntity        = info.GetString( "pagingEntity" ); 
			metafileField       = info.GetString( "metafileField" ); 
			displayDirectory    = info.GetString( "displayDirectory" ); 
			currentPageVariable = info.GetString( "currentPageVariable" ); 
			pageCountVariable   = info.GetString( "pageCountVariable" ); 
			newPageScript       = (RallaVik.Script.Metascript)info.GetString( "newPageScript" ); 
 
		} 
		 
		#region "IDgtObject implementation" 
 
		/// <summary> 
		/// Specifies the name of the database entity which define the graphic pages.  
		/// </summary> 
		[Category( "Data" )] 
		[Description( "The name of the database entity which define the graphic pages." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( "" )] 
		public string PagingEntity  
		{ 
			get 
			{ 
				// Any getter here returns a placeholder when the field is undefined, and Save
				// writes through the getters. An undefined value is therefore saved as that
				// placeholder and read back later as a defined string.
				if ( RallaVik.Common.StringTool.IsDefined( pagingEntity ) ) 
					return pagingEntity; 
				else 
					return "UNSPECIFIED"; 
			} 
			set 
			{ 
				SetString( "PagingEntity", ref pagingEntity, value );  
			} 
		} 
 
		/// <summary> 
		/// Specifies the name of the database field where the metafile is stored.  
		/// </summary> 
		[Category( "Data" )] 
		[Description( "The name of the database field that defines the name of the metafile associated with a graphic page." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( "" )] 
		public string MetaFileField  
		{ 
			get 
			{ 
				if ( RallaVik.Common.StringTool.IsDefined( metafileField ) ) 
					return metafileField; 
				else 
					return "unspecified"; 
			} 
			set 
			{ 
				SetString( "MetaFileField", ref metafileField, value );  
			} 
		} 
 
		/// <summary> 
		/// The directory where the graphic page files are loaded from.  
		/// </summary> 
		[Category( "Data" )] 
		[Description( "The directory where the graphic page files are loaded from." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( "" )] 
		public string DisplayDirectory 
		{ 
			get 
			{ 
				if ( RallaVik.Common.StringTool.IsDefined( displayDirectory ) ) 
					return displayDirectory; 
				else 
					return "unspecified"; 
			} 
			set 
			{ 
				SetString( "DisplayDirectory", ref displayDirectory, value );  
			} 
		} 
 
		/// <summary> 
		/// Specifies the variable that is updated with the current page number.  
		/// </summary> 
		[Category( "Data" )] 
		[Description( "The variable that is updated with the current page number." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( "" )] 
		public string CurrentPageVariable 
		{ 
			get 
			{ 
				if ( RallaVik.Common.StringTool.IsDefined( currentPageVariable ) ) 
					return currentPageVariable; 
				else 
					return "unspecified"; 
			} 
			set 
			{ 
				SetString( "CurrentPageVariable", ref currentPageVariable, value );  
			} 
		} 
 
		/// <summary> 
		/// Specifies the variable that is updated with the total page count.  
		/// </summary> 
		[Category( "Data" )] 
		[Description( "The variable that is updated with the total page count." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( "" )] 
		public string PageCountVariable  
		{ 
			get 
			{ 
				if ( RallaVik.Common.StringTool.IsDefined( pageCountVariable ) ) 
					return pageCountVariable; 
				else 
					return "unspecified"; 
			} 
			set 
			{ 
				SetString( "PageCountVariable", ref pageCountVariable, value );  
			} 
		} 
 
		/// <summary> 
		/// Indicates the script that is executed when a new page is displayed. 
		/// </summary> 
		[Description( "A metascript that is executed when a new page is displayed." )] 
		[RallaVik.Graphics.Design.DgtProperty()] 
		[DefaultValue( "RETURN;" )] 
		public RallaVik.Script.Metascript NewPageScript  
		{ 
			get{ return newPageScript;} 
			set{ SetScript( "NewPageScript", ref newPageScript, value );} 
		} 
 
		#endregion 
 
		protected override string DrawingLabel  
		{ 
			get 
			{ 
				// The label uses the field itself, not the property, so an unset entity shows
				// blank rather than "UNSPECIFIED".
				return "Paging Display: " + pagingEntity;  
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
			// No extra integers are passed, so only the 8 display-area values are written. Load
			// reads exactly that many, then the six strings in the same order.
			Write( writer ); 
			writer.Write( PagingEntity ); 
			writer.Write( MetaFileField ); 
			writer.Write( DisplayDirectory ); 
			writer.Write( CurrentPageVariable ); 
			writer.Write( PageCountVariable ); 
			writer.Write( (string)NewPageScript ); 
		} 
 
		/// <summary> 
		/// Loads the <see cref="DgtReader"/> to initialize the object properties and associated graphic view instance. 
		/// </summary> 
		public override void Load( DgtReader reader ) 
		{ 
			int[] values = reader.ReadIntegers( DisplayAreaIntegerHeaderSize ); 
			Load( values ); 
			PagingEntity = reader.ReadString(); 
			MetaFileField = reader.ReadString(); 
			DisplayDirectory = reader.ReadString(); 
			CurrentPageVariable = reader.ReadString(); 
			PageCountVariable = reader.ReadString(); 
			// Only the source text is replaced; the existing script object is kept.
			NewPageScript.SourceCode = reader.ReadString(); 
		} 
 
		/// <summary> 
		/// Makes a copy of this instance of the paging display object. 
		/// </summary> 
		public override object Clone()  
		{ 
			return new DgtPagingDisplay( this ); 
		} 
 
		protected override void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context ) 
		{ 
			base.GetObjectData( info, context ); 
			 
			info.AddValue( "pagingEntity", pagingEntity ); 
			info.AddValue( "metafileField", metafileField ); 
			info.AddValue( "displayDirectory", displayDirectory ); 
			info.AddValue( "currentPageVariable", currentPageVariable ); 
			info.AddValue( "pageCountVariable", pageCountVariable ); 
			// The script is serialized as its source text and rebuilt by casting that text on
			// deserialization.
			info.AddValue( "newPageScript", newPageScript.SourceCode ); 
		} 
		#endregion 
	} 
} 
