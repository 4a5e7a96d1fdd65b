using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace RallaVik.Serialization
{
	/// <summary>
	/// Common stack behavior shared between serialization and deserialization.
	/// Data and Length fields alternate, where the Length field is associated with Data that follows
	/// as a matter of convention.
	/// Note that during deserialization the data reading will only begin
	/// when a push is actually done.  For consecutive pushes before the push(), nothing
	/// will be buffered.
	/// </summary>
	public class SerializationLengthStack
	{
		/// <summary>
		/// Position -1 means empty; level objects in the list are reused across pushes rather than
		/// reallocated.
		/// </summary>
		public SerializationLengthStack(StackPurpose purpose)
		{
			this.purpose = purpose;
			stackPosition = InvalidStackPosition;
		}

		public IDataChannel Channel
		{
			get { return channel; }

			set { channel = value; }
		}

		public IVisitor Visitor
		{
			get { return visitor; }

			set { visitor = value; }
		}

		public bool IsEmpty
		{
			get { return stackPosition < 0; }
		}

		public int Count
		{
			get { return stackPosition + 1; }
		}

		public MemoryStream Buffer
		{
			get
			{
				// Serializing
				if (purpose == StackPurpose.Serialization)
					return Channel.SendBuffer;
				
				// De-serializing; use receive buffer.
				return Channel.ReceiveBuffer;
			}
		}

		/// <summary>
		/// Records where the length value sits so Pop can overwrite it once the data size is known.
		/// Ignored while popping, because writing the length reenters the visitor.
		/// </summary>
		public void PushLengthField(MetaFieldInfo field, int length, int lengthByteSize)
		{
			if (!currentlyPopping)
			{
				InternalPush(field);
				SerializationLengthInfo levelInfo = Top;
				levelInfo.SetLengthFieldPosition(
					(int)Buffer.Position);	// Place holder for the final length!
				levelInfo.LengthFieldValue = length;

				// If the length field marks the start of a buffer, then mark that here.
				if (field.IsLengthFieldAndStart)
					MarkSerializationStart(lengthByteSize);
			}
		}

		public void Push(MetaFieldInfo field)
		{
			if (!currentlyPopping)
			{
				// Check for a possible problem - because this method could be moved
				// into a sibling method.
				if (field.IsLengthFieldAndStart)
					throw new SerializationException("There is no need for a startSerializationLength since the " + field.Name + " field includes the start marker.");

				// A new level is needed unless the field is already on top and its data start has
				// not been marked yet, which happens right after PushLengthField.
				if ((Count == 0) || // Not started
					(Top.LengthField != field) || // not a re-push into the top, which is not a new level
					Top.HasBufferingStarted) // Top's buffer was already set, need to add a level for the containment.
					InternalPush(field);

				MarkSerializationStart();
			}
		}

		/// <summary>
		/// Leaves the level first, then on serialization writes the real length and closes one
		/// buffered send; Push and Pop must balance or Send reports a nonzero nesting level.
		/// </summary>
		public void Pop(MetaFieldInfo field)
		{
			try
			{
				currentlyPopping = true;
				SerializationLengthInfo levelInfo = Top;
				--stackPosition;

				// Serializing only! Do not calc/set length or end a buffered send for deserialization!
				if (purpose == StackPurpose.Serialization)
				{
					// Write Length field to the buffer here.
					levelInfo.CalculateAndProcessLength(Visitor, Channel);
					Channel.EndBufferedSend();
				}
				currentlyPopping = false;
			}
			catch
			{
				currentlyPopping = false;
				throw;
			}
		}

		public void Reset()
		{
			while (stackPosition >= 0)
			{
				Top.Reset();
				--stackPosition;
			}
		}

		/// <summary>
		/// Throws when the stack is empty.
		/// </summary>
		public SerializationLengthInfo Top
		{
			get { return stack[stackPosition]; }
		}

		public SerializationLengthInfo Bottom
		{
			get { return stack[0]; }
		}

		/// <summary>
		/// Each serialization level opens one buffered send so nothing reaches the socket before
		/// its length is patched.
		/// </summary>
		void InternalPush(MetaFieldInfo field)
		{
			++stackPosition;
			if (stackPosition >= stack.Count)
			{
				SerializationLengthInfo newLevelInfo = new SerializationLengthInfo();
				stack.Add(newLevelInfo);
			}

			SerializationLengthInfo levelInfo = Top;
			levelInfo.Reset();
			levelInfo.LengthField = field;

			// Serializing only!
			if (purpose == StackPurpose.Serialization)
				Channel.StartBufferedSend();
		}

		void MarkSerializationStart()
		{
			MarkSerializationStart(0);
		}

		/// <summary>
		/// On deserialization the start is moved back over the already-read length field, since the
		/// length counts from the field start. For example position 6 and a 2 byte field give start
		/// 4.
		/// </summary>
		void MarkSerializationStart(int lengthFieldSize)
		{
			SerializationLengthInfo levelInfo = Top;
			int bufferStart = (int)Buffer.Position;

			if (purpose == StackPurpose.Deserialization)
				bufferStart -= lengthFieldSize;	// This is the start _before_ the length field.

			if (bufferStart < 0)
				throw new SerializationException("SerializationLengthStack::markSerialization("
					+ lengthFieldSize + ") resulting in a negative start position.");

			levelInfo.StartPosition = bufferStart;

			// De-Serializing only!
			if (purpose == StackPurpose.Deserialization)
				levelInfo.FillReceiveBuffer(Channel);
		}

		#region Members
		const	int				InvalidStackPosition = -1;
		IVisitor				visitor;
		List<SerializationLengthInfo> stack = new List<SerializationLengthInfo>();
		int						stackPosition;
		IDataChannel			channel;
		bool					currentlyPopping;
		StackPurpose			purpose;
		#endregion Members
	}

	public class SerializationLengthInfo
	{
		public const int InvalidPosition = -1;

		public SerializationLengthInfo()
		{
		}

		public MetaFieldInfo LengthField
		{
			get { return lengthField; }

			set { lengthField = value; }
		}

		public int StartPosition
		{
			get { return startPosition; }

			set { startPosition = value; }
		}

		/// <summary>
		/// This is the starting index of the length value to be set during popping.
		/// </summary>
		/// <param name="p">0 based start index in the output buffer.</param>
		public void SetLengthFieldPosition(int p)
		{
			lengthFieldPosition = p;
		}

		public bool HasBufferingStarted
		{
			get { return startPosition >= 0; }
		}

		// This is the final length value to be set as the LengthFieldValue
		public int LengthFieldValue
		{
			get { return lengthFieldValue; }

			set { lengthFieldValue = value; }
		}

		public void Reset()
		{
			lengthField = null;
			lengthFieldValue = 0;
			startPosition = InvalidPosition;
			lengthFieldPosition = InvalidPosition;
		}

		public void CalculateAndProcessLength(IVisitor visitor, IDataChannel channel)
		{
			// Both positions must be set, so only levels opened by PushLengthField and then Push
			// can compute a length.
			if ((startPosition == InvalidPosition) || (lengthFieldPosition == InvalidPosition))
				throw new SerializationException("Can't calculate serialization length without both the start and length field positions.");

			// For example start 4 and buffer position 30 give length 26.
			int lengthToSerialize = (int)channel.SendBuffer.Position - startPosition;
			SerializeLength(visitor, channel, lengthToSerialize);
		}

		public void SerializeLength(IVisitor visitor, IDataChannel channel, int length)
		{
			MemoryStream channelBuffer = channel.SendBuffer;

			// Length Field Position was saved by setSerializationLengthFieldPosition(), which is called
			// by pushSerializationLengthField()!!!
			channelBuffer.Position = lengthFieldPosition;

			// The length is truncated to the field type, so data over 255 bytes wraps in a byte
			// field and over 65535 in a UInt16 field.
			Type lengthType = LengthField.ActualFieldInfo.FieldType;
			if (lengthType == typeof(byte))
			{
				byte savedByte = (byte)length;
				visitor.Process8(LengthField, ref savedByte);
			}
			else if (lengthType == typeof(UInt16))
			{
				UInt16 savedUInt16 = (UInt16)length;
				visitor.Process16(LengthField, ref savedUInt16);
			}
			else // Length field type is assumed to be uint32.
			{
				uint savedUInt32 = (uint)length;
				visitor.Process32(LengthField, ref savedUInt32);
			}

			// Go to the end of the buffer before returning.
			channelBuffer.Position = channelBuffer.Length;

			// Distributing length could take this out of alignment.
			// Need to know its safe to reset the level (shouldn't be)
			// or allocate a new level for the distribution serialization
			Reset();
		}

		public void FillReceiveBuffer (IDataChannel channel)
		{
			int countToRead = LengthFieldValue;
			channel.FillReceiveBuffer(countToRead);
		}

		/// <summary>
		/// Reads the unread bytes into the buffer so that they are
		/// all contiguous for this length level.
		/// In some situations, the length fields may be nested several
		/// layers deep, in which case we read data as necessary into the buffer
		/// and update the length accordingly.  The program then can pop
		/// each of the level and there will always be sufficient data
		/// in the input buffer to continue.  This method returns the
		/// total number of unread bytes in the buffer for this level..
		/// </summary>
		/// <param name="channel">The data channel.</param>
		/// <returns>The number of unread bytes in the buffer for this level.</returns>
		public int GetUnreadByteCount(IDataChannel channel)
		{
			// For example length 26 with start 4 and read position 20 leaves 10 unread bytes.
			if ((startPosition == InvalidPosition) || (lengthFieldPosition == InvalidPosition))
				throw new SerializationException("Can't calculate the unread byte count without both the start and length field positions.");

			MemoryStream buffer = channel.ReceiveBuffer;
			int totalReadingLength = (int)buffer.Position - startPosition;
			int unreadByteCount = LengthFieldValue - totalReadingLength;
			return unreadByteCount;
		}

		#region Members
		MetaFieldInfo lengthField;
		int		lengthFieldValue;
		int		startPosition = InvalidPosition;
		int		lengthFieldPosition = InvalidPosition;
		#endregion Members
	}
}
