using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Runtime.Serialization;
using RallaVik.Common;



namespace RallaVik.Serialization
{
    /// <summary>
    /// Reads fields from a channel into visitable objects, one Process call per field. Multi-byte
    /// values are big-endian unless changed here or overridden per field through IsBigEndian.
    /// </summary>
    public class BinaryDeserializer : DebugToolVisitor, IDeserializer
    {
        /// <summary>
        /// Marks that no count field has been read for the next collection.
        /// </summary>
        const int UnspecifiedCount = -1;

        SerializationLengthStack lengthStack;
        bool bigEndian;
        IDataChannel channel;
        /// <summary>
        /// Type of the prototype whose header was already read; StartType skips it and its base
        /// types so their fields are not read twice.
        /// </summary>
        Type prototypeClass;
        /// <summary>
        /// Set by a CollectionCountField and consumed by the next ProcessCollection.
        /// </summary>
        int collectionCount = UnspecifiedCount;


        public BinaryDeserializer()
        {
            lengthStack = new SerializationLengthStack(StackPurpose.Deserialization);
            this.bigEndian = true;
        }

        public BinaryDeserializer(object context)
            : base(context)
        {
            lengthStack = new SerializationLengthStack(StackPurpose.Deserialization);
            this.bigEndian = true;
        }

        public bool IsBigEndian
        {
            get { return this.bigEndian; }
            set { this.bigEndian = value; }
        }

        public bool IsLittleEndian
        {
            get { return !this.bigEndian; }
            set { this.bigEndian = !value; }
        }

        protected IDataChannel Channel
        {
            get { return this.channel; }
            // Set the channel through this property so the length stack reads from the same
            // channel and reports to this visitor.
            set
            {
                this.channel = value;
                this.lengthStack.Channel = this.channel;
                this.lengthStack.Visitor = this;
            }
        }


        /// <summary>
        /// Two passes: the header is read into the prototype, which then builds the real object,
        /// whose remaining fields are read next.
        /// </summary>
        public IVisitable Deserialize(IDataChannel deserializationChannel, IVisitable prototype)
        {
            int savedIndent = this.IndentCount;
            try
            {
                this.Channel = deserializationChannel;
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DESERIALIZING Header Object:");
                }
                prototype.Reset();
                prototype.AcceptVisitor(this, null);
                
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DESERIALIZING Actual Object:");
                }

                IVisitable deserialized = prototype.ConstructFromThisPrototype();
                ISpecializedSerializable special = deserialized as ISpecializedSerializable;                
                if (special != null)
                {
                    special.Deserialize(this, deserializationChannel, this);
                }
                else
                {
                    // Fields of the prototype's type and its bases were read as the header;
                    // StartType skips them on this pass.
                    prototypeClass = prototype.GetType();
                    deserialized.AcceptVisitor(this, null);
                }

                return deserialized;
            }
            finally
            {
                collectionCount = UnspecifiedCount;
                prototypeClass = null;
                this.IndentCount = savedIndent;
                this.lengthStack.Reset();
                deserializationChannel.ReceiveBuffer.SetLength(0);
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("======================================");
                }

