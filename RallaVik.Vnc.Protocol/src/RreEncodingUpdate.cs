using System.Collections.Generic;
using System.Drawing;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents rise-and-run-length encoding: a background colour and single colour
	/// sub-rectangles with 16-bit positions and sizes.
	/// </summary>
	public class RreEncodingUpdate : DisplayRectangleUpdate
	{
		uint subRectangleCount;
		List<SingleColorRectangle> subRectangles = new List<SingleColorRectangle>();
		PixelColor backColor = new PixelColor();

		/// <summary>
		/// Creates a new instance of <see cref="RreEncodingUpdate"/>.
		/// </summary>
		public RreEncodingUpdate() : base(PixelEncodingType.RiseAndRunLengthEncoding)
		{
		}
		#region IVisitable Members

		/// <summary>
		/// Accepts a visitor. If the visitor starts to
		/// visit this instance, the instance then has its
		/// fields visited.
		/// </summary>
		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (RreEncodingUpdate), field))
			{
				base.AcceptVisitor(visitor, /* field */ null);

				// The 32-bit count precedes the background colour and the list.
				visitor.Process32(MetaInfo.SUB_RECTANGLE_COUNT, ref this.subRectangleCount);
				visitor.ProcessObject(MetaInfo.BACK_COLOR, this, this.backColor);
				visitor.ProcessCollection(MetaInfo.SUB_RECTANGLES, this, this.subRectangles);
				visitor.EndType(typeof (RreEncodingUpdate), field);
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
			output.StartUpdate(this);
			output.FillRectangle(this.backColor.Color, area);

			// Sub-rectangle positions are offsets from this update's origin.
			foreach (SingleColorRectangle subRectangle in this.subRectangles)
			{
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
		internal new class MetaInfo : DisplayRectangleUpdate.MetaInfo
		{
			public static readonly MetaFieldInfo
				SUB_RECTANGLE_COUNT = new MetaFieldInfo(typeof (RreEncodingUpdate), "subRectangleCount", FieldPurpose.CollectionCount);
			public static readonly ObjectFieldInfo
				BACK_COLOR = new ObjectFieldInfo(typeof (RreEncodingUpdate), "backColor");
			public static readonly CollectionFieldInfo
				SUB_RECTANGLES = new CollectionFieldInfo(typeof (RreEncodingUpdate), "subRectangles", new SingleColorRectangle(), 4);
		}
		#endregion
	}
}
