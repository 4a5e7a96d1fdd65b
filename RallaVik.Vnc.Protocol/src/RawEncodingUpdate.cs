using System;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents a raw update: the pixel values of the rectangle, row by row.
	/// </summary>
	public class RawEncodingUpdate : DisplayRectangleUpdate, ISpecializedSerializable
	{
		private byte[] pixelData = new byte[0];

		/// <summary>
		/// Creates a new instance of <see cref="RawEncodingUpdate"/>.
		/// </summary>
		public RawEncodingUpdate() : base(PixelEncodingType.Raw)
		{
		}
		#region ProtocolMessage Members

		/// <summary>
		/// Causes the message to display itself to the current output device.
		/// </summary>
		public override void DisplayUpdate()
		{
			IFrameBuffer output = this.OutputDevice;
			output.StartUpdate(this);
			DisplayPixels(output, this.PixelFormat, this.pixelData, this.Rectangle);
			output.EndUpdate();
		}

		/// <summary>
		/// Draws raw pixel values, row by row, into an area of the frame buffer.
		/// </summary>
		internal static void DisplayPixels(IFrameBuffer output, PixelFormat pixelFormat, byte[] pixelData, System.Drawing.Rectangle area)
		{
			int bytesPerPixel = pixelFormat.BytesPerPixel;
			int offset = 0;
			for (int y = area.Top; y < area.Bottom; y++)
			{
				for (int x = area.Left; x < area.Right; x++)
				{
					output.UpdatePixel(x, y, pixelFormat.GetColor(pixelData, offset, bytesPerPixel));
					offset += bytesPerPixel;
				}
			}
		}
		#endregion
		#region ISpecializedSerializable Members

		/// <summary>
		/// Called when serializing the instance. Updates are only ever read from the host.
		/// </summary>
		public void Serialize(IVisitor serializer, IDataChannel channel, IDebugPrinter debug)
		{
			throw new NotSupportedException("Serialization of RawEncodingUpdate instances is not supported.");
		}

		/// <summary>
		/// Reads width times height pixel values in the session's pixel format.
		/// </summary>
		public void Deserialize(IVisitor deserializer, IDataChannel channel, IDebugPrinter debug)
		{
			RfbSession session = (RfbSession) deserializer.Context;
			this.pixelData = new byte[this.Width * this.Height * session.PixelFormat.BytesPerPixel];
			RfbDeserializer.ReceiveAll(channel, this.pixelData);
		}
		#endregion
	}
}
