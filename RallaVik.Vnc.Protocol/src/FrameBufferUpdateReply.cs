using System.Collections.Generic;

using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Sent from host to client in response to a <see cref="FrameBufferUpdateRequest"/>
	/// and in order to inform the client of an update to the host's framebuffer.
	/// </summary>
	internal class FrameBufferUpdateReply : ServerMessage
	{
		byte padding;
		List<DisplayRectangleUpdate> rectangles = new List<DisplayRectangleUpdate>();

		/// <summary>
		/// Constructs a new instance of <see cref="FrameBufferUpdateReply"/>.
		/// </summary>
		public FrameBufferUpdateReply() : base(ServerMessageType.FrameBufferUpdate)
		{
		}
		/// <summary>
		/// Gets the modified rectangles making up this update.
		/// </summary>
		public IList<DisplayRectangleUpdate> Rectangles
		{
			get
			{
				return this.rectangles;
			}
		}

		public override void AcceptProcessor(IRfbServerMessageProcessor processor)
		{
			// Drawing is left to the processor; this message only carries the rectangle list.
			processor.ProcessFrameBufferUpdate(this);
		}
		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (FrameBufferUpdateReply), field))
			{
				base.AcceptVisitor(visitor, /* field */ null);
				// One padding byte precedes the rectangle count.
				visitor.Process8(MetaInfo.PADDING, ref this.padding);
				visitor.ProcessCollection(MetaInfo.RECTANGLES, this, this.rectangles);

				visitor.EndType(typeof (FrameBufferUpdateReply), field);
			}
		}
		#region Nested class: MetaInfo

		internal new class MetaInfo : ServerMessage.MetaInfo
		{
			public static readonly MetaFieldInfo
				PADDING = new MetaFieldInfo(typeof (FrameBufferUpdateReply), "padding", FieldPurpose.NonSpecific);
			/// <summary>
			/// Rectangles are read through a prototype update with a 2-byte count in front; each
			/// entry is drawn on its own by its type.
			/// </summary>
			public static readonly CollectionFieldInfo
				RECTANGLES = new CollectionFieldInfo(typeof (FrameBufferUpdateReply), "rectangles", new DisplayRectangleUpdate(), 2);
		}
		#endregion
	}
}
