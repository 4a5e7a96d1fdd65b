/*
 * Defines a group graphic that rotates its contents around a reference point, using scripts for
 * the value, the low and high scale values and the color, plus a low and high angle kept in tenths
 * of a degree. The copy constructor and CloneDgtGroupPortion both fill the rotation settings
 * through CopyDgtRotatePortion. GetObjectData and the protected constructor use the same key
 * names, so the two must change together. Save and Load use a fixed order: four integers, then
 * four strings, then the group, and each side must keep that order for files to read back
 * correctly.
 */
using System;

using System.ComponentModel;

using System.Drawing;

using System.Drawing.Design;


using System.Runtime.Serialization;

using System.Text;

using RallaVik.Graphics.Design;

using RallaVik.Script;



using Syncfusion.Windows.Forms.Diagram;



namespace RallaVik.Graphics

{
	/// <summary>

	/// rotate object

	/// 

	/// Like steppedcolor this is not hit testable.

	/// </summary>

	[Serializable()]

	[DefaultProperty("ValueScript ")]

	public class DgtRotate : DgtGroup

	{

		public const string DgtTypeName = "ROTATE";





		/// <summary>
		/// Each script field is set from a string literal, which means a string converts directly
		/// to a Metascript; the defaults give a value of 0 and a scale of 0 to 100.
		/// </summary>
		private RallaVik.Script.Metascript colorScript = "RETURN Black;";

		private int referenceX;

		private int referenceY;

		/// <summary>
		/// The angle is stored as an integer count of tenths of a degree, so 45.5 degrees is held
		/// as 455.
		/// </summary>
		private int scaleHighAngleTenths;

		private Metascript scaleHighScript = "RETURN 100;";

		private int scaleLowAngleTenths;

		private Metascript scaleLowScript = "RETURN 0;";

		private RallaVik.Script.Metascript valueScript = "RETURN 0;";



		public DgtRotate()

		{

		}



		public DgtRotate(DgtRotate rotate) : base(rotate)

		{

			CopyDgtRotatePortion(rotate);

		}



		/// <summary>
		/// Each key here must match the name written in GetObjectData; the scripts are rebuilt from
		/// their saved source text.
		/// </summary>
		protected DgtRotate(SerializationInfo info, StreamingContext context) : base(info, context)

		{

			referenceX = info.GetInt32("referenceX");

			referenceY = info.GetInt32("referenceY");



			scaleLowAngleTenths = info.GetInt32("scaleLowAngleTenths");

			scaleHighAngleTenths = info.GetInt32("scaleHighAngleTenths");



			valueScript = info.GetString("valueScript");

			scaleHighScript = info.GetString("scaleHighScript");

			scaleLowScript = info.GetString("scaleLowScript");

			colorScript = info.GetString("colorScript");

		}



		#region IDgtObject Members



		[DgtProperty()]

		public override string DgtType => DgtTypeName;
		[Category("Behavior")]

		[Description("The X coordinate of the reference point for rotation.")]

		[DgtProperty()]

		public int ReferenceX

		{

			get => referenceX;

		    set => Set("ReferenceX", ref referenceX, value);

		}



		[Category("Behavior")]

		[Description("The Y coordinate of the reference point for rotation.")]

		[DgtProperty()]

		public int ReferenceY

		{

			get => referenceY;

		    set => Set("ReferenceY", ref referenceY, value);

		}



		[Category("Behavior")]

		[Description("The angle of rotation to use when the values matches the scale low value.")]

		[DgtProperty()]

		public decimal ScaleLowAngle

		{

			// Dividing by 10 turns the stored tenths back into degrees, so 455 reads as 45.5.
			get => scaleLowAngleTenths / (decimal)10.0;

		    // Multiplying by 10 and casting to int drops any finer part, cutting toward zero:
		    // 12.34 becomes 123.4, is stored as 123 and reads back as 12.3.
		    set => Set("ScaleLowAngle", ref scaleLowAngleTenths, (int)(value * 10));
		}



		[Category("Behavior")]

		[Description("The angle of rotation to use when the values matches the scale high value.")]

		[DgtProperty()]

		public decimal ScaleHighAngle

		{

			get => scaleHighAngleTenths / (decimal)10.0;

		    set => Set("ScaleHighAngle", ref scaleHighAngleTenths, (int)(value * 10));
		}



		[Description("A script that returns a value which is translated to a rotation amount. The value is scaled " +

																 "between the scale low/high values to determine the angle of rotation.")]

		[DefaultValue("RETURN 0;")]

		[DgtProperty()]

		public RallaVik.Script.Metascript ValueScript
		{

			get => valueScript;

		    set => Set( "ValueScript", ref valueScript, value );

		}



