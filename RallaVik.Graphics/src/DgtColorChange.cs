using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using RallaVik.Common;
using RallaVik.Graphics.Design;
using RallaVik.Script;
using Syncfusion.Drawing;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics
{
	/// <summary>
	/// A group of <code>DynamicGraphicsObjects</code>.
	/// </summary>
	[Serializable, DefaultProperty ("ColorScript")]
	public class DgtColorChange : DgtGroup
	{
		/// <summary>The same as "Color Change".</summary>
		public const string DgtTypeName = "COLOR CHANGE";
		/// <summary>
		/// Default script that shows the group in black.
		/// </summary>
		private Metascript colorScript = "RETURN Black;";

		/// <summary>Instantiates a new object of this type.</summary>
		public DgtColorChange ()
		{
		}

		/// <summary>
		/// Instantiates a new DgtColorChange as a copy of the passed in DgtColorChange.
		/// </summary>
		/// <param name="colorChange">A DgtColorChange to be copied.</param>
		public DgtColorChange (DgtColorChange colorChange) : base (colorChange)
		{
			// The base copy constructor copies the group contents; this adds only the script.
			CopyDgtColorChangePortion (colorChange);
		}

		/// <summary>
		/// Instantiates a new <code>DgtColorChange</code>.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The serialization context.</param>
		protected DgtColorChange (SerializationInfo info, StreamingContext context)
			: base (info, context)
		{
			colorScript = (Metascript) info.GetString ("colorScript");
		}

		/// <summary>Gets the type name for group.</summary>
		[DgtProperty]
		public override string DgtType
		{
			get { return DgtTypeName; }
		}

		/// <summary>Gets whether this class is EzEngable by default.</summary>
		protected override bool DefaultEzEngable
		{
			get
			{
				return true;
			}
		}

		/// <summary>Gets or sets the color script.</summary>
		[Description (
			"A metascript that determines the color to display a group of " +
			"static graphics in.")]
		[DefaultValue ("RETURN Black;")]
		[DgtProperty]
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

		/// <summary>
		/// Clones this object.
		/// </summary>
		/// <returns>The clone of this object.</returns>
		public override object Clone ()
		{
			return new DgtColorChange (this);
		}

		/// <summary>
		/// Gets a copy of the DgtGroup portion of this DgtColorChange.
		/// </summary>
		/// <returns>A copy of the DgtGroup portion of this DgtColorChange.</returns>
		public override DgtGroup CloneDgtGroupPortion ()
		{
			DgtColorChange group = new DgtColorChange ();
			// Copies only the group settings and the script; child objects are not copied here.
			group.CopyDgtGroupPortion (this);
			group.CopyDgtColorChangePortion (this);
			return group;
		}

		/// <summary>
		/// Copies the DgtColorChange portion of the passed in DgtColorChange.
		/// </summary>
		/// <param name="colorChange">The DgtColorChange to copy from.</param>
		protected void CopyDgtColorChangePortion (DgtColorChange colorChange)
		{
			// Rebuilt from the source text so the two groups do not share one script object.
			colorScript = (Metascript) colorChange.ColorScript.SourceCode;
		}

		/// <summary>
		/// Serializes this object.
		/// </summary>
		/// <param name="info">Serialized information object to which to serialize.</param>
		/// <param name="context">Serialized context to which to serialize.</param>
		protected override void GetObjectData (SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue ("colorScript", colorScript.SourceCode);
		}

		/// <summary>
		/// Saves this object.
		/// </summary>
		/// <param name="writer">The writer for saving.</param>
		public override void Save (DgtWriter writer)
		{
			writer.WriteHeader (this);
			// The script is written before the group contents; Load must read in the same order.
			writer.Write ((string) ColorScript);
			writer.WriteGroup (this);
		}

		/// <summary>
		/// Loads this object.
		/// </summary>
		/// <param name="reader">The input reader to load from.</param>
		public override void Load (DgtReader reader)
		{
			// Load does not read the header; WriteHeader's data is consumed before this is called.
			ColorScript.SourceCode = reader.ReadString ();
			reader.ReadGroup (this);
		}
	}
}
