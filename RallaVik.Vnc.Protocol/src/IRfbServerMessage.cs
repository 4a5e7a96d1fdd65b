using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// A message read from an RFB server.
	/// </summary>
	internal interface IRfbServerMessage : IVisitable
	{
		/// <summary>
		/// Lets the instance process itself with the processor.
		/// </summary>
		void AcceptProcessor(IRfbServerMessageProcessor processor);
	}
}
