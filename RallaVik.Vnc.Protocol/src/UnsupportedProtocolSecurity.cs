namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Represents an unsupported protocol security type.
	/// </summary>
	internal class UnsupportedProtocolSecurity : ProtocolSecurity
	{
		/// <summary>
		/// Creates a new instance of <see cref="UnsupportedProtocolSecurity"/>.
		/// </summary>
		public UnsupportedProtocolSecurity() : base(SecurityType.Invalid)
		{
		}
	}
}
