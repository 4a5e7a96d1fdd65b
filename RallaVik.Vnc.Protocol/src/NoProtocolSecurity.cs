namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// The security type without authentication.
	/// </summary>
	internal class NoProtocolSecurity : ProtocolSecurity
	{
		/// <summary>
		/// Creates a new instance of <see cref="NoProtocolSecurity"/>.
		/// </summary>
		public NoProtocolSecurity() : base(SecurityType.None)
		{
		}
	}
}
