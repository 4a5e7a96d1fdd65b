using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Sent from client to host to ask for the contents of an area of the framebuffer; an
	/// incremental request asks only for what changed since the last update.
	/// </summary>
	internal class FrameBufferUpdateRequest : ClientMessage
	{
		private bool incremental;
		private ushort x;
		private ushort y;
		private ushort width;
		private ushort height;

		/// <summary>
		/// Creates a new instance of <see cref="FrameBufferUpdateRequest"/>.
		/// </summary>
		public FrameBufferUpdateRequest() : base(ClientMessageType.FrameBufferUpdateRequest)
		{
		}

		/// <summary>
		/// Gets or sets whether only changes are asked for.
		/// </summary>
		public bool Incremental
		{
			get
			{
				return this.incremental;
			}
			set
			{
				this.incremental = value;
			}
		}

		/// <summary>
		/// Gets or sets the X position of the area.
		/// </summary>
		public int X
		{
			get
			{
				return this.x;
			}
			set
			{
				this.x = (ushort) value;
			}
		}

		/// <summary>
		/// Gets or sets the Y position of the area.
		/// </summary>
		public int Y
		{
			get
			{
				return this.y;
			}
			set
			{
				this.y = (ushort) value;
			}
		}

		/// <summary>
		/// Gets or sets the width of the area.
		/// </summary>
		public int Width
		{
			get
			{
				return this.width;
			}
			set
			{
				this.width = (ushort) value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the area.
		/// </summary>
		public int Height
		{
			get
			{
				return this.height;
			}
			set
			{
				this.height = (ushort) value;
			}
		}

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (FrameBufferUpdateRequest), field))
			{
				base.AcceptVisitor(visitor, /* field */ null);

				visitor.ProcessBoolean(MetaInfo.INCREMENTAL, ref this.incremental);
				visitor.Process16(MetaInfo.X, ref this.x);
				visitor.Process16(MetaInfo.Y, ref this.y);
				visitor.Process16(MetaInfo.WIDTH, ref this.width);
				visitor.Process16(MetaInfo.HEIGHT, ref this.height);

				visitor.EndType(typeof (FrameBufferUpdateRequest), field);
			}
		}
		#region Nested class: MetaInfo

		internal new class MetaInfo : ClientMessage.MetaInfo
		{
			public static readonly MetaFieldInfo
				INCREMENTAL = new MetaFieldInfo(typeof (FrameBufferUpdateRequest), "incremental", FieldPurpose.NonSpecific),
				X = new MetaFieldInfo(typeof (FrameBufferUpdateRequest), "x", FieldPurpose.NonSpecific),
				Y = new MetaFieldInfo(typeof (FrameBufferUpdateRequest), "y", FieldPurpose.NonSpecific),
				WIDTH = new MetaFieldInfo(typeof (FrameBufferUpdateRequest), "width", FieldPurpose.NonSpecific),
				HEIGHT = new MetaFieldInfo(typeof (FrameBufferUpdateRequest), "height", FieldPurpose.NonSpecific);
		}
		#endregion
	}
}
