/*
 * Defines a dynamic group whose contents are placed along a straight line from (StartX, StartY) to
 * (EndX, EndY), with metascripts for the position value, its low and high scale, and the colour.
 * Coordinate setters pass the requested value through Dgt.CheckSetVdcUnits and then the base Set,
 * so a change event fires only when the checked value differs. Save writes a header, the four
 * coordinates, the four scripts and then the group. Load reads the coordinates, scripts and group
 * in that same order without reading a header itself, so the two must be kept in step. Copies come
 * from either the copy constructor or CloneDgtGroupPortion, which take different parts of the
 * source.
 */
using System;
using System.ComponentModel;
using Syncfusion.Windows.Forms.Diagram;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Drawing = System.Drawing;
using RallaVik.Graphics.Design;
using RallaVik.Script;
using System.Runtime.Serialization;

namespace RallaVik.Graphics
{
	[
	Serializable(),	
	DefaultProperty ("ValueScript")
	]
	public class DgtLinearMove : DgtGroup
	{
		public const string DgtTypeName = "LINEAR MOVE";

		private int endX;
		private int endY;
		private int startX;
		private int startY;
		/// <summary>
		/// The field initializers give the defaults that the DefaultValue attributes advertise; the
		/// string literals convert to Metascript implicitly.
		/// </summary>
		private Metascript colorScript = "RETURN Black;";
		private Metascript scaleHighScript = "RETURN 100;";
		private Metascript scaleLowScript = "RETURN 0;";
		private Metascript valueScript = "RETURN 0;";

		public DgtLinearMove()
		{						
		}

		/// <summary>
		/// base(linearMove) copies the Syncfusion group and the DgtGroup label and ID, then this
		/// class copies its own coordinates and scripts. The model reference is not copied on this
		/// path.
		/// </summary>
		public DgtLinearMove(DgtLinearMove linearMove) : base (linearMove)
		{	
			CopyDgtLinearMovePortion (linearMove);
		}

		/// <summary>
		/// Reads the keys GetObjectData writes; the scripts are stored as source text and assigned
		/// back from strings.
		/// </summary>
		protected DgtLinearMove(SerializationInfo info, StreamingContext context) : base (info, context)
		{
			startX = info.GetInt32 ("startX");
			startY = info.GetInt32 ("startY");
			endX = info.GetInt32 ("endX");
			endY = info.GetInt32 ("endY");
			valueScript = info.GetString ("valueScript");
			scaleHighScript = info.GetString ("scaleHighScript");
			scaleLowScript = info.GetString ("scaleLowScript");
			colorScript = info.GetString ("colorScript");
		}
		
		[RallaVik.Graphics.Design.DgtProperty()]
		public override string DgtType 
		{
			get {return DgtTypeName;}
		}

		/// <summary>
		/// Gets or sets the linear trajectory X axis start location.
		/// </summary>
		[
		Category ("Bounds"),
		Description("The X coordinate of the starting point of the linear trajectory in VDC units."),
		DgtProperty()
		]
		public int StartX
		{
			get {return startX;}
			// Dgt.CheckSetVdcUnits receives both the current and the requested value, and its
			// result is what Set stores; the other three coordinates follow the same path.
			set { Set ("StartX", ref startX, Dgt.CheckSetVdcUnits(startX, value)); }
		}

		/// <summary>
		/// Gets or sets the linear trajectory Y axis start location.
		/// </summary>
		[
		Category ("Bounds"),
		Description("The Y coordinate of the starting point of the linear trajectory in VDC units."),
		DgtProperty()
		]
		public int StartY
		{
			get {return startY;}
			set {Set ("StartY", ref startY, Dgt.CheckSetVdcUnits(startY, value));}
		}
		
		/// <summary>
		/// Gets or sets the linear trajectory X axis end location.
		/// </summary>
		[
		Category ("Bounds"),
		Description("The X coordinate of the end point of the linear trajectory in VDC units."),
		DgtProperty()
		]
		public int EndX
		{
			get {return endX;}	
			set {Set ("EndX", ref endX, Dgt.CheckSetVdcUnits(endX,value));}
		}

		/// <summary>
		/// Gets or sets the linear trajectory Y axis end location.
		/// </summary>
		[
		Category ("Bounds"),
		Description("The Y coordinate of the end point of the linear trajectory in VDC units."),
		DgtProperty()
		]
		public int EndY
		{
			get {return endY;}
			set {Set ("EndY", ref endY, Dgt.CheckSetVdcUnits(endY, value));}
		}

