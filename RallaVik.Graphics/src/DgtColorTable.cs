using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using RallaVik.Common;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics
{
	/// <summary>
	/// A dynamic graphic color table used to specify colors to be used in
	/// an <code>DgtView</code>.
	/// </summary>
	public class DgtColorTable : DgtNonVisual
	{
		/// <summary>The same as <code>Dynamic Graphic Color Table</code>.</summary>
		public const string DgtTypeName = "COLOR TABLE";
		/// <summary>The start color index.</summary>
		public const int DefaultStartColorIndex = 16;
		/// <summary>
		/// The header holds the start index and the colour count; each colour that follows takes
		/// three integers, R, G and B.
		/// </summary>
		private const int IntegerHeaderLength = 2;
		private const int IntegersPerColor = 3;
		private readonly TypedBindingList colors =
			new TypedBindingList (typeof (DgtColorTableItem));
		private int startColorIndex = DefaultStartColorIndex;

		/// <summary>Instantiate a new <code>DgtColorTable</code>.</summary>
		public DgtColorTable ()
		{
			colors.ListChanged += HandleColorsListChange;
		}

		/// <summary>Gets whether this class is EzEngable by default.</summary>
		protected override bool DefaultEzEngable
		{
			get
			{
				return true;
			}
		}

		/// <summary>Gets or sets the start color index.</summary>
		[DgtProperty]
		[Description (
			"The starting color index for this color table. This must be greater " +
			"than 16 as all colors below 16 are pre-defined.")]
		[DefaultValue (16)]
		public int StartColorIndex
		{
			get
			{
				return startColorIndex;
			}
			set
			{
				startColorIndex = value;
				Dgt.SetModification (RallaVikModel);
			}
		}

		/// <summary>Gets the end color index.</summary>
		[Browsable (false)]
		public int EndColorIndex
		{
			get
			{
				// Indices are contiguous. Example: start 16 with 3 colours gives an end of 18; an
				// empty table gives start minus 1.
				return startColorIndex + Colors.Count - 1;
			}
		}

		/// <summary>Gets the translation table colors.</summary>
		[DgtProperty]
		[Description (
			"The list of color definitions supplied by this color table.")]
		[Editor (typeof (DgtColorTableItemCollectionEditor), typeof (UITypeEditor))]
		public TypedBindingList Colors
		{
			get
			{
				return colors;
			}
		}

		/// <summary>Gets the type of this dynamic graphic object.</summary>
		[DgtProperty]
		public override string DgtType
		{
			get
			{
				return DgtTypeName;
			}
		}

		/// <summary>
		/// Serializes this object.
		/// </summary>
		/// <param name="writer">The writer to which to serialize.</param>
		public override void Save (DgtWriter writer)
		{
			writer.WriteHeader (this);
			writer.Write
			(
				StartColorIndex,
				Colors.Count
			);
			int [] ints = new int [IntegersPerColor];
			for (int i = 0; i < Colors.Count; i++)
			{
				DgtColorTableItem item = (DgtColorTableItem) Colors [i];
				ints [0] = item.Color.R;
				ints [1] = item.Color.G;
				ints [2] = item.Color.B;
				writer.Write (ints);
			}
		}

		/// <summary>
		/// Deserializes this instance.
		/// </summary>
		/// <param name="reader">The reader from which to deserialize.</param>
		public override void Load (DgtReader reader)
		{
			int [] ints = reader.ReadIntegers (IntegerHeaderLength);
			StartColorIndex = ints [0];
			int count = ints [1];
			// Colours are appended to the existing list, so loading into a table that already has
			// colours keeps the old entries; each Add also marks the model modified.
			for (int i = 0; i < count; i++)
			{
				ints = reader.ReadIntegers (IntegersPerColor);
				int red = ints [0];
				int green = ints [1];
				int blue = ints [2];
				DgtColorTableItem item = new DgtColorTableItem (this);
				// Color.FromArgb throws if a stored component lies outside 0 to 255.
				item.Color = Color.FromArgb (red, green, blue);
				Colors.Add (item);
			}
		}

		private void HandleColorsListChange (object sender, ListChangedEventArgs e)
		{
			// Any add, remove or edit in the list marks the model as modified.
			Dgt.SetModification (RallaVikModel);
		}
	}
}
