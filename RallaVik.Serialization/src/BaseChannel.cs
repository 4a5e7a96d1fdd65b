using System;
using System.IO;

using RallaVik.Common;

namespace RallaVik.Serialization
{
	public abstract class BaseChannel : DisposableResource, IDataChannel
	{
		public BaseChannel()
		{
		}

		public virtual int ReadTimeOut
		{
			get { return readTimeOut; }
			set { readTimeOut = value; }
		}
	
		public MemoryStream SendBuffer
		{
			get
			{
				if (sendBuffer == null)
					sendBuffer = new MemoryStream();

				return sendBuffer;
			}
		}

		/// <summary>
		/// Calls nest; data is only written to the socket when the outermost EndBufferedSend drops
		/// the level to 0.
		/// </summary>
		public void StartBufferedSend()
		{
			++bufferedSendNestingLevel;
		}

		/// <summary>
		/// Extra calls at level 0 are ignored. The buffer is cleared even if the write throws, so a
		/// failed frame is never resent.
		/// </summary>
		public void EndBufferedSend()
		{
			if (bufferedSendNestingLevel > 0)
			{
				--bufferedSendNestingLevel;
				if ((bufferedSendNestingLevel == 0)
					&& (SendBuffer.Length > 0))
				{
					try
					{
						// Invoke a native send call with the buffer contents.
						Write(SendBuffer.GetBuffer(), 0, (int)SendBuffer.Length);
					}
					finally
					{
						// Reset the buffer to empty (length 0).
						sendBuffer.SetLength(0);
					}
				}
			}
		}

		public int BufferedSendNestingLevel
		{
			get { return bufferedSendNestingLevel; }
		}

		public void Send(byte[] data, int offset, int count)
		{
			if (bufferedSendNestingLevel > 0)
				SendBuffer.Write(data, offset, count);
			else
				Write(data, offset, count);
		}

		public MemoryStream ReceiveBuffer
		{
			get
			{
				if (receiveBuffer == null)
					receiveBuffer = new MemoryStream();

				return receiveBuffer;
			}
		}
		public bool ReceivingFromBuffer
		{
			get { return (ReceiveBuffer.Position < ReceiveBuffer.Length); }
		}

		/// <summary>
		/// Appends missing bytes to the end of the receive buffer but restores the read position,
		/// so callers keep reading where they were. For example with 10 buffered and count 30, 20
		/// more are read in chunks of up to 8192 bytes; a short read stops early.
		/// </summary>
		public void FillReceiveBuffer(int count)
		{
			// First subtract Bytes in Channel's Receive Buffer.
			int sizeToCheck = BytesInReceiveBuffer;

			if (count > sizeToCheck)
			{
				int receiveCount = count - sizeToCheck; // Bytes not in the buffer to receive.
				long currentPosition = ReceiveBuffer.Position;

				// This guarantees us space in the buffer start at there will always be data to follow.
				ReceiveBuffer.Seek(0, SeekOrigin.End);

				byte[] receiveData = new byte[Math.Min(receiveCount, ReceiveChunkSize)];

				while (receiveCount > 0)
				{
					int chunkCount = Math.Min(receiveCount, receiveData.Length);

					// This is a blocking read request.
					int actualCount = Read(receiveData, 0, chunkCount);

					// Write the data into the stream.
					ReceiveBuffer.Write(receiveData, 0, actualCount);
					receiveCount -= actualCount;

					if (actualCount < chunkCount)
						break;
				}

				// Reset the position.
				receiveBuffer.Position = currentPosition;
			}
		}
		
		// Blocking read; reads the total number of bytes requested.
		public int Receive(byte[] data, int offset, int count)
		{
			// check for stuff in the receive buffer first
			int bufferCount = BytesInReceiveBuffer;
			int bufferBytesRead = 0;
			int additionalBytesRead = 0;

			if (bufferCount > 0)
			{
				bufferBytesRead = (bufferCount < count) ? bufferCount : count;
				bufferBytesRead = ReceiveBuffer.Read(data, offset, bufferBytesRead);
				// if we've depleted the buffer, then reset it
				if (ReceiveBufferEmpty)
					ReceiveBuffer.SetLength(0);
			}
			
			int remainingBytesToRead = count - bufferBytesRead;
			if (remainingBytesToRead > 0)
				additionalBytesRead = Read(data, offset+bufferBytesRead, remainingBytesToRead);
			
			return additionalBytesRead + bufferBytesRead;
		}

		public int BytesInReceiveBuffer
		{
			get { return (int)(ReceiveBuffer.Length - ReceiveBuffer.Position); }
		}

		public bool ReceiveBufferEmpty
		{
			get { return (ReceiveBuffer.Position >= ReceiveBuffer.Length); }
		}

		protected abstract void Write(byte[] data, int offset, int count);
		protected abstract int Read(byte[] data, int offset, int count);
		#region Members
		private const int ReceiveChunkSize = 8192;
		private int	readTimeOut;

		// Send Buffer should be reset to empty (length 0) after each Send unless
		// manual buffered sends are used to batch data before producing an overall
		// send at once.
		private MemoryStream sendBuffer;
		private MemoryStream receiveBuffer;
		private int	bufferedSendNestingLevel;
		#endregion Members
	}
}
