/*
 * A fixed-size ring buffer of bytes. Write copies data in at writePoint and Read copies it out at
 * readPoint, each wrapping to index 0 at BUFFER_SIZE, while available counts the unread bytes
 * between them and resets both points to 0 once drained.
 */
namespace RallaVik.Serialization
{
	public class BufferStream
	{
		public BufferStream()
		{
			reset();
		}

		public int Available
		{
			get { return available; }
		}

		private void reset()
		{
			readPoint = 0;
			writePoint = 0;
			available = 0;
		}

		public int Write(byte[] data, int offset, int count)
		{
			// Writes are truncated, not rejected: with 999,990 bytes held and count 20, only 10
			// bytes are stored and 10 is returned, so callers must check the result.
			int freeSpace = BUFFER_SIZE - available;

			// maintain overflow protection in case of messages larger than 1000000
			if (count > freeSpace)
				count = freeSpace;

			lock (buffer)
			{
				for (int i = 0; i < count; i++)
				{
					buffer[writePoint++] = data[offset + i];
					if (writePoint == BUFFER_SIZE)
					{
						writePoint = 0;
					}
				}
				available += count;
			}
			return count;
		}

		public int Read(byte[] data, int offset, int count)
		{
			if (count > available)
				count = available;

			lock (buffer)
			{
				for (int i = 0; i < count; i++)
				{
					data[offset + i] = buffer[readPoint++];
					if (readPoint == BUFFER_SIZE)
					{
						readPoint = 0;
					}
				}
				available -= count;
				if (available == 0)
				{
					reset();
				}
			}
			return count;
		}

		public static int BUFFER_SIZE = 1000000;
		private int readPoint, writePoint, available;
		private readonly byte[] buffer = new byte[BUFFER_SIZE];
	}
}
