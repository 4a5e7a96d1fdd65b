using RallaVik.Serialization;
using RallaVik.Common;
using System.Drawing;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents a copy rectangle update, defining a source rectangle to copy an image from,
	/// and a target position to display it at.
	/// </summary>
	public class CopyRectangleUpdate : DisplayRectangleUpdate
	{
		private ushort sourceX;
		private ushort sourceY;

		/// <summary>
		/// Creates a new instance of <see cref="CopyRectangleUpdate"/>.
		/// </summary>
		public CopyRectangleUpdate() : base(PixelEncodingType.CopyRectangle)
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
			if (visitor.StartType(typeof (CopyRectangleUpdate), field))
			{
				// Base fields come first on the wire, then the source position, so this order must
				// match the byte layout.
				base.AcceptVisitor(visitor, /* field */ null);
				visitor.Process16(MetaInfo.SOURCE_X, ref this.sourceX);
				visitor.Process16(MetaInfo.SOURCE_Y, ref this.sourceY);
				visitor.EndType(typeof (CopyRectangleUpdate), field);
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

			// Without an output device the update is dropped silently.
			if (output != null)
			{
				output.StartUpdate(this);
				// The source rectangle takes this update's width and height; only its origin comes
				// from the message.
				Rectangle source = new Rectangle(this.sourceX, this.sourceY, this.Width, this.Height);
				output.CopyRectangle(source, this.Rectangle);
				output.EndUpdate();
			}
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
				SOURCE_X = new RallaVik.Serialization.MetaFieldInfo(typeof (CopyRectangleUpdate), "sourceX", RallaVik.Serialization.FieldPurpose.NonSpecific, 0),
				SOURCE_Y = new RallaVik.Serialization.MetaFieldInfo(typeof (CopyRectangleUpdate), "sourceY", RallaVik.Serialization.FieldPurpose.NonSpecific, 0);
		}
		#endregion
	}
}
