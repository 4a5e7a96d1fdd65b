using System.Text;
using System.Runtime.Serialization;
using System;
using System.Collections;
using System.IO;

using RallaVik.Common;

namespace RallaVik.Serialization
{
	/// <summary>
	/// Visitor that writes each visited field straight to an IDataChannel, big-endian by default
	/// unless a field overrides its byte order.
	/// </summary>
	public class BinarySerializer : DebugToolVisitor, ISerializer
	{
		public BinarySerializer()
		{
			lengthStack = new SerializationLengthStack(StackPurpose.Serialization);
			bigEndian = true;
			buffered = true;
		}

		public BinarySerializer(object context)
		: base(context)
		{
			lengthStack = new SerializationLengthStack(StackPurpose.Serialization);
			bigEndian = true;
			buffered = true;
		}
		
		#region Data
		
		SerializationLengthStack lengthStack;
		bool bigEndian;
		bool buffered;
		IDataChannel channel;
		
		#endregion
		#region Public Properties

		public bool IsBigEndian
		{
			get{ return bigEndian; }
			set{ bigEndian = value; }
		}
		
		public bool IsLittleEndian
		{
			get{ return !bigEndian; }
			set{ bigEndian = !value; }
		}
		
		public bool IsBuffered
		{
			get{ return buffered; }
			set{ buffered = value; }
		}
		#endregion
		#region Protected Properties

		/// <summary>
		/// Setting the channel also rebinds the length stack, which must write its length fields to
		/// the same channel.
		/// </summary>
		protected IDataChannel Channel
		{
			get{ return channel; }
			set
			{
				channel = value;
				lengthStack.Channel = channel;
				lengthStack.Visitor = this;
			}
		}
		#endregion

		#region Non-inherited Methods
		
		public void Serialize(IVisitable visitable, IDataChannel dataChannel)
		{
			int indent = IndentCount;
			
			try
			{
				if(IsPrinting)
					Print("SERIALIZING:");
				Channel = dataChannel;
				// The send buffer is emptied before every object, so each call produces exactly
				// one message.
				Channel.SendBuffer.SetLength(0);
				
				lengthStack.Reset();
				if(IsBuffered)
					Channel.StartBufferedSend();
				
				// This is a special case for exchanging binary data that does
				// not have the standard structure of a SerializationLength field
				// followed by data of the declared size.
				if(visitable is ISpecializedSerializable)
					((ISpecializedSerializable)visitable).Serialize(this, dataChannel, this);
				else
					visitable.AcceptVisitor(this, null);
				
				if(IsBuffered)
					Channel.EndBufferedSend();
				// Every StartSerializationLength must have a matching EndSerializationLength
				// within one object; otherwise this throws.
				if(lengthStack.Count != 0)
					throw new SerializationException("The length stack is non-zero ("+lengthStack.Count+") at the end of an object serialization.");
			}
			catch
			{
				// The indent is restored so that a failed serialization does not skew the debug
				// output of later ones.
				IndentCount = indent;
				throw;
			}
			finally
			{
				if(IsPrinting)
					Print("======================================");
				DebugToolVisitor.Flush();
			}
		}

		#endregion

		#region Implementation of IVisitor
		
		public override bool WillWriteToFields
		{	get{ return false;  } }

		public override bool WillReadFromFields
		{	get{ return true;  } }
		
