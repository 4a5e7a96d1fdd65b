using System;
using System.Drawing;

using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents a color in RGB format. May be serialized and de-serialized.
	/// </summary>
	public class PixelColor : IVisitable, ISpecializedSerializable
	{
		private Color color;
		private uint colorValue;

		/// <summary>
		/// Gets the <see cref="System.Drawing.Color"/> value.
		/// </summary>
		public Color Color
		{
			get
			{
				return color;
			}
		}
		/// <summary>
		/// Gets the color value.
		/// </summary>
		public int ColorValue
		{
			get
			{
				return (int) colorValue;
			}
		}
		public override string ToString()
		{
			return "Value=" + colorValue + " Color=" + color;
		}
		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (PixelColor), field))
			{
				visitor.Process32(MetaInfo.COLOR_VALUE, ref colorValue);
				visitor.EndType(typeof (PixelColor), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			colorValue = 0;
			color = Color.Black;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			// The copy keeps the values and this instance is reset, so a prototype used for
			// reading starts the next read from black and zero.
			PixelColor copy = new PixelColor();
			copy.colorValue = colorValue;
			copy.color = color;
			Reset();
			return copy;
		}

		/// <summary>
		/// Sets the parent object. Called before
		/// deserialization, and passes the instance which contains a field in which
		/// this instance is deserialized. 
		/// </summary>
		public void SetParent(object parent)
		{
		}
		#endregion
		#region ISpecializedSerializable Members

		/// <summary>
		/// Called when serializing the instance. The specialized
		/// instance is to send its information down the serialization pipeline. 
		/// </summary>
		/// <param name="serializer">Normally an instance of <see cref="ByteSerializer"/>.
		/// </param>
		/// <param name="channel">The communications port.</param>
		/// <param name="debug">The debugger to show information on, if debugging.</param>
		public void Serialize(IVisitor serializer, IDataChannel channel, IDebugPrinter debug)
		{
			// Pixel colours are only ever read from the host; writing one throws.
			throw new NotSupportedException("Serialization of PixelColor instances is not supported.");
		}

		/// <summary>
		/// Called when deserializing the instance. The specialized
		/// instance is to field values from the communications
		/// channel.
		/// </summary>
		/// <param name="deserializer">Normally an instance of <see cref="ByteDeserializer"/>.
		/// </param>
		/// <param name="channel">The communications port.</param>
		/// <param name="debug">The debugger to show information on, if debugging.</param>
		public void Deserialize(IVisitor deserializer, IDataChannel channel, IDebugPrinter debug)
		{
			// The visitor context must be the session, since the byte count per pixel depends on
			// its current pixel format.
			RfbSession session = (RfbSession) deserializer.Context;
			PixelFormat pixelFormat = session.PixelFormat;
			int bytesPerPixel = pixelFormat.BytesPerPixel;
			byte[] bytes = new byte[bytesPerPixel];
			int bytesReceived = channel.Receive(bytes, 0, bytes.Length);

			// A short read is treated as a broken message rather than padded, because a partial
			// pixel would shift every later field.
			if (bytesReceived != bytesPerPixel)
			{
				throw new RallaVikException("Expected " + bytesPerPixel + " bytes but only received " + bytesReceived + " bytes.");
			}
			// Cleared first because the loop only ORs bits in; a value left over from an earlier
			// read would otherwise leak into this one.
			this.colorValue = 0;

			// The wire bytes are read most significant first, so the last byte lands in the low
			// bits. For two bytes 0x12, 0x34 the value is 0x1234.
			for (int i=0; i < bytesPerPixel; i++) // Build the generic pixel value from any bytes per pixel...
			{
				uint nextByte = bytes[bytesPerPixel-i-1];
				this.colorValue |= nextByte << (i * 8);
			}
			// The colour is taken from the raw bytes through the session's pixel format, so it can
			// differ from the packed value above, which ignores that format.
			this.color = pixelFormat.GetColor(bytes, 0, bytes.Length);

			if (debug.IsDebugging)
			{
				debug.Print("Color=" + this.color + " <= " + StringTool.GetHex(bytes, bytes.Length));
			}
		}
		#endregion
		#region Nested class: MetaInfo

		internal class MetaInfo
		{
			public static readonly MetaFieldInfo
				COLOR_VALUE = new MetaFieldInfo(typeof (PixelColor), "colorValue", FieldPurpose.NonSpecific);
		}
		#endregion
	}
}
