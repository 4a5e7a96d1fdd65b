namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// The message type byte that starts every client to server message.
	/// </summary>
	public enum ClientMessageType
	{
		SetPixelFormat = 0,
		SetEncodings = 2,
		FrameBufferUpdateRequest = 3,
		KeyEvent = 4,
		PointerEvent = 5,
		ClientCutText = 6
	}
}
