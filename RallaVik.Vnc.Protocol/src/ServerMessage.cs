using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Base of the messages an operational server sends. As a prototype it reads the message
	/// type byte and then constructs the message of that type, which reads the rest.
	/// </summary>
	internal class ServerMessage : IRfbServerMessage
	{
		private byte typeCode;
		private RfbSession session;

		/// <summary>
		/// Creates the prototype that reads the messages of a session.
		/// </summary>
		public ServerMessage(RfbSession session)
		{
			this.session = session;
		}

		/// <summary>
		/// Creates a message of a given type.
		/// </summary>
		public ServerMessage(ServerMessageType typeCode)
		{
			this.typeCode = (byte) typeCode;
		}

		/// <summary>
		/// Gets the message type.
		/// </summary>
		public ServerMessageType TypeCode
		{
			get
			{
				return (ServerMessageType) this.typeCode;
			}
		}

		#region IRfbServerMessage Members

		/// <summary>
		/// Lets the instance process itself with the processor.
		/// </summary>
		public virtual void AcceptProcessor(IRfbServerMessageProcessor processor)
		{
			processor.ProcessUnknownServerMessage(new UnknownServerMessage(this.TypeCode));
		}
		#endregion
		#region IVisitable Members

		/// <summary>Called by a parse engine or a visitor to support a visit from it.</summary>
		/// <param name="visitor">The currently operating visitor.</param>
		public virtual void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof (ServerMessage), field))
			{
				visitor.Process8(MetaInfo.TYPE_CODE, ref this.typeCode);
				visitor.EndType(typeof (ServerMessage), field);
			}
		}

		/// <summary>Called by an escalating visitor which knows that this object cannot accept its visitor.</summary>
		public virtual void Reset()
		{
			this.typeCode = 0;
		}

		/// <summary>Has an escalating visitor return this object to its constructor.</summary>
		public virtual IVisitable ConstructFromThisPrototype()
		{
			ServerMessageType messageType = this.TypeCode;
			this.Reset();
			switch (messageType)
			{
				case ServerMessageType.FrameBufferUpdate:
					return new FrameBufferUpdateReply();
				case ServerMessageType.SetColourMapEntries:
					return new SetColourMapEntries();
				case ServerMessageType.Bell:
					return new Bell();
				case ServerMessageType.ServerCutText:
					return new ServerCutText();
				default:
					return new UnknownServerMessage(messageType);
			}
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
		#region Nested class: MetaInfo

		internal class MetaInfo
		{
			public static readonly MetaFieldInfo
				TYPE_CODE = new MetaFieldInfo(typeof (ServerMessage), "typeCode", FieldPurpose.ObjectTypeIdentifier);
		}
		#endregion
	}
}
