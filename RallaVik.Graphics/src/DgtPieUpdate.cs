 
namespace RallaVik.Graphics 
{ 
	/// <summary> 
	///  Represents a RallaVik <b>PIE UPDATE</b> object. 
	/// </summary> 
	/// <remarks> 
	/// <p>This object extends the <see cref="DgtRawText"/> class.</p> 
	/// <p>When saved with EZEng commands, it has the type name <b>PIE UPDATE</b>.</p> 
	/// </remarks> 
	public class DgtPieUpdate : DgtRawText 
	{ 
		/// <summary>
		/// Only the type name differs from DgtRawText, so this object is saved and loaded exactly
		/// as raw text.
		/// </summary>
		public const string DgtTypeName = "PIE UPDATE"; 
 
		#region "Overridden DgtRawText Interface" 
 
		/// <summary> 
		/// Gets the dynamic graphic type name of the object.  
		/// </summary> 
		public override string DgtType  
		{ 
			get{ return DgtTypeName;} 
		} 
		#endregion 
 
		/// <summary> 
		/// Creates a new instance of the DgtPieUpdate class. 
		/// </summary> 
		public DgtPieUpdate() 
		{ 
		} 
	} 
} 
