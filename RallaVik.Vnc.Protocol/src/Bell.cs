namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Sent from host to client to ring the client's bell; it carries nothing but its type.
	/// </summary>
	internal class Bell : ServerMessage
	{
		/// <summary>
		/// Creates a new instance of <see cref="Bell"/>.
		/// </summary>
		public Bell() : base(ServerMessageType.Bell)
		{
		}

		public override void AcceptProcessor(IRfbServerMessageProcessor processor)
		{
			processor.ProcessBell(this);
		}
	}
}
