using System.Text;

using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// Reads server messages in the RFB byte layout, big-endian. The session is the visitor's
	/// context, so pixel values can be read in the session's pixel format.
	/// </summary>
	internal class RfbDeserializer : BinaryDeserializer
	{
		/// <summary>
		/// Creates the deserializer of a session.
		/// </summary>
		public RfbDeserializer(RfbSession session) : base(session)
		{
		}

		/// <summary>
		/// Reads a string as RFB sends it: after some padding bytes, a 32-bit big-endian length and
		/// that many Latin-1 bytes.
		/// </summary>
		internal static string ReceiveLatin1(IDataChannel channel, int paddingCount)
		{
			byte[] header = new byte[paddingCount + 4];
			ReceiveAll(channel, header);
			int length = header[paddingCount] << 24 | header[paddingCount + 1] << 16
				| header[paddingCount + 2] << 8 | header[paddingCount + 3];
			byte[] text = new byte[length];
			ReceiveAll(channel, text);
			return Encoding.GetEncoding("ISO-8859-1").GetString(text);
		}

		/// <summary>
		/// Fills the whole array from the channel.
		/// </summary>
		internal static void ReceiveAll(IDataChannel channel, byte[] data)
		{
			if (data.Length == 0)
				return;
			int received = channel.Receive(data, 0, data.Length);
			if (received != data.Length)
			{
				throw new RallaVikException("Expected " + data.Length + " bytes but only received " + received + " bytes.");
			}
		}
	}
}
