namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// The message type byte that starts every server to client message.
	/// </summary>
	public enum ServerMessageType
	{
		FrameBufferUpdate = 0,
		SetColourMapEntries = 1,
		Bell = 2,
		ServerCutText = 3
	}
}
