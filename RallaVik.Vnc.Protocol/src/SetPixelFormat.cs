namespace RallaVik.Vnc.Protocol
{
	using RallaVik.Serialization;

	/// <summary>
	/// Sent from client to host to set the pixel format that the client requires from host-side
	/// updates to its framebuffer.
	/// </summary>
	internal class SetPixelFormat : ClientMessage
	{
		byte padding1, padding2, padding3;
		PixelFormat pixelFormat = new PixelFormat();

		/// <summary>
		/// Creates a new instance of <see cref="SetPixelFormat"/>.
		/// </summary>
		public SetPixelFormat() : base(ClientMessageType.SetPixelFormat)
		{
		}
		/// <summary>
		/// Gets/sets the pixel format.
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

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (SetPixelFormat), field))
			{
				base.AcceptVisitor(visitor, /* field */ null);

				// Three padding bytes follow the message type before the pixel format structure.
				visitor.Process8(MetaInfo.PADDING1, ref this.padding1);
				visitor.Process8(MetaInfo.PADDING2, ref this.padding2);
				visitor.Process8(MetaInfo.PADDING3, ref this.padding3);
				visitor.ProcessObject(MetaInfo.PIXEL_FORMAT, this, this.pixelFormat);

				visitor.EndType(typeof (SetPixelFormat), field);
			}
		}
		#region Nested class: MetaInfo

		internal class MetaInfo
		{
			public static readonly MetaFieldInfo
				PADDING1 = new MetaFieldInfo(typeof (SetPixelFormat), "padding1", FieldPurpose.NonSpecific),
				PADDING2 = new MetaFieldInfo(typeof (SetPixelFormat), "padding2", FieldPurpose.NonSpecific),
				PADDING3 = new MetaFieldInfo(typeof (SetPixelFormat), "padding3", FieldPurpose.NonSpecific);
			/// <summary>
			/// The pixel format is read through its own prototype; the session's format is not
			/// changed here.
			/// </summary>
			public static readonly ObjectFieldInfo
				PIXEL_FORMAT = new ObjectFieldInfo(typeof (SetPixelFormat), "pixelFormat", new PixelFormat());
		}
		#endregion
	}
}
