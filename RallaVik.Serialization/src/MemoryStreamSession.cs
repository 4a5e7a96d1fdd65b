/*
 * Acts as both the session and its own data channel over two in-memory streams: Send serializes an
 * object into SendBuffer through the explicit IDataChannel.Send, and Receive deserializes from
 * ReceiveBuffer through the explicit IDataChannel.Receive. The two streams are separate, so
 * Receive only sees bytes placed in ReceiveBuffer. Connection members are fixed stubs.
 */
using System.Diagnostics;
using System.Net.Sockets;
using System.IO;

using RallaVik.Common;

namespace RallaVik.Serialization
{
	public class MemoryStreamSession : IObjectSession, IDataChannel
	{
		public MemoryStreamSession()
		{
		}

		public MemoryStreamSession(
			ISerializer serializer,
			IDeserializer deserializer)
		{
			this.serializer = serializer;
			this.deserializer = deserializer;
		}

		#region Data

		private string connectionString;
		MemoryStream sendBuffer;
		MemoryStream receiveBuffer;
		ISerializer serializer;
		IDeserializer deserializer;

		int bufferedSendNestingLevel = 0;

		#endregion

		#region Overridden properties

		public string ConnectionString
		{
			get{ return connectionString; }
			set{ connectionString = value; }
		}

		public int ReadTimeOut
		{
			get{ return 0; }
			// Setting a timeout fails a debug assertion and otherwise has no effect.
			set{ Debug.Assert(false); }
		}

		public bool IsConnected
		{
			get{ return true; }
		}

		#endregion

		#region Protected Properties

		ISerializer Serializer
		{
			get
			{
				// Created on first use, so a session built with the parameterless constructor gets
				// the binary serializer and deserializer.
				if(serializer == null)
					serializer = new BinarySerializer();
				return serializer;
			}
		}

		IDeserializer Deserializer
		{
			get
			{
				if(deserializer == null)
					deserializer = new BinaryDeserializer();
				return deserializer;
			}
		}

		#endregion

		#region Non-inherited Methods

		public void Connect()
		{
		}

		public void Disconnect()
		{
		}

		public void Send(IVisitable visitable)
		{
			// Truncates only when the stream was rewound to the start with old bytes still in it;
			// BinarySerializer also empties the buffer before writing.
			if(SendBuffer.Position == 0 && SendBuffer.Length > 0)
				SendBuffer.SetLength(0);
			Serializer.Serialize(visitable, this);
		}
		public IVisitable Receive(IVisitable prototype)
		{
			return Deserializer.Deserialize(this, prototype);
		}

		#endregion
		#region Implementation of IDataChannel

		public MemoryStream SendBuffer
		{
			get
			{
				if(sendBuffer == null)
					sendBuffer = new MemoryStream();
				return sendBuffer;
			}
		}
		
		public void StartBufferedSend()
		{
			// The level is only counted; writes go straight to SendBuffer at any level.
			++bufferedSendNestingLevel;
		}

		public void EndBufferedSend()
		{
			--bufferedSendNestingLevel;
		}

		public int BufferedSendNestingLevel
		{
			get{ return bufferedSendNestingLevel; }
		}

		/// <summary>
		/// Implemented explicitly so it does not clash with the session's Send(IVisitable); the
		/// serializer reaches it through its IDataChannel reference.
		/// </summary>
		void IDataChannel.Send(byte[] data, int offset, int count)
		{
			SendBuffer.Write(data, offset, count);
		}

		public MemoryStream ReceiveBuffer
		{
			get
			{
				if(receiveBuffer == null)
					receiveBuffer = new MemoryStream();
				return receiveBuffer;
			}
		}

		public bool ReceivingFromBuffer
		{
			get{ return true; }
		}

		/// <summary>
		/// Nothing to fetch: reads come straight from whatever ReceiveBuffer already holds.
		/// </summary>
		public void FillReceiveBuffer(int count)
		{
		}
		
		int IDataChannel.Receive(byte[] data, int offset, int count)
		{
			return ReceiveBuffer.Read(data, offset, count);
		}

		public void Dispose()
		{
		}
		
		#endregion
	}

}
