using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;

using RallaVik.Script;

using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
  /// <summary>
  /// This is a graphics object with attribute values that can be changed dynamically at run-time.
  /// </summary>
  [Serializable]
  [DefaultProperty ("ColorScript")]
  public class DgtShapeChange : DgtGroup
  {
    public const string DgtTypeName = "SHAPE CHANGE";
   
    /// <summary>
    /// Field defaults have to parse as scripts, since the serialization constructor and Load
    /// overwrite them.
    /// </summary>
    Metascript shapeScript = "RETURN 1;";
    Metascript colorScript = "RETURN Black;";

    //---------------------------------------------------------------------
    // Constructors
    //---------------------------------------------------------------------

    public DgtShapeChange ()
    {
    }

    public DgtShapeChange (DgtShapeChange shapeChange) : base (shapeChange)
    {
      CopyDgtShapeChangePortion (shapeChange);
    }

    /// <summary>
    /// Reads the two script sources back from strings, matching the keys written in GetObjectData.
    /// </summary>
    protected DgtShapeChange (SerializationInfo info, StreamingContext context) : base (info, context)
    {
      shapeScript = info.GetString ("shapeScript");
      colorScript = info.GetString ("colorScript");
    }

    //---------------------------------------------------------------------
    // Public
    //---------------------------------------------------------------------

		#region DgtType
		/// <summary>
		/// The type of dynamic graphic object.
		/// </summary>
[RallaVik.Graphics.Design.DgtProperty]
		public override string DgtType
		{
			get {return DgtTypeName;}
		}
		#endregion

		#region ColorScript
		/// <summary>
		/// A metascript that determines the color to display a group of <see cref="RallaVik.Graphics.DgtStatic">
		/// static graphics</see> in.
		/// </summary>
		/// <remarks>
		/// The metascript must return a <see cref="RallaVik.Graphics.DgtColor"/> value.
		/// </remarks>
		[Description ("A metascript that determines the color to display a group of static graphics in.")]
[RallaVik.Graphics.Design.DgtProperty]
		[DefaultValue ("RETURN Black;")]
		public Metascript ColorScript
		{
			get {return colorScript;}
			set {Set ("ColorScript", ref colorScript, value);}
		}
		#endregion

		#region ShapeScript
		/// <summary>
		/// A metascript that determines which graphics shape to display.
		/// </summary>
		/// <remarks>
		/// The metascript must return an integer value representing the shape number to display.  If the number
		/// is outside the bounds of the available shapes, the first shape is used, numbered 0.
		/// </remarks>
		[DefaultValue ("RETURN 0;")]
		[Description ("A metascript that determines which graphics shape to display.")]
[RallaVik.Graphics.Design.DgtProperty]
		public Metascript ShapeScript
		{
			get {return shapeScript;}
			set {Set ("ShapeScript", ref shapeScript, value);}
		}
		#endregion

    //---------------------------------------------------------------------
    // Protected
    //---------------------------------------------------------------------

    protected void CopyDgtShapeChangePortion (DgtShapeChange shapeChange)
    {
      shapeScript = shapeChange.shapeScript.SourceCode;
      colorScript = shapeChange.colorScript.SourceCode;
    }

    protected override void GetObjectData (SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData (info, context);
      // Only the source code is stored; the Metascript is rebuilt from it on deserialization.
      info.AddValue ("shapeScript", shapeScript.SourceCode);
      info.AddValue ("colorScript", colorScript.SourceCode);
    }

    /// <summary>
    /// File order is header, shape script, color script, then the group; Load reads in the same
    /// order.
    /// </summary>
    public override void Save (DgtWriter writer)
    {
      writer.WriteHeader (this);
      writer.Write (ShapeScript);
      writer.Write (ColorScript);
      writer.WriteGroup (this);
    }

    public override void Load (DgtReader reader)
    {
      // Load sets SourceCode on the existing script objects instead of assigning new ones, so the
      // property setters do not run while reading.
      ShapeScript.SourceCode = reader.ReadString ();
      ColorScript.SourceCode = reader.ReadString ();
      reader.ReadGroup (this);
    }

    //---------------------------------------------------------------------
    // Overrides
    //---------------------------------------------------------------------

    public override object Clone ()
    {
      return new DgtShapeChange (this);
    }

    /// <summary>
    /// Builds a new object and copies only the group part and the script part, without going
    /// through the copy constructor.
    /// </summary>
    public override DgtGroup CloneDgtGroupPortion ()
    {
      DgtShapeChange shapeChange = new DgtShapeChange ();
      shapeChange.CopyDgtGroupPortion (this);
      shapeChange.CopyDgtShapeChangePortion (this);
      return shapeChange;
    }
  }
}
