using System.Collections.Generic;
using System.Drawing;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents a compacted variant of rise-and-run-length encoding.
	/// </summary>
	public class CompactRreEncodingUpdate : DisplayRectangleUpdate
	{
		uint subRectangleCount;
		List<CompactSingleColorRectangle> subRectangles = new List<CompactSingleColorRectangle>();
		PixelColor backColor = new PixelColor();

		/// <summary>
		/// Creates a new instance of <see cref="CompactRreEncodingUpdate"/>.
		/// </summary>
		public CompactRreEncodingUpdate() : base(PixelEncodingType.CompactRiseAndRunLengthEncoding)
		{
		}
		/// <summary>
		/// Gets or sets the sub rectangle count.
		/// </summary>
		public uint SubRectangleCount
		{
			get
			{
				return this.subRectangleCount;
			}
			set
			{
				this.subRectangleCount = value;
			}
		}
		/// <summary>
		/// Gets or sets the pixel color to use for the background.
		/// </summary>
		public PixelColor BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				this.backColor = value;
			}
		}
		#region IVisitable Members

		/// <summary>
		/// Accepts a visitor. If the visitor starts to
		/// visit this instance, the instance then has its
		/// fields visited.
		/// </summary>
		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (CompactRreEncodingUpdate), field))
			{
				base.AcceptVisitor(visitor, /* field */ null);

				// No matter what we do with the sub rectangle count, recalculate it to be safe...
				if (visitor.WillReadFromFields)
				{
					subRectangleCount = (uint) subRectangles.Count;
				}
				// The 32-bit count precedes the background colour and the list, matching the wire
				// order.
				visitor.Process32(MetaInfo.SUB_RECTANGLE_COUNT, ref this.subRectangleCount);
				visitor.ProcessObject(MetaInfo.BACK_COLOR, this, this.backColor);
				visitor.ProcessCollection(MetaInfo.SUB_RECTANGLES, this, this.subRectangles);
				visitor.EndType(typeof (CompactRreEncodingUpdate), field);
			}
		}
		#endregion
		#region ProtocolMessage Members

		/// <summary>
		/// Causes the message to display itself to the current output device.
		/// </summary>
		public override void DisplayUpdate()
		{
			IFrameBuffer output = this.OutputDevice;
			Rectangle area = this.Rectangle;
			// Unlike the copy update, this one has no null check on the output device, so a
			// missing device throws here.
			output.StartUpdate(this);

			// Paint the background with the single color...
			output.FillRectangle(this.BackColor.Color, area);

			// Paint each sub rectangle...
			foreach (CompactSingleColorRectangle subRectangle in this.subRectangles)
			{
				// Sub-rectangle positions are offsets from this update's origin; for an update at
				// (100, 50), a sub-rectangle at (3, 4) is drawn at (103, 54).
				Rectangle subArea = new Rectangle(area.X + subRectangle.X, area.Y + subRectangle.Y, subRectangle.Width, subRectangle.Height);
				output.FillRectangle(subRectangle.PixelColor.Color, subArea);
			}
			output.EndUpdate();
		}
		#endregion
		#region Nested type meta information

		/// <summary>
		/// Provides specialized runtime type information, enabling the publication
		/// of serialization settings for the fields in the class.
		/// </summary>
		internal class MetaInfo : DisplayRectangleUpdate.MetaInfo
		{
			public static readonly MetaFieldInfo
				SUB_RECTANGLE_COUNT = new MetaFieldInfo(typeof (CompactRreEncodingUpdate), "subRectangleCount", FieldPurpose.CollectionCount);
			public static readonly ObjectFieldInfo
				BACK_COLOR = new ObjectFieldInfo(typeof (CompactRreEncodingUpdate), "backColor");
			/// <summary>
			/// The 4 appears to match the 32-bit count read into the field above.
			/// </summary>
			public static readonly CollectionFieldInfo
				SUB_RECTANGLES = new CollectionFieldInfo(typeof (CompactRreEncodingUpdate), "subRectangles", new CompactSingleColorRectangle(), 4);
		}
		#endregion
	}
}
