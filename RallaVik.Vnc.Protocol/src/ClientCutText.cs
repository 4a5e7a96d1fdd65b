using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Sent in response to a <see cref="ServerCutText"/> message, and may be sent whenever
	/// the client has clipboard information it wishes to relay to a server.
	/// </summary>
	internal class ClientCutText : ClientMessage
	{
		/// <summary>
		/// Three padding bytes follow the message type before the text; they keep the layout fixed
		/// and carry no data.
		/// </summary>
		byte padding1, padding2, padding3;
		string text;

		/// <summary>
		/// Creates a new instance of <see cref="ClientCutText"/>.
		/// </summary>
		public ClientCutText() : base(ClientMessageType.ClientCutText)
		{
		}
		/// <summary>
		/// Gets or sets the string.
		/// </summary>
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (ClientCutText), field))
			{
				base.AcceptVisitor(visitor, /* field */ null);

				visitor.Process8(MetaInfo.PADDING1, ref this.padding1);
				visitor.Process8(MetaInfo.PADDING2, ref this.padding2);
				visitor.Process8(MetaInfo.PADDING3, ref this.padding3);
				// The text is written after the padding; how its length prefix is encoded is left
				// to the visitor.
				visitor.ProcessString(MetaInfo.TEXT, ref this.text);

				visitor.EndType(typeof (ClientCutText), field);
			}
		}
		#region Nested class: MetaInfo

		internal new class MetaInfo : ClientMessage.MetaInfo
		{
			public static readonly MetaFieldInfo
				PADDING1 = new MetaFieldInfo(typeof (ClientCutText), "padding1", FieldPurpose.NonSpecific, 0),
				PADDING2 = new MetaFieldInfo(typeof (ClientCutText), "padding2", FieldPurpose.NonSpecific, 0),
				PADDING3 = new MetaFieldInfo(typeof (ClientCutText), "padding3", FieldPurpose.NonSpecific, 0);
			public static readonly MetaFieldInfo
				TEXT = new MetaFieldInfo(typeof (ClientCutText), "text", FieldPurpose.NonSpecific, 0);
		}
		#endregion
	}
}
