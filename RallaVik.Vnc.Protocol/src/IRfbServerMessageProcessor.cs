namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Receives each message read from an RFB server; every message calls the method for its own
	/// type from <see cref="IRfbServerMessage.AcceptProcessor"/>.
	/// </summary>
	internal interface IRfbServerMessageProcessor
	{
		void ProcessBell(Bell message);
		void ProcessServerCutText(ServerCutText message);
		void ProcessSetColourMapEntries(SetColourMapEntries message);
		void ProcessFrameBufferUpdate(FrameBufferUpdateReply message);
		void ProcessProtocolSecurityList(ProtocolSecurityList message);
		void ProcessErrorMessage(ErrorMessage message);
		void ProcessProtocolSecurity(ProtocolSecurity message);
		void ProcessSecurityResult(SecurityResult message);
		void ProcessServerInitializationMessage(ServerInitializationMessage message);
		void ProcessUnknownServerMessage(UnknownServerMessage message);
	}
}