		public override void ProcessBoolean(MetaFieldInfo field, ref bool value)
		{
			byte bValue = value? (byte)1 : (byte)0;
			if(IsPrinting)
			{
				string strValue = value? "yes" : "no";
				Print("bool "+field.Name+" = "+strValue+" => "+StringTool.GetHex(bValue));
			}
			byte[] buffer = new byte[]{ bValue };
			channel.Send(buffer, 0, buffer.Length);
		}
		public override void Process8(MetaFieldInfo field, ref byte value)
		{
			// A size field's value is recorded on the length stack so that the later length
			// handling can check it or fill it in.
			if(field.FieldPurpose == FieldPurpose.BufferSizeField)
				lengthStack.PushLengthField(field, value, 1);
			if(IsPrinting)
				Print("uint8 "+field.Name+" = "+value+" => "+StringTool.GetHex(value));
			byte[] buffer = new byte[]{ value };
			channel.Send(buffer, 0, buffer.Length);
		}
		public override void Process16(MetaFieldInfo field, ref ushort value)
		{
			if(field.FieldPurpose == FieldPurpose.BufferSizeField)
				lengthStack.PushLengthField(field, value, 2);
			byte[] buffer = new byte[2];
			// The field's own byte order wins, and the serializer's setting is only the default.
			// For example, 0x1234 is sent as 12 34 big-endian and 34 12 little-endian.
			if(field.IsBigEndian(bigEndian))
			{
				buffer[0] = (byte)((value >> 8) & 0xFF);
				buffer[1] = (byte)(value & 0xFF);
			}
			else
			{
				buffer[0] = (byte)(value & 0xFF);
				buffer[1] = (byte)((value >> 8) & 0xFF);
			}
			if(IsPrinting)
				Print("uint16 "+field.Name+" = "+value+" => "+StringTool.GetHex(buffer, buffer.Length));
			channel.Send(buffer, 0, buffer.Length);
		}
		public override void Process32(MetaFieldInfo field, ref uint value)
		{
			// The cast to int turns values above int.MaxValue negative.
			if(field.FieldPurpose == FieldPurpose.BufferSizeField)
				lengthStack.PushLengthField(field, (int)value, 4);
			byte[] buffer = new byte[4];
			if(field.IsBigEndian(bigEndian))
			{
				buffer[0] = (byte)((value >> 24) & 0xFF);
				buffer[1] = (byte)((value >> 16) & 0xFF);
				buffer[2] = (byte)((value >> 8) & 0xFF);
				buffer[3] = (byte)(value & 0xFF);
			}
			else
			{
				buffer[0] = (byte)(value & 0xFF);
				buffer[1] = (byte)((value >> 8) & 0xFF);
				buffer[2] = (byte)((value >> 16) & 0xFF);
				buffer[3] = (byte)((value >> 24) & 0xFF);
			}
			if(IsPrinting)
				Print("uint32 "+field.Name+" = "+value+" => "+StringTool.GetHex(buffer, buffer.Length));
			channel.Send(buffer, 0, buffer.Length);
		}
		public override void Process64(MetaFieldInfo field, ref ulong value)
		{
			byte[] buffer = new byte[8];
			if(field.IsBigEndian(bigEndian))
			{
				buffer[0] = (byte)((value >> 56) & 0xFF);
				buffer[1] = (byte)((value >> 48) & 0xFF);
				buffer[2] = (byte)((value >> 40) & 0xFF);
				buffer[3] = (byte)((value >> 32) & 0xFF);
				buffer[4] = (byte)((value >> 24) & 0xFF);
				buffer[5] = (byte)((value >> 16) & 0xFF);
				buffer[6] = (byte)((value >> 8) & 0xFF);
				buffer[7] = (byte)(value & 0xFF);
			}
			else
			{
				buffer[0] = (byte)(value & 0xFF);
				buffer[1] = (byte)((value >> 8) & 0xFF);
				buffer[2] = (byte)((value >> 16) & 0xFF);
				buffer[3] = (byte)((value >> 24) & 0xFF);
				buffer[4] = (byte)((value >> 32) & 0xFF);
				buffer[5] = (byte)((value >> 40) & 0xFF);
				buffer[6] = (byte)((value >> 48) & 0xFF);
				buffer[7] = (byte)((value >> 56) & 0xFF);
			}
			if(IsPrinting)
				Print("uint64 "+field.Name+" = "+value+" => "+StringTool.GetHex(buffer, buffer.Length));
			channel.Send(buffer, 0, buffer.Length);
		}
		public override void ProcessString(MetaFieldInfo field, ref string value)
		{
			// A null string is written as an empty one.
			if(value == null) value = string.Empty;

			if(field.ByteSize > 0)
			{	// If we have a determined length, use it!
				int length = value.Length;
				// Truncate if the string is too long, counting its UTF-8 bytes.
				if(length > field.ByteSize)
					length = field.ByteSize;
				while(Encoding.UTF8.GetByteCount(value.Substring(0, length)) > field.ByteSize)
					--length;
				byte[] buffer = new byte[field.ByteSize];
				length = Encoding.UTF8.GetBytes(value, 0, length, buffer, 0);
				// Pad with NULs if the string is too short.
				for(int i=length; i < field.ByteSize; ++i)
					buffer[i] = 0;
				if(IsPrinting)
					Print("string "+field.Name+" = '"+value+"' => "+StringTool.GetHex(buffer, buffer.Length));
				// The whole declared size is sent, padding included, as the reader takes that many
				// bytes.
				channel.Send(buffer, 0, buffer.Length);
			}
			else
			{	// Otherwise, add a terminating NUL (this will waste space under URT).
				// The UTF-8 bytes of the string, then the NUL terminator.
				byte[] buffer = Encoding.UTF8.GetBytes(value + "\0");
				if(IsPrinting)
					Print("string "+field.Name+" = '"+value+"' => "+StringTool.GetHex(buffer, buffer.Length));
				channel.Send(buffer, 0, buffer.Length);
			}
		}
		public override void ProcessBuffer(MetaFieldInfo field, MemoryStream buffer)
		{
			if(field.ByteSize > 0)
			{	// If we have a determined length, use it!
				// The buffer is cut to, or padded with NULs up to, ByteSize. For example, 3 bytes
				// into a 5-byte field send 3 data bytes and 2 NULs.
				int sendLength =(int)buffer.Length;
				// Truncate if the buffer is too big.
				if(sendLength > field.ByteSize)
					sendLength = field.ByteSize;
				int trailingBytes = field.ByteSize - sendLength;
				// GetBuffer returns the whole underlying array, which may be longer than Length,
				// so only the first Length or sendLength bytes are sent.
				byte[] bytes = buffer.GetBuffer();
				if(IsPrinting)
				{
					Print("Buffer "+field.Name+" => "+StringTool.GetHex(bytes, bytes.Length));
					Print("("+trailingBytes+" trailing NUL bytes)");
				}
				channel.Send(bytes, 0, sendLength);
				if(trailingBytes > 0)
				{	// Send the NUL padding if the buffer was too short.
					byte[] nuls = new byte[trailingBytes];
					channel.Send(nuls, 0, trailingBytes);
				}
			}
			else
			{
				byte[] bytes = buffer.GetBuffer();
				if(IsPrinting)
				{	// Limit how much of the buffer we print out, in case it's a very large one.
					if(buffer.Length < 100)
						Print("Buffer "+field.Name+" => "+StringTool.GetHex(bytes, bytes.Length));
					else
						Print("Buffer "+field.Name+" => "+StringTool.GetHex(bytes, 100)+".D.");
				}
				channel.Send(bytes, 0, (int)buffer.Length);
			}
		}
		
