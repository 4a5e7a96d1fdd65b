using System.IO;

namespace RallaVik.Serialization
{
	/// <summary>
	/// IDataChannel represents the low-level data transfer
	/// system/API/protocol.
	/// </summary>
	public interface IDataChannel : System.IDisposable
	{
		/// <summary>
		/// Holds the outgoing bytes of the current message; serializers clear it per object.
		/// </summary>
		MemoryStream SendBuffer { get; }
		/// <summary>
		/// Calls nest, and BufferedSendNestingLevel reports the current depth.
		/// </summary>
		void StartBufferedSend();
		void EndBufferedSend();
		int BufferedSendNestingLevel { get; }

		/// <summary>
		/// Sends some bytes on the channel.
		/// </summary>
		/// <param name="data">An array of bytes containing the data to send.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="count">The number of bytes to send.</param>
		void Send(byte[] data, int offset, int count);
		
		#region Receiving Functions

		MemoryStream ReceiveBuffer { get; }
		/// <summary>
		/// True when Receive reads from ReceiveBuffer rather than directly from the transport.
		/// </summary>
		bool ReceivingFromBuffer { get; }
		
		/// <summary>
		/// Fill the channel's receive buffer with count bytes from the
		/// underlying low-level transport.
		/// </summary>
		/// <param name="count">The number of bytes to acquire.</param>
		void FillReceiveBuffer(int count);
		
		/// <summary>
		/// Receives some bytes from the channel.
		/// </summary>
		/// <param name="data">An array of bytes to fill with the data.</param>
		/// <param name="offset">The offset.</param>
		/// <param name="count">The number of bytes to receive.</param>
		int Receive(byte[] data, int offset, int count);

		int ReadTimeOut { get; set; }
		#endregion
	}
}
