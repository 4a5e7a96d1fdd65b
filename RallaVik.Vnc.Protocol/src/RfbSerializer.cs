using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Writes client messages in the RFB byte layout: big-endian, each message sent whole. The
	/// session is the visitor's context.
	/// </summary>
	internal class RfbSerializer : BinarySerializer
	{
		/// <summary>
		/// Creates the serializer of a session.
		/// </summary>
		public RfbSerializer(RfbSession session) : base(session)
		{
		}
	}
}
