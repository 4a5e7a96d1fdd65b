using RallaVik.Common;
using RallaVik.Serialization;
using System;
using System.IO;

namespace RallaVik.Data.Messages
{
    /// <summary>
    /// A message carrying one chunk of a larger block of transferred data.
    /// </summary>
    internal class DataChunkMessage : MetaMessage
    { 
        #region primary

        /// <summary>
        /// Create an un-serialized message to have the serialization architecture deserialize into.
        /// </summary>
        public DataChunkMessage()
        {
            // Must match the value the ConstructFromThisPrototype() switch maps to
            // DataChunkMessageType.
            this.TypeID = (uint)MetaObjectType.DataChunkMessageType;
        }

        /// <summary>
        /// The position of this chunk within the whole of the transferred data.
        /// </summary>
        public UInt32 StartPosition
        {
            get { return startPosition; }
            set { startPosition = value; }
        }
        public UInt32 TotalDataSize
        {
            get { return totalDataSize; }
            set { totalDataSize = value; }
        }
        public MemoryStream DataChunk
        {
            get { return dataChunk; }
            set { dataChunk = value; }
        }
        /// <summary>
        /// Overridden base class method - compares with this instance to see if they are fundamentally equal in
        /// their values of instance member vars.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == null)
                return false;

            if (GetType() != o.GetType())
                return false;

            var typedO = (DataChunkMessage)o;

            if (startPosition != typedO.startPosition)
                return false;

            if (totalDataSize != typedO.totalDataSize)
                return false;

            // Chunks are compared by content through StreamTool, not by stream reference.
            if (!StreamTool.Equals(dataChunk, typedO.dataChunk))
                return false;

            return base.Equals(typedO);
        }
        /// <summary>
        /// Overridden base class method - look at all the numeric values of member instance vars to compute a hashcode for this instance.
        /// This is very important to the function correctiveness of HashCode-dependent sets and maps.
        /// </summary>
        public override int GetHashCode()
        {
            int hashcode = startPosition.GetHashCode();
            hashcode ^= totalDataSize.GetHashCode();
            // Hashes the chunk bytes, matching the content comparison in Equals.
            hashcode ^= StreamTool.GetByteArrayHashCode(dataChunk);
            hashcode ^= base.GetHashCode();
            return hashcode;
        }
        /// <summary>
        /// Examine this object during serialization using the Visitor pattern.
        /// At this level we are dealing with bits and bytes, and so using virtual
        /// functions such as Visit(string x) would be meaningless.  At this point
        /// in processing a MetaObject the argument to visit() is really going to be
        /// the whole body of bits and bytes going across the wire.  The name of the field
        /// passed to the visit function is then the name of the message to be processed,
        /// not the field name.  The type info passed around ensures that bit-twiddling
        /// is done correctly.
        /// </summary>
        public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (visitor.StartType(typeof(DataChunkMessage), field))
            {
                base.AcceptVisitor(visitor, null);

                visitor.Process32(MetaInfo.START_POSITION, ref startPosition);
                visitor.Process32(MetaInfo.TOTAL_DATA_SIZE, ref totalDataSize);
                // The stream is passed, not by ref, so deserialization fills the existing
                // dataChunk instance, which must not be null.
                visitor.ProcessBuffer(MetaInfo.DATA_CHUNK, dataChunk);

                if (GetType() == typeof(DataChunkMessage))
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);

                visitor.EndType(typeof(DataChunkMessage), field);
            }
        }
        /// <summary>
        /// Reaches 99 for the last chunk and returns 100 only when TotalDataSize is 0. For example,
        /// StartPosition 500, a 500-byte chunk and a total of 2000 give 1000 / 2000 * 99 = 49.5.
        /// </summary>
        public decimal PercentageComplete
        {
            get
            {
                if(TotalDataSize != 0)
                {
                    // Adding a uint and a long gives a long, so StartPosition plus the chunk
                    // length cannot overflow here.
                    decimal totalStreamDataKnowledge = StartPosition + DataChunk.Length;
                    return totalStreamDataKnowledge / (decimal)TotalDataSize * 99;
                }
                else
                {
                    return 100;
                }
            }
        }
        #endregion

        #region MetaInfo
        internal class MetaInfo : MetaMessage.MetaInfo
        {
            /// <summary>
            /// Only sub-classes are instantiated.  This class is just a library of related static constants.
            /// </summary>
            public MetaInfo() { }

            public static readonly MetaFieldInfo START_POSITION = new MetaFieldInfo(typeof(DataChunkMessage),
                "startPosition", FieldPurpose.Normal, 0);

            public static readonly MetaFieldInfo TOTAL_DATA_SIZE = new MetaFieldInfo(typeof(DataChunkMessage),
                "totalDataSize", FieldPurpose.Normal, 0);

            public static readonly MetaFieldInfo DATA_CHUNK = new MetaFieldInfo(typeof(DataChunkMessage),
                "dataChunk", FieldPurpose.Normal, 0);
        }
        #endregion

        #region secondary
        /// The starting position in an overall stream of data and a block of data are needed.
        uint startPosition = 0;
        uint totalDataSize = 0;
        /// <summary>
        /// Starts as an empty stream so ProcessBuffer and PercentageComplete have a stream to work
        /// on.
        /// </summary>
        MemoryStream dataChunk = new MemoryStream();
        #endregion
    }
}