		/// <summary>
		/// Gets or sets the linear trajectory value script.
		/// </summary>
		[
		Description("A metascript that determines where on the linear trajectory the graphics will be displayed at. The return value is scaled between the scale low and high value to determine the location on the screen."),
		DefaultValue("RETURN 0;"),
		DgtProperty()
		]
		public Metascript ValueScript
		{
			get 
			{ 
				return valueScript; 
			}
			set 
			{
				// Set compares only SourceCode, so assigning a script with identical text keeps
				// the existing instance and raises no event.
				Set ("ValueScript", ref valueScript, value);
			}
		}

		/// <summary>
		/// Gets or sets the linear trajectory high scale script.
		/// </summary>
		[
		Description("A metascript that determines the value that is equivalent to the end point of the linear trajectory."),
		DefaultValue("RETURN 100;"),
		DgtProperty()
		]
		public Metascript ScaleHighScript
		{
			get {return scaleHighScript;}
			set {Set ("ScaleHighScript", ref scaleHighScript, value);}
		}

		/// <summary>
		/// Gets or sets the linear trajectory low scale script.
		/// </summary>
		[
		Description("A metascript that determines the value that is equivalent to the start point of the linear trajectory."),
		DefaultValue("RETURN 0;"),
		DgtProperty()
		]
		public Metascript ScaleLowScript
		{
			get {return scaleLowScript;}
			set {Set ("ScaleLowScript", ref scaleLowScript, value);}
		}
		
		[
		Description("A metascript that determines the color to display the graphics in."),
		DefaultValue("RETURN Black;"),
		DgtProperty()
		]
		public Metascript ColorScript
		{
			get 
			{ 
				return colorScript; 
			}
			set
			{
				Set ("ColorScript", ref colorScript, value);
			}
		}

		public override object Clone()
		{
			return new DgtLinearMove(this);
		}

		/// <summary>
		/// Builds a new instance with the default constructor, then copies the DgtGroup fields
		/// (model, label, ID) and this class's fields. Unlike Clone, nothing is taken from the
		/// source's Syncfusion group state.
		/// </summary>
		public override DgtGroup CloneDgtGroupPortion()
		{
			DgtLinearMove lm = new DgtLinearMove();
			lm.CopyDgtGroupPortion(this);
			lm.CopyDgtLinearMovePortion (this);
			return lm;
		}

		/// <summary>
		/// Scripts are copied by their SourceCode text rather than by assigning the source's
		/// Metascript fields.
		/// </summary>
		protected void CopyDgtLinearMovePortion (DgtLinearMove linearMove)
		{
			startX = linearMove.startX;
			startY = linearMove.startY;
			endX = linearMove.endX;
			endY = linearMove.endY;
			valueScript = linearMove.valueScript.SourceCode;
			scaleHighScript = linearMove.scaleHighScript.SourceCode;
			scaleLowScript = linearMove.scaleLowScript.SourceCode;
			colorScript = linearMove.colorScript.SourceCode;
		}

		/// <summary>
		/// The keys must match those read by the serialization constructor; scripts are saved as
		/// SourceCode strings.
		/// </summary>
		protected override void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue ("startX", startX);
			info.AddValue ("startY", startY);
			info.AddValue ("endX", endX);
			info.AddValue ("endY", endY);
			info.AddValue ("valueScript", valueScript.SourceCode);
			info.AddValue ("scaleHighScript", scaleHighScript.SourceCode);
			info.AddValue ("scaleLowScript", scaleLowScript.SourceCode);
			info.AddValue ("colorScript", colorScript.SourceCode);
		}

		public override void Save(DgtWriter writer) 
		{
			writer.WriteHeader(this);
			// The four coordinates go out in one call in start-then-end order; Load reads them
			// back as data[0] to data[3].
			writer.Write(StartX, StartY, EndX, EndY);
			writer.Write(ValueScript);
			writer.Write(ScaleHighScript);
			writer.Write(ScaleLowScript);
			writer.Write(ColorScript);
			// The group's own contents are written last, after every script.
			writer.WriteGroup(this);
		}

		public override void Load(DgtReader reader) 
		{
			// Expects exactly the four integers that Save writes first; the header Save writes is
			// not read here.
			int[] data = reader.ReadIntegers(4);

			// Assigning through the properties reruns CheckSetVdcUnits and raises change events
			// for values that differ.
			StartX = data[0];
			StartY = data[1];
			EndX = data[2];
			EndY = data[3];

			// Scripts are updated by setting SourceCode on the existing instances. This does not
			// go through Set, so these four lines raise no property-changed event through Set.
			ValueScript.SourceCode = reader.ReadString();
			ScaleHighScript.SourceCode = reader.ReadString();
			ScaleLowScript.SourceCode = reader.ReadString();
			ColorScript.SourceCode = reader.ReadString();
			reader.ReadGroup(this);
		}
	}
}