		[Description("A script that defines the value at which the rotation amount is equal to the scale high angle.")]

		[DefaultValue("RETURN 100;")]

		[DgtProperty()]

		public Metascript ScaleHighScript

		{

			get => scaleHighScript;

		    set => Set("ScaleHighScript", ref scaleHighScript, value);

		}



		[Description("A script that defines the value at which the rotation amount is equal to the scale low angle.")]

		[DefaultValue("RETURN 0;")]

		[DgtProperty()]

		public Metascript ScaleLowScript

		{

			get => scaleLowScript;

		    set => Set("ScaleLowScript", ref scaleLowScript, value);

		}



		[Description("A metascript that determines the color to display a group of static graphics in.")]

		[DefaultValue("RETURN Black;")]

		[DgtProperty()]

		public Metascript ColorScript

		{

			get => colorScript;

		    set => Set("ColorScript", ref colorScript, value);

		}



		#endregion



		public override object Clone()

		{

			return new DgtRotate(this);

		}



		/// <summary>
		/// Builds a fresh instance and copies the group part first and the rotation part second.
		/// </summary>
		public override DgtGroup CloneDgtGroupPortion()

		{

			var clone = new DgtRotate();

			clone.CopyDgtGroupPortion(this);

			clone.CopyDgtRotatePortion(this);



			return clone;
		}



		/// <summary>
		/// The angles are copied as raw tenths, so nothing is rounded through the decimal
		/// properties.
		/// </summary>
		protected void CopyDgtRotatePortion(DgtRotate rotate)

		{

			referenceX = rotate.referenceX;

			referenceY = rotate.referenceY;



			scaleLowAngleTenths = rotate.scaleLowAngleTenths;

			scaleHighAngleTenths = rotate.scaleHighAngleTenths;



			// Scripts are copied from their source text, so the copy and the source each hold
			// their own script instances.
			valueScript = rotate.valueScript.SourceCode;

			scaleHighScript = rotate.scaleHighScript.SourceCode;

			scaleLowScript = rotate.scaleLowScript.SourceCode;

			colorScript = rotate.colorScript.SourceCode;

		}



		/// <summary>

		/// Serialization implementation.

		/// </summary>

		/// <param name="info">

		/// The <see cref="SerializationInfo"/> instance to which the serializable data is added.

		/// </param>

		/// <param name="context">

		/// The <see cref="StreamingContext"/> representing the source and destination of a serialization stream.

		/// </param>

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)

		{

			// The base data is written first, matching the deserialization constructor, which runs
			// the base constructor before reading these keys.
			base.GetObjectData(info, context);



			info.AddValue("referenceX", referenceX);

			info.AddValue("referenceY", referenceY);



			info.AddValue("scaleLowAngleTenths", scaleLowAngleTenths);

			info.AddValue("scaleHighAngleTenths", scaleHighAngleTenths);



			// Only the script source text is stored, so the scripts are rebuilt from text when the
			// object is read back.
			info.AddValue("valueScript", valueScript.SourceCode);

			info.AddValue("scaleHighScript", scaleHighScript.SourceCode);

			info.AddValue("scaleLowScript", scaleLowScript.SourceCode);

			info.AddValue("colorScript", colorScript.SourceCode);
		}



		public override void Save(DgtWriter writer)
		{

			// Header

			writer.WriteHeader(this);



			// Reference point

			writer.Write(ReferenceX, ReferenceY, scaleLowAngleTenths, scaleHighAngleTenths);



			// NULL terminated strings to follow.

			writer.Write(ValueScript);

			// The four strings are written in the order value, scale high, scale low, color, and
			// Load reads them in that same order.
			writer.Write(ScaleHighScript);

			writer.Write(ScaleLowScript);

			writer.Write(ColorScript);



			// Group

			writer.WriteGroup(this);
		}



		public override void Load(DgtReader reader)
		{

			// Reference point

			int[] fields = reader.ReadIntegers(4);

			// The reference point goes through the property setters, while the two angles are
			// stored as raw tenths so they skip the decimal conversion.
			ReferenceX = fields[0];

			ReferenceY = fields[1];

			scaleLowAngleTenths = fields[2];

			scaleHighAngleTenths = fields[3];



			// The source is written into the existing script objects rather than replacing them.
			ValueScript.SourceCode = reader.ReadString();

			ScaleHighScript.SourceCode = reader.ReadString();

			ScaleLowScript.SourceCode = reader.ReadString();

			ColorScript.SourceCode = reader.ReadString();



			// The group contents come last, after the strings, matching where Save calls
			// WriteGroup.
			reader.ReadGroup(this);
		}
	}
}
