using System;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Sent from host to client after the client initialization: the framebuffer size, the
	/// server's pixel format and the desktop name.
	/// </summary>
	internal class ServerInitializationMessage : IRfbServerMessage, ISpecializedSerializable
	{
		private ushort frameBufferWidth;
		private ushort frameBufferHeight;
		private PixelFormat pixelFormat = new PixelFormat();
		private string name = string.Empty;

		/// <summary>
		/// Gets the framebuffer width.
		/// </summary>
		public int FrameBufferWidth
		{
			get
			{
				return this.frameBufferWidth;
			}
		}

		/// <summary>
		/// Gets the framebuffer height.
		/// </summary>
		public int FrameBufferHeight
		{
			get
			{
				return this.frameBufferHeight;
			}
		}

		/// <summary>
		/// Gets the pixel format the server sends updates in.
		/// </summary>
		public PixelFormat PixelFormat
		{
			get
			{
				return this.pixelFormat;
			}
		}

		/// <summary>
		/// Gets the desktop name.
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}
		#region IRfbServerMessage Members
		/// <summary>
		/// Lets the instance process itself with the processor. 
		/// </summary>
		public void AcceptProcessor(IRfbServerMessageProcessor processor)
		{
			processor.ProcessServerInitializationMessage(this);
		}
		#endregion
		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (ServerInitializationMessage), field))
			{
				// The fixed part; the variable length name is read by Deserialize.
				visitor.Process16(MetaInfo.FRAME_BUFFER_WIDTH, ref this.frameBufferWidth);
				visitor.Process16(MetaInfo.FRAME_BUFFER_HEIGHT, ref this.frameBufferHeight);
				visitor.ProcessObject(MetaInfo.PIXEL_FORMAT, this, this.pixelFormat);
				visitor.EndType(typeof (ServerInitializationMessage), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			this.frameBufferWidth = this.frameBufferHeight = 0;
			this.pixelFormat = new PixelFormat();
			this.name = string.Empty;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			ServerInitializationMessage copy = new ServerInitializationMessage();
			copy.frameBufferWidth = this.frameBufferWidth;
			copy.frameBufferHeight = this.frameBufferHeight;
			copy.pixelFormat = this.pixelFormat;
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
		#region ISpecializedSerializable Members

		/// <summary>
		/// Called when serializing the instance. The message is only ever read from the host.
		/// </summary>
		public void Serialize(IVisitor serializer, IDataChannel channel, IDebugPrinter debug)
		{
			throw new NotSupportedException("Serialization of ServerInitializationMessage instances is not supported.");
		}

		/// <summary>
		/// Reads the 32-bit name length and the name that follow the fixed part.
		/// </summary>
		public void Deserialize(IVisitor deserializer, IDataChannel channel, IDebugPrinter debug)
		{
			this.name = RfbDeserializer.ReceiveLatin1(channel, 0);
		}
		#endregion
		#region Nested class: MetaInfo

		internal class MetaInfo
		{
			public static readonly MetaFieldInfo
				FRAME_BUFFER_WIDTH = new MetaFieldInfo(typeof (ServerInitializationMessage), "frameBufferWidth", FieldPurpose.NonSpecific),
				FRAME_BUFFER_HEIGHT = new MetaFieldInfo(typeof (ServerInitializationMessage), "frameBufferHeight", FieldPurpose.NonSpecific);
			public static readonly ObjectFieldInfo
				PIXEL_FORMAT = new ObjectFieldInfo(typeof (ServerInitializationMessage), "pixelFormat");
		}
		#endregion
	}
}
