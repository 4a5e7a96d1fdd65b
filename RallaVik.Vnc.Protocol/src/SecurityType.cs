namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// The security types of the RFB handshake.
	/// </summary>
	public enum SecurityType
	{
		Invalid = 0,
		None = 1,
		VncAuthentication = 2
	}
}
