using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using RallaVik.Common;
using RallaVik.Graphics.Design;
using RallaVik.Script;

namespace RallaVik.Graphics
{
	/// <summary>
	/// Grouped graphics capable of appearing at a dynamically specified location.
	/// </summary>
	[Serializable()]
	[DefaultProperty("ShapeScript")]
	public class DgtSprite : DgtGroup
	{
		/// <summary>
		/// The unique type name for the DgtSprite class.
		/// </summary>
		public const string DgtTypeName = "SPRITE";
		/// <summary>
		/// The reference point defaults to 0,0 until it is set, copied, deserialized or loaded.
		/// </summary>
		private int referenceX;
		private int referenceY;
		/// <summary>
		/// Each default is a string literal converted to a Metascript. A new sprite evaluates these
		/// texts until a script is edited.
		/// </summary>
		private Metascript colorScript = "RETURN Black;";
		private Metascript rotationScript = "RETURN 0;";
		private Metascript scaleScript = "RETURN 1.0;";
		private Metascript shapeScript = "RETURN 1;";
		private Metascript xCoordScript = "RETURN 0;";
		private Metascript yCoordScript = "RETURN 0;";


		/// <summary>
		/// Initializes a new instance of the DgtSprite class.
		/// </summary>
		public DgtSprite()
		{
		}


		/// <summary>
		/// Initializes a new instance of the DgtSprite class.
		/// </summary>
		/// <param name="sprite">The DgtSprite used to initialize the new instance.</param>
		public DgtSprite(DgtSprite sprite)
			: base(sprite)
		{
			// The base constructor copies the group first. This call adds the reference point and
			// the six scripts.
			CopyDgtSpritePortion(sprite);
		}


		/// <summary>
		/// Initializes a new instance of the DgtSprite class.
		/// </summary>
		/// <param name="info">A SerializationInfo</param>
		/// <param name="context">A StreamingContext</param>
		protected DgtSprite(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Keys must match the names written in GetObjectData. The scripts come back as plain
			// source strings and are converted to Metascript on assignment.
			referenceX = info.GetInt32("referenceX");
			referenceY = info.GetInt32("referenceY");
			colorScript = info.GetString("colorScript");
			xCoordScript = info.GetString("xCoordScript");
			yCoordScript = info.GetString("yCoordScript");
			scaleScript = info.GetString("scaleScript");
			rotationScript = info.GetString("rotationScript");
			shapeScript = info.GetString("shapeScript");
		}


		/// <summary>
		/// Gets the unique type name of the dynamic graphic object.
		/// </summary>
		[DgtProperty]
		public override string DgtType
		{
			get { return DgtTypeName; }
		}


		/// <summary>
		/// Gets or sets the X coordinate of the reference point for sprite movement.
		/// </summary>
		[Category("Behavior")]
		[Description("The X coordinate of the reference point for sprite movement.")]
		[DgtProperty]
		public int ReferenceX
		{
			get { return referenceX; }
			set { Set("ReferenceX", ref referenceX, value); }
		}


		/// <summary>
		/// Gets or sets the Y coordinate of the reference point for sprite movement.
		/// </summary>
		[Category("Behavior")]
		[Description("The Y coordinate of the reference point for sprite movement.")]
		[DgtProperty]
		public int ReferenceY
		{
			get { return referenceY; }
			set { Set("ReferenceY", ref referenceY, value); }
		}


		/// <summary>
		/// Gets or sets script that defines the X coordinate for where to locate the sprite dynamically.
		/// </summary>
		[Description("A script that defines the X coordinate for where to locate the sprite dynamically.")]
		[DgtProperty]
		[DefaultValue("RETURN 0;")]
		public Metascript XCoordScript
		{
			get { return xCoordScript; }
			set { Set("XCoordScript", ref xCoordScript, value); }
		}


		/// <summary>
		/// Gets or sets script that defines the Y coordinate for where to locate the sprite dynamically.
		/// </summary>
		[Description("A script that defines the Y coordinate for where to locate the sprite dynamically.")]
		[DgtProperty]
		[DefaultValue("RETURN 0;")]
		public Metascript YCoordScript
		{
			get { return yCoordScript; }
			set { Set("YCoordScript", ref yCoordScript, value); }
		}


		/// <summary>
		/// Gets or sets a metascript that determines by how much the sprite graphics are scaled.
		/// </summary>
		[Description("A metascript that determines by how much the sprite graphics are scaled. A return value of 1.0 results in un-scaled graphics.")]
		[DgtProperty]
		[DefaultValue("RETURN 1.0;")]
		public Metascript ScaleScript
		{
			get { return scaleScript; }
			set { Set("ScaleScript", ref scaleScript, value); }
		}


		/// <summary>
		/// Gets or sets a metascript that determines by how many degrees the sprite graphics are rotated.
		/// </summary>
		[Description("A metascript that determines by how many degrees the sprite graphics are rotated.")]
		[DgtProperty]
		[DefaultValue("RETURN 0;")]
		public Metascript RotationScript
		{
			get { return rotationScript; }
			set { Set("RotationScript", ref rotationScript, value); }
		}