                DebugToolVisitor.Flush();
            }
        }


        public override bool WillWriteToFields
        {
            get { return true; }
        }


        public override bool WillReadFromFields
        {
            get { return false; }
        }


        /// <summary>
        /// Returns false for the prototype's own class, any base class and any interface it
        /// implements.
        /// </summary>
        public override bool StartType(Type type, MetaFieldInfo field)
        {
            if (prototypeClass != null && type.IsAssignableFrom(prototypeClass))
            {
                //avoid infinite recursion - empty type definitions.
                return false;
            }
            else
            {
                return base.StartType(type, field);
            }
        }

        
        public override void ProcessBoolean(MetaFieldInfo field, ref bool value)
        {
            // Past the end of an open length scope the field gets a default instead of being read,
            // so trailing fields may be absent.
            if (this.NeedBufferReadAndBufferEmpty())
            {
                value = false;
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DEFAULT bool " + field.Name + " = " + value);
                }
            }
            else
            {
                byte[] buffer = new byte[1];
                this.Receive(buffer, 0, buffer.Length);

                // Any non-zero byte reads as true.
                value = buffer[0] != 0 ? true : false;
                    
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("bool " + field.Name + " = " + value + " <= "
                        + StringTool.GetHex(buffer[0]));
                }
            }
        }

        
        public override void Process8(MetaFieldInfo field, ref byte value)
        {
            if (this.NeedBufferReadAndBufferEmpty())
            {
                value = 0;
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DEFAULT uint8 " + field.Name + " = " + value);
                }
            }
            else
            {
                byte[] buffer = new byte[1];
                this.Receive(buffer, 0, buffer.Length);
                value = buffer[0];
                    
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("uint8 " + field.Name + " = " + value + " <= "
                        + StringTool.GetHex(value));
                }
            }


            // This runs after both the read and the default path, so a missing length field pushes
            // a zero length.
            if (field.FieldPurpose == FieldPurpose.BufferSizeField)
            {
                lengthStack.PushLengthField(field, value, 1);
            }
            else if (field.FieldPurpose == FieldPurpose.CollectionCountField)
            {
                // Kept for the next collection only; ProcessCollection resets it after use.
                this.collectionCount = value;
            }
        }

        
        public override void Process16(MetaFieldInfo field, ref ushort value)
        {
            uint bytesAsUint;
            if (this.NeedBufferReadAndBufferEmpty())
            {
                value = 0;
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DEFAULT uint16 " + field.Name + " = " + value);
                }
            }
            else
            {
                byte[] buffer = new byte[2];
                this.Receive(buffer, 0, buffer.Length);
                
                // For example, bytes 0x01 0x02 give 258 big-endian and 513 little-endian.
                if (field.IsBigEndian(bigEndian))
                {
                    bytesAsUint = ((uint)buffer[0]) << 8;
                    bytesAsUint |= (uint)buffer[1];
                }
                else
                {
                    bytesAsUint = (uint)buffer[0];
                    bytesAsUint |= ((uint)buffer[1]) << 8;
                }
                value = (ushort)bytesAsUint;
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("uint16 " + field.Name + " = " + (int)value + " <= "
                        + StringTool.GetHex(buffer, buffer.Length));
                }
            }
            
            if (field.FieldPurpose == FieldPurpose.BufferSizeField)
            {
                lengthStack.PushLengthField(field, value, 2);
            }
            else if (field.FieldPurpose == FieldPurpose.CollectionCountField)
            {
                this.collectionCount = value;
            }
        }

        
        public override void Process32(MetaFieldInfo field, ref uint value)
        {
            if (this.NeedBufferReadAndBufferEmpty())
            {
                value = 0;
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DEFAULT uint32 " + field.Name + " = " + value);
                }
            }
            else
            {
                byte[] buffer = new byte[4];
                this.Receive(buffer, 0, buffer.Length);
                
                if (field.IsBigEndian(bigEndian))
                {
                    value = ((uint)buffer[0]) << 24;
                    value |= ((uint)buffer[1]) << 16;
                    value |= ((uint)buffer[2]) << 8;
                    value |= (uint)buffer[3];
                }
                else
                {
                    value = (uint)buffer[0];
                    value |= ((uint)buffer[1]) << 8;
                    value |= ((uint)buffer[2]) << 16;
                    value |= (((uint)buffer[3]) << 24);
                }
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("uint32 " + field.Name + " = " + value + " <= "
                        + StringTool.GetHex(buffer, buffer.Length));
                }
            }
            
            if (field.FieldPurpose == FieldPurpose.BufferSizeField)
            {
                // Values above int.MaxValue become negative here; for example, 0x80000000 gives
                // -2147483648.
                lengthStack.PushLengthField(field, (int)value, 4);
            }
            else if (field.FieldPurpose == FieldPurpose.CollectionCountField)
            {
                // A negative count is ignored by ProcessCollection, which then reads the count
                // through the field itself.
                this.collectionCount = (int)value;
            }
        }

        
        /// <summary>
        /// Unlike the narrower widths, a 64-bit field is never taken as a length or a count.
        /// </summary>
        public override void Process64(MetaFieldInfo field, ref ulong value)
        {
            if (this.NeedBufferReadAndBufferEmpty())
            {
                value = 0;
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DEFAULT uint64 " + field.Name + " = " + value);
                }
            }
            else
            {
                byte[] buffer = new byte[8];
                this.Receive(buffer, 0, buffer.Length);
                
                if (field.IsBigEndian(bigEndian))
                {
                    value = ((ulong)buffer[0]) << 56;
                    value |= ((ulong)buffer[1]) << 48;
                    value |= ((ulong)buffer[2]) << 40;
                    value |= ((ulong)buffer[3]) << 32;
                    value |= ((ulong)buffer[4]) << 24;
                    value |= ((ulong)buffer[5]) << 16;
                    value |= ((ulong)buffer[6]) << 8;
                    value |= (ulong)buffer[7];
                }
                else
                {
                    value = (ulong)buffer[0];
                    value |= ((ulong)buffer[1]) << 8;
                    value |= ((ulong)buffer[2]) << 16;
                    value |= ((ulong)buffer[3]) << 24;
                    value |= ((ulong)buffer[4]) << 32;
                    value |= ((ulong)buffer[5]) << 40;
                    value |= ((ulong)buffer[6]) << 48;
                    value |= ((ulong)buffer[7]) << 56;
                }
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("uint64 " + field.Name + " = " + value + " <= "
                        + StringTool.GetHex(buffer, buffer.Length));
                }
            }
        }

        
        public override void ProcessString(MetaFieldInfo field, ref string value)
        {
            if (this.NeedBufferReadAndBufferEmpty())
            {
                value = string.Empty;
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DEFAULT string " + field.Name + " = ''");
                }
                return;
            }
                
            // A fixed size reads exactly that many bytes; any zero bytes inside are decoded with
            // the rest.
            if (field.ByteSize > 0)
            {
                byte[] buffer = new byte[field.ByteSize];
                this.Receive(buffer, 0, buffer.Length);
                value = Encoding.UTF8.GetString(buffer, 0, buffer.Length);

                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("string " + field.Name + " = '" + value + "' <= "
                        + StringTool.GetHex(buffer, buffer.Length));
                }
            }
            else
            {
                // With no fixed size the string ends at a zero byte. A failed or short read also
                // ends it, without an exception, because Channel.Receive is called directly here.
                byte[] buffer = new byte[1];
                MemoryStream builder = new MemoryStream();
                do
                {
                    int readResult = this.Channel.Receive(buffer, 0, buffer.Length);
                    if (readResult == 1 && buffer[0] != 0)
                    {
                        builder.WriteByte(buffer[0]);
                    }
                    else
                    {
                        buffer[0] = 0;
                    }
                } while (buffer[0] != 0);
                value = Encoding.UTF8.GetString(builder.ToArray());

                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("string " + field.Name + " = '" + value + "'");
                }
            }
        }

        
        public override void ProcessBuffer(MetaFieldInfo field, MemoryStream buffer)
        {
            int expectedSize = 0;

            // Cleared first so the default path leaves an empty buffer.
            buffer.SetLength(expectedSize);
            if (this.NeedBufferReadAndBufferEmpty())
            {
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DEFAULT Buffer " + field.Name + " = EMPTY");
                }
                return;
            }

            
            // Size precedence: the field's fixed size, then the unread bytes of the innermost
            // length scope, then the marker values. An expectedSize of 0 makes Receive throw.
            if (field.ByteSize > 0)
            {
                buffer.SetLength(expectedSize=field.ByteSize);
                // SetLength has grown the stream, so its underlying array holds at least ByteSize
                // bytes to receive into.
                this.Receive(buffer.GetBuffer(), 0, field.ByteSize);
            }
            else if (lengthStack.Count > 0)
            {
                expectedSize = lengthStack.Top.GetUnreadByteCount(Channel);
                buffer.SetLength(expectedSize);
                this.Receive(buffer.GetBuffer(), 0, expectedSize);
            }
            else if (field.ByteSize == MetaFieldInfo.UseRemainingBuffer)
            {
                expectedSize = (int)Channel.ReceiveBuffer.Length;
                buffer.SetLength(expectedSize);
                this.Receive(buffer.GetBuffer(), 0, expectedSize);
            }
            else if (field.ByteSize == MetaFieldInfo.UseExistingBufferCapacity)
            {
                expectedSize = buffer.Capacity;
                buffer.SetLength(expectedSize);
                byte[] bufferAsArray = buffer.GetBuffer();
                this.Receive(bufferAsArray, 0, expectedSize);
            }
            else
            {
                throw new SerializationException(
                    "Missing a length specification for the " + field.Name + " buffer field.");
            }
                
            if (DebugToolVisitor.IsPrinting)
            {
                byte[] bufferAsArray = buffer.GetBuffer();
                // Only the first 100 bytes are printed for longer buffers.
                if (buffer.Length < 100)
                {
                    this.Print("Buffer[" + buffer.Length + "] " + field.Name + ": "
                        + StringTool.GetHex(bufferAsArray, (int)buffer.Length));
                }
                else
                {
                    this.Print("Buffer[" + buffer.Length + "] " + field.Name + ": "
                        + StringTool.GetHex(bufferAsArray, 100) + ".S.");
                }
            }
        }

        
        public override void ProcessCollection(CollectionFieldInfo field, object parent, IList list)
        {
            if (this.NeedBufferReadAndBufferEmpty())
            {
                list.Clear();
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DEFAULT " + field.Name + "[] EMPTY");
                }
                return;
            }

            
            // Shadows the field; the field only supplies the value.
            int collectionCount = 0;
            ObjectFieldInfo pretendObjectField;
            pretendObjectField = new ObjectFieldInfo(field.DeclaringType, field.Name, field.CollectablePrototype);

            // A count read earlier by a count field wins and is used up; otherwise the collection
            // reads its own count.
            if (this.collectionCount >= 0)
            {
                collectionCount = this.collectionCount;
                this.collectionCount = UnspecifiedCount;
            }
            else
            {
                field.ProcessCollectionCount(this, ref collectionCount);
            }

            if (DebugToolVisitor.IsPrinting)
            {
                this.Print(field.Name + "[" + collectionCount + "]");
            }

            this.IncreaseIndent();
            for (int i = 0; i < collectionCount; i++)
            {
                // Stops early when a length scope runs out, leaving fewer elements than the count
                // said.
                if (this.NeedBufferReadAndBufferEmpty())
                {
                    break;
                }

                IVisitable element = null;

                if (DebugToolVisitor.IsPrinting)
                {
                    pretendObjectField.SetName(field.Name
                        + "[" + i + "] Count=" + collectionCount);
                }

                // Each element is read as an object reference through a field built from the
                // collection's element prototype.
                this.ProcessObjectReference(pretendObjectField, parent, ref element);

                // An element of the wrong type aborts the read with an exception rather than being
                // skipped.
                if (field.CollectableType.IsAssignableFrom(element.GetType()))
                {
                    list.Add(element);
                }
                else
                {
                    throw new RallaVikException("The " + field.Name + " list field"
                        + " can't add a " + element.GetType().Name
                        + " instance since a " + field.CollectableType.Name
                        + " is required.");
                }

                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print(element.GetType().Name + " "
                        + pretendObjectField.Name + " deserialized.");
                }
            }
            this.DecreaseIndent();
        }

        
        public override void ProcessObjectReference(ObjectFieldInfo field,
            object parent, ref IVisitable visitable)
        {
            // Null until built, so a failure during the read leaves the reference null.
            visitable = null;
            if (DebugToolVisitor.IsPrinting)
            {
                this.Print(field.FieldType.Name + " " + field.Name + ":");
            }
            // Saved and restored in the finally block because references nest and each level sets
            // its own prototype class.
            Type savedPrototypeClass = prototypeClass;

            IncreaseIndent();
            try
            {
                IVisitable prototype = field.Prototype;
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DESERIALIZING Header Object:");
                }
                // The field's prototype is shared, so it is reset and given the current parent
                // before each header read.
                prototype.Reset();
                // Cleared so an outer prototype's type does not hide this header's fields.
                prototypeClass = null;
                prototype.SetParent(parent);

                ISpecializedSerializable special = prototype as ISpecializedSerializable;
                if (special != null)
                {
                    special.Deserialize(this, this.Channel, this);
                }
                else
                {
                    prototype.AcceptVisitor(this, null);
                }

                visitable = prototype.ConstructFromThisPrototype();
                // When the prototype builds an object of its own type, the header already was the
                // whole object and nothing more is read.
                if (visitable.GetType() != prototype.GetType())
                {
                    if (DebugToolVisitor.IsPrinting)
                    {
                        this.Print("DESERIALIZING Actual Object:");
                    }

                    special = visitable as ISpecializedSerializable;
                    if (special != null)
                    {
                        special.Deserialize(this, this.Channel, this);
                    }
                    else
                    {
                        prototypeClass = prototype.GetType();
                        visitable.AcceptVisitor(this, field);
                    }
                }
            }
            finally
            {
                prototypeClass = savedPrototypeClass;
                DecreaseIndent();
            }
        }

        
        public override void ProcessObject(ObjectFieldInfo field, object parent, IVisitable visitable)
        {
            Type savedPrototypeClass = prototypeClass;
            ISpecializedSerializable special = visitable as ISpecializedSerializable;
                
            if (DebugToolVisitor.IsPrinting)
            {
                this.Print(visitable.GetType().Name + " " + field.Name);
            }

            IncreaseIndent();

            if (special != null)
            {
                special.Deserialize(this, this.Channel, this);
            }
            else
            {
                // Cleared so fields of the nested object are not skipped because of an outer
                // prototype's type.
                prototypeClass = null;
                visitable.SetParent(parent);
                visitable.AcceptVisitor(this, field);
            }

            DecreaseIndent();
            prototypeClass = savedPrototypeClass;
        }

        
        public override void ProcessDateTime(MetaFieldInfo field, ref DateTime dateTime)
        {
            if (this.NeedBufferReadAndBufferEmpty())
            {
                dateTime = DateTime.MinValue;
                if (DebugToolVisitor.IsPrinting)
                {
                    this.Print("DEFAULT DateTime " + field.Name + " = " + dateTime);
                }
                return;
            }

            
            int year, month, day, hour, minute, second, millisecond;
            // Nine bytes: two for the year, one each for month, day, hour, minute and second, two
            // for milliseconds. Little-endian reverses the whole sequence.
            byte[] buffer = new byte[9];
            this.Receive(buffer, 0, buffer.Length);
                
            if (field.IsBigEndian(bigEndian))
            {
                year = buffer[0] << 8;
                year |= buffer[1];
                month = buffer[2];
                day = buffer[3];
                hour = buffer[4];
                minute = buffer[5];
                second = buffer[6];
                // For example, bytes 0x01 0xF4 give 500 milliseconds.
                millisecond = (buffer[7] << 8) | buffer[8];
            }
            else
            {
                millisecond = buffer[0] | (buffer[1] << 8);
                second = buffer[2];
                minute = buffer[3];
                hour = buffer[4];
                day = buffer[5];
                month = buffer[6];
                year = buffer[7];
                year |= buffer[8] << 8;
            }
            // Out-of-range parts, such as month 0 or 1000 milliseconds, give DateTime.MinValue,
            // the same as a missing field.
            try
            {
                dateTime = new DateTime(year, month, day, hour, minute, second, millisecond);
            }
            catch (Exception)
            {
                dateTime = DateTime.MinValue;
            }

            if (DebugToolVisitor.IsPrinting)
            {
                this.Print("DateTime " + field.Name + " = " + dateTime
                    + " <= " + StringTool.GetHex(buffer, buffer.Length));
            }
        }

        
        public override void StartSerializationLength(MetaFieldInfo field)
        {
            // Opens a length scope; fields read until the matching End call count against it.
            lengthStack.Push(field);
        }

        
        public override void EndSerializationLength(MetaFieldInfo field)
        {
            lengthStack.Pop(field);
        }

        
        protected bool NeedBufferReadAndBufferEmpty()
        {
            // True only inside a length scope whose buffering has started and whose receive buffer
            // is fully read.
            return 
                (!lengthStack.IsEmpty &&
                lengthStack.Bottom.HasBufferingStarted &&
                Channel.ReceiveBuffer.Position >= Channel.ReceiveBuffer.Length);
        }

        /// <summary>
        /// Reads exactly count bytes or throws; a zero count is refused.
        /// </summary>
        protected void Receive(byte[] data, int offset, int count)
        {
            if (count == 0)
            {
                throw new SerializationException("A zero size buffer read was requested.");
            }

            int readActual = Channel.Receive(data, offset, count);
            if (readActual != count)
            {
                throw new SerializationException(readActual
                    + " bytes were read, but " + count
                    + " bytes were expected.");
            }
        }

    }
}
