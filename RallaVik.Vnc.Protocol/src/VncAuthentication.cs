namespace RallaVik.Vnc.Protocol
{
    /// <summary>
    /// Adds no fields of its own and only fixes the security type to VncAuthentication.
    /// </summary>
    class VncAuthentication : ProtocolSecurity
    {
        public VncAuthentication() : base(SecurityType.VncAuthentication)
        {
        }
    }
}
