using System.Drawing;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Base of the rectangles of a <see cref="FrameBufferUpdateReply"/>. As a prototype it reads
	/// the rectangle header, position, size and encoding, and then constructs the update of that
	/// encoding, which reads the pixel data.
	/// </summary>
	public class DisplayRectangleUpdate : IVisitable, IVncDisplayMessage
	{
		private ushort x;
		private ushort y;
		private ushort width;
		private ushort height;
		private uint encodingType;

		private PixelFormat pixelFormat;
		private IFrameBuffer outputDevice;

		/// <summary>
		/// Creates the prototype that reads rectangle headers.
		/// </summary>
		public DisplayRectangleUpdate()
		{
		}

		/// <summary>
		/// Creates an update of a given encoding.
		/// </summary>
		protected DisplayRectangleUpdate(PixelEncodingType encodingType)
		{
			this.encodingType = (uint) encodingType;
		}

		/// <summary>
		/// Gets the X position of the rectangle.
		/// </summary>
		public int X
		{
			get
			{
				return this.x;
			}
		}

		/// <summary>
		/// Gets the Y position of the rectangle.
		/// </summary>
		public int Y
		{
			get
			{
				return this.y;
			}
		}

		/// <summary>
		/// Gets the width of the rectangle.
		/// </summary>
		public int Width
		{
			get
			{
				return this.width;
			}
		}

		/// <summary>
		/// Gets the height of the rectangle.
		/// </summary>
		public int Height
		{
			get
			{
				return this.height;
			}
		}

		/// <summary>
		/// Gets the framebuffer area the update covers.
		/// </summary>
		public Rectangle Rectangle
		{
			get
			{
				return new Rectangle(this.x, this.y, this.width, this.height);
			}
		}

		/// <summary>
		/// Gets the encoding of the pixel data.
		/// </summary>
		public PixelEncodingType EncodingType
		{
			get
			{
				return (PixelEncodingType) this.encodingType;
			}
		}

		/// <summary>
		/// Gets or sets the pixel format the pixel data is decoded with; the session sets it before
		/// <see cref="DisplayUpdate"/>.
		/// </summary>
		public PixelFormat PixelFormat
		{
			get
			{
				return this.pixelFormat;
			}
			set
			{
				this.pixelFormat = value;
			}
		}

		/// <summary>
		/// Gets the frame buffer of the session that read the update.
		/// </summary>
		public IFrameBuffer OutputDevice
		{
			get
			{
				return this.outputDevice;
			}
		}

		/// <summary>
		/// Causes the message to display itself to the current output device.
		/// </summary>
		public virtual void DisplayUpdate()
		{
			throw new VncException("The pixel encoding " + this.encodingType + " is not supported.");
		}

		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (DisplayRectangleUpdate), field))
			{
				visitor.Process16(MetaInfo.X, ref this.x);
				visitor.Process16(MetaInfo.Y, ref this.y);
				visitor.Process16(MetaInfo.WIDTH, ref this.width);
				visitor.Process16(MetaInfo.HEIGHT, ref this.height);
				visitor.Process32(MetaInfo.ENCODING_TYPE, ref this.encodingType);

				// The reading session is the visitor's context; its frame buffer draws the update.
				RfbSession session = visitor.Context as RfbSession;
				if (session != null)
				{
					this.outputDevice = session.OutputDevice;
				}
				visitor.EndType(typeof (DisplayRectangleUpdate), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			this.x = this.y = this.width = this.height = 0;
			this.encodingType = 0;
			this.outputDevice = null;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			DisplayRectangleUpdate copy;
			switch (this.EncodingType)
			{
				case PixelEncodingType.Raw:
					copy = new RawEncodingUpdate();
					break;
				case PixelEncodingType.CopyRectangle:
					copy = new CopyRectangleUpdate();
					break;
				case PixelEncodingType.RiseAndRunLengthEncoding:
					copy = new RreEncodingUpdate();
					break;
				case PixelEncodingType.CompactRiseAndRunLengthEncoding:
					copy = new CompactRreEncodingUpdate();
					break;
				case PixelEncodingType.HextileEncoding:
					copy = new HextileRectangle();
					break;
				default:
					copy = new DisplayRectangleUpdate();
					break;
			}
			copy.x = this.x;
			copy.y = this.y;
			copy.width = this.width;
			copy.height = this.height;
			copy.encodingType = this.encodingType;
			copy.outputDevice = this.outputDevice;
			this.Reset();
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
		#region Nested type meta information

		/// <summary>
		/// Provides specialized runtime type information, enabling the publication
		/// of serialization settings for the fields in the class.
		/// </summary>
		internal class MetaInfo
		{
			public static readonly MetaFieldInfo
				X = new MetaFieldInfo(typeof (DisplayRectangleUpdate), "x", FieldPurpose.NonSpecific),
				Y = new MetaFieldInfo(typeof (DisplayRectangleUpdate), "y", FieldPurpose.NonSpecific),
				WIDTH = new MetaFieldInfo(typeof (DisplayRectangleUpdate), "width", FieldPurpose.NonSpecific),
				HEIGHT = new MetaFieldInfo(typeof (DisplayRectangleUpdate), "height", FieldPurpose.NonSpecific),
				ENCODING_TYPE = new MetaFieldInfo(typeof (DisplayRectangleUpdate), "encodingType", FieldPurpose.ObjectTypeIdentifier);
		}
		#endregion
	}
}