		public override void ProcessCollection(CollectionFieldInfo field, object parent, IList list)
		{
			if(IsPrinting)
				Print(field.Name+": "+list.Count+" entries.");
			IncreaseIndent();
			int count = list.Count;
			// The count goes through the field so that it is written in the count field's own
			// format before the elements.
			field.ProcessCollectionCount(this, ref count);

			ObjectFieldInfo objectField = new ObjectFieldInfo(field.DeclaringType, field.Name);
		
			for(int i=0; i<list.Count; ++i)
			{
				IVisitable visitable = (IVisitable)list[i];
				if(IsPrinting)
				{
					// Renaming the field only matters for debug printing; the bytes sent are the
					// same.
					objectField.SetName(field.Name + "[" + i + "]");
				}
				ProcessObjectReference(objectField, parent, ref visitable);
			}
			DecreaseIndent();
		}

		public override void ProcessObjectReference(ObjectFieldInfo field, object parent, ref IVisitable visitable)
		{
			// Nulls cannot be encoded, so they are rejected instead of being skipped.
			if(visitable == null)
				throw new NotSupportedException("Null object reference fields not supported.");
			ProcessObject(field, parent, visitable);
		}
		
		/// <summary>
		/// Visits an object, x. This is done when the value being visited represents
		/// a class or structure which consists of a variable number of fields that
		/// the visitor needs to get access to. The visitor receives this message before
		/// receiving the message that one of the x's fields is to be visited.
		/// </summary>
		/// <param name="field">Description of the field x, with type information of x.</param>
		/// <param name="parent">The parent object (this is a convenience. It can be null).</param>
		/// <param name="visitable">The visitable object being visited.</param>

		public override void ProcessObject(ObjectFieldInfo field, object parent, IVisitable visitable)
		{
			if(visitable is ISpecializedSerializable)
				((ISpecializedSerializable)visitable).Serialize(this, Channel, this);
			else
				visitable.AcceptVisitor(this, field);
		}

		public override void ProcessDateTime(MetaFieldInfo field, ref DateTime dateTime)
		{
			// Always 9 bytes: a 2-byte year, month, day, hour, minute and second as single bytes,
			// then a 2-byte millisecond. Little-endian reverses the whole sequence.
			byte[] buffer = new byte[9];
			if(field.IsBigEndian(bigEndian))
			{
				buffer[0] = (byte)((dateTime.Year >> 8) & 0xFF);
				buffer[1] = (byte)(dateTime.Year & 0xFF);
				buffer[2] = (byte)dateTime.Month;
				buffer[3] = (byte)dateTime.Day;
				buffer[4] = (byte)dateTime.Hour;
				buffer[5] = (byte)dateTime.Minute;
				buffer[6] = (byte)dateTime.Second;
				buffer[7] = (byte)((dateTime.Millisecond >> 8) & 0xFF);
				buffer[8] = (byte)(dateTime.Millisecond & 0xFF);
			}
			else
			{
				buffer[0] = (byte)(dateTime.Millisecond & 0xFF);
				buffer[1] = (byte)((dateTime.Millisecond >> 8) & 0xFF);
				buffer[2] = (byte)dateTime.Second;
				buffer[3] = (byte)dateTime.Minute;
				buffer[4] = (byte)dateTime.Hour;
				buffer[5] = (byte)dateTime.Day;
				buffer[6] = (byte)dateTime.Month;
				buffer[7] = (byte)(dateTime.Year & 0xFF);
				buffer[8] = (byte)((dateTime.Year >> 8) & 0xFF);
			}
			if(IsPrinting)
				Print("DateTime "+field.Name+" = "+dateTime+" => "+StringTool.GetHex(buffer, buffer.Length));
			channel.Send(buffer, 0, buffer.Length);
		}

		public override void StartSerializationLength(MetaFieldInfo field)
		{
			lengthStack.Push(field);
		}
		
		public override void EndSerializationLength(MetaFieldInfo field)
		{
			lengthStack.Pop(field);
		}
		#endregion
	}
}