		/// <summary>
		/// Gets or sets a metascript that determines the color to display a group of static graphics in.
		/// </summary>
		[Description("A metascript that determines the color to display a group of static graphics in.")]
		[DefaultValue("RETURN Black;")]
		[DgtProperty]
		public Metascript ColorScript
		{
			get { return colorScript; }
			set { Set("ColorScript", ref colorScript, value); }
		}


		/// <summary>
		/// Gets or sets a metascript that determines which graphics shape to display.
		/// </summary>
		[Description("A metascript that determines which graphics shape to display.")]
		[DgtProperty]
		[DefaultValue("RETURN 0;")]
		public Metascript ShapeScript
		{
			get { return shapeScript; }
			set { Set("ShapeScript", ref shapeScript, value); }
		}




		/// <summary>
		/// Gets a copy of this DgtSprite.
		/// </summary>
		/// <returns>A copy of this DgtSprite.</returns>
		public override object Clone()
		{
			return new DgtSprite(this);
		}


		/// <summary>
		/// Gets a copy of this DgtSprite.
		/// </summary>
		/// <returns>A copy of this DgtSprite.</returns>
		public override DgtGroup CloneDgtGroupPortion()
		{
			// The copy starts from a default sprite. Only what CopyDgtGroupPortion and
			// CopyDgtSpritePortion transfer is taken over, so anything the base copy constructor
			// copies beyond that keeps its default here.
			DgtSprite sprite = new DgtSprite();
			sprite.CopyDgtGroupPortion(this);
			sprite.CopyDgtSpritePortion(this);
			return sprite;
		}


		/// <summary>
		/// Copies the properties that are specific to a DgtSprite. 
		/// </summary>
		/// <param name="sprite">A DgtSprite containing properties to be retrieved.</param>
		protected void CopyDgtSpritePortion(DgtSprite sprite)
		{
			referenceX = sprite.referenceX;
			referenceY = sprite.referenceY;
			colorScript = sprite.colorScript.SourceCode;
			xCoordScript = sprite.xCoordScript.SourceCode;
			yCoordScript = sprite.yCoordScript.SourceCode;
			scaleScript = sprite.scaleScript.SourceCode;
			rotationScript = sprite.rotationScript.SourceCode;
			shapeScript = sprite.shapeScript.SourceCode;
		}




		/// <summary>
		/// Populates a SerializationInfo with the data
		/// needed to serialize the DgtSprite.
		/// </summary>
		/// <param name="info">A SerializationInfo.</param>
		/// <param name="context">A StreamingContext.</param>
		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// Scripts are stored as source text so the deserializing constructor can read them
			// back with GetString. Key names here and there must stay identical.
			info.AddValue("referenceX", referenceX);
			info.AddValue("referenceY", referenceY);
			info.AddValue("colorScript", colorScript.SourceCode);
			info.AddValue("xCoordScript", xCoordScript.SourceCode);
			info.AddValue("yCoordScript", yCoordScript.SourceCode);
			info.AddValue("scaleScript", scaleScript.SourceCode);
			info.AddValue("rotationScript", rotationScript.SourceCode);
			info.AddValue("shapeScript", shapeScript.SourceCode);
		}


		/// <summary>
		/// Saves the DgtSprite.
		/// </summary>
		/// <param name="writer">An object capable of writing DgtSprites.</param>
		public override void Save(DgtWriter writer)
		{
			// The layout is fixed: header, the reference point as two integers, the six scripts in
			// the order colour, X, Y, scale, rotation, shape, then the group. Load reads the same
			// sequence after the header, so any change must be made in both methods.
			writer.WriteHeader(this);
			writer.Write(new int[] { ReferenceX, ReferenceY });
			writer.Write((string) ColorScript);
			writer.Write((string) XCoordScript);
			writer.Write((string) YCoordScript);
			writer.Write((string) ScaleScript);
			writer.Write((string) RotationScript);
			writer.Write((string) ShapeScript);
			writer.WriteGroup(this);
		}


		/// <summary>
		/// Loads the DgtSprite.
		/// </summary>
		/// <param name="reader">An object capable of reading DgtSprites.</param>
		public override void Load(DgtReader reader)
		{
			// Two integers, matching the array written by Save.
			int[] integers = reader.ReadIntegers(2);
			ReferenceX = integers[0];
			ReferenceY = integers[1];
			// Script text is replaced in place on the existing Metascript objects. The property
			// setters, and the Set call they make, are not run for the scripts.
			ColorScript.SourceCode = reader.ReadString();
			XCoordScript.SourceCode = reader.ReadString();
			YCoordScript.SourceCode = reader.ReadString();
			ScaleScript.SourceCode = reader.ReadString();
			RotationScript.SourceCode = reader.ReadString();
			ShapeScript.SourceCode = reader.ReadString();
			// The group contents come last, after all sprite fields.
			reader.ReadGroup(this);
		}
	}
}
