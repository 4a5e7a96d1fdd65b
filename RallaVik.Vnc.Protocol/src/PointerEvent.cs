using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Used by the client to inform the host player of a mouse pointer event.
	/// </summary>
	internal class PointerEvent : ClientMessage
	{
		private byte buttonMask;
		private ushort x;
		private ushort y;

		/// <summary>
		/// Constructs a new instance of <see cref="PointerEvent"/>.
		/// </summary>
		public PointerEvent() : base(ClientMessageType.PointerEvent)
		{
		}
		/// <summary>
		/// Gets or sets the button mask.
		/// </summary>
		public int ButtonMask
		{
			get
			{
				return this.buttonMask;
			}
			set
			{
				// Only the low 8 bits are kept, one bit per button.
				this.buttonMask = (byte) value;
			}
		}
		/// <summary>
		/// Gets or sets the X position of the mouse pointer.
		/// </summary>
		public int X
		{
			get
			{
				return this.x;
			}
			set
			{
				// Coordinates are truncated to 16 bits, so negative values wrap to large
				// positions.
				this.x = (ushort) value;
			}
		}
		/// <summary>
		/// Gets or sets the Y position of the mouse pointer.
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

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (PointerEvent), field))
			{
				base.AcceptVisitor(visitor, /* field */ null);

				// Order must stay button mask, then x, then y, to match the wire layout.
				visitor.Process8 (MetaInfo.BUTTON_MASK, ref this.buttonMask);
				visitor.Process16(MetaInfo.X, ref this.x);
				visitor.Process16(MetaInfo.Y, ref this.y);

				visitor.EndType(typeof (PointerEvent), field);
			}
		}
		#region Nested class: MetaInfo

		internal new class MetaInfo : ClientMessage.MetaInfo
		{
			public static readonly MetaFieldInfo
				BUTTON_MASK = new MetaFieldInfo(typeof (PointerEvent), "buttonMask", FieldPurpose.NonSpecific),
				X = new MetaFieldInfo(typeof (PointerEvent), "x", FieldPurpose.NonSpecific),
				Y = new MetaFieldInfo(typeof (PointerEvent), "y", FieldPurpose.NonSpecific);
		}
		#endregion
	}
}
