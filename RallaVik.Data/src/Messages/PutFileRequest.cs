/*
 * Request that opens a file upload, carrying the portable file name, the chunk size and the
 * expected modification time. PutFileConversation.Start fills these from its RemoteFile and the
 * connection settings, then streams the data in DataChunkMessages. The visitor serializes the
 * three fields after the base fields as a string, a 32-bit value and a DateTime.
 */
namespace RallaVik.Data.Messages
{
	using System;
	using RallaVik.Serialization;

    internal class PutFileRequest: MetaMessage
	{
        private string fileName;
        /// <summary>
        /// PutFileConversation also uses this size as the read length for each DataChunkMessage it
        /// sends.
        /// </summary>
        private uint chunkSize;
        /// <summary>
        /// PutFileConversation treats DateTime.MinValue as having no expectation when it decides
        /// whether a failure means the file was modified externally.
        /// </summary>
        private DateTime expectedModificationTime;

        public PutFileRequest()
            : base()
        {
            TypeID = (uint)MetaObjectType.PutFileRequestType;
        }
        
        ///<summary>
        ///  FileName of file to copy to the server.
        ///</summary>
        public string FileName
        {
            get
            { return (fileName); }

            set
            { fileName = value; }
        }

        ///<summary>
        ///  Maximum number of file characters in the FileChunk.
        ///</summary>
        public uint ChunkSize
        {
            get
            { return (chunkSize); }

            set
            { chunkSize = value; }
        }

        ///<summary>
        ///  Expected last modification time.
        ///</summary>
        public DateTime ExpectedModificationTime
        {
            get
            { return (expectedModificationTime); }

            set
            { expectedModificationTime = value; }
        }

        public override bool Equals(object o)
        {			
            if (o == null)
            {
                return false;
            }

            if (this.GetType() != o.GetType())
            {
                return false;
            }

            PutFileRequest that = (PutFileRequest)o;
            
            // String inequality compares the text, so equal names held in different string
            // instances still match.
            if (this.fileName != that.fileName)
            {
                return false;
            }

            if (this.chunkSize != that.chunkSize)
            {
                return false;
            }

            if (this.expectedModificationTime != that.expectedModificationTime)
            {
                return false;
            }

            return base.Equals(that);
        }

        public override int GetHashCode() 
        {
            // A null name contributes 0, so it is never dereferenced; the other fields and the
            // base hash are then XORed in.
            int hash = (fileName == null ? 0 : fileName.GetHashCode());
            hash ^= chunkSize.GetHashCode();
            hash ^= expectedModificationTime.GetHashCode();

            hash ^= base.GetHashCode();

            return (hash);
        }

        public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
        {
            if (visitor.StartType(typeof(PutFileRequest), field))
            {
                base.AcceptVisitor(visitor, null);

                visitor.ProcessString(MetaInfo.FILE_NAME, ref fileName);
                visitor.Process32(MetaInfo.CHUNK_SIZE, ref chunkSize);
                visitor.ProcessDateTime(MetaInfo.EXPECTED_MODIFICATION_TIME, ref expectedModificationTime);

                // Closes the body length only for the exact type, not when a derived type calls
                // this method.
                if (GetType() == typeof(PutFileRequest))
                {
                    visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
                }

                visitor.EndType(typeof(PutFileRequest), field);
            }
        }
  
        internal class MetaInfo: MetaMessage.MetaInfo
        {
            public MetaInfo()
            {
            }

            public static readonly MetaFieldInfo FILE_NAME = new MetaFieldInfo(typeof(PutFileRequest), "fileName", FieldPurpose.Normal, 0);
            public static readonly MetaFieldInfo CHUNK_SIZE = new MetaFieldInfo(typeof(PutFileRequest), "chunkSize", FieldPurpose.Normal, 0);
            public static readonly MetaFieldInfo EXPECTED_MODIFICATION_TIME = new MetaFieldInfo(typeof(PutFileRequest), "expectedModificationTime", FieldPurpose.Normal, 0);
        }
	}
}
