namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// The handshake steps of an <see cref="RfbSession"/>; each names what the session reads next.
	/// </summary>
	public enum RfbClientSessionState
	{
		NotConnected,
		WaitingForVersion,
		WaitingForSecurityInfo,
		WaitingForSecurityFailureReason,
		WaitingForSecurityType,
		WaitingForSecurityResult,
		WaitingForServerInitialization,
		Operational,
		Disconnected
	}
}
