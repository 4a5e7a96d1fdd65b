/*
 * Serializes a file name and then a 32-bit chunk size after the base message fields. Equality and
 * hashing use the same two fields plus the base state. Equality rejects any object whose runtime
 * type differs, derived classes included.
 */
using System;
using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>
	/// This message requests a file by name, giving the chunk size to use for the reply.
	/// </summary>
	internal class GetFileRequest : MetaMessage
	{
		private string fileName;
		private uint chunkSize;

		public GetFileRequest()
		{
			this.TypeID = (uint)MetaObjectType.GetFileRequestType;
		}

		public string FileName
		{
			get { return this.fileName; }
			set { this.fileName = value; }
		}

		public uint ChunkSize
		{
			get { return this.chunkSize; }
			set { this.chunkSize = value; }
		}

		#region Equals

		public override bool Equals(object o)
		{
			if (o == null) return false;
			if (this.GetType() != o.GetType()) return false; // won't tolerate derived classes!
			GetFileRequest other = (GetFileRequest)o;
			if (this.fileName != other.fileName) return false;
			if (this.chunkSize != other.chunkSize) return false;
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			// A null name hashes as 0, which fits Equals treating two null names as equal.
			int result = (this.fileName != null ? this.fileName.GetHashCode() : 0);
			result ^= this.chunkSize.GetHashCode();
			result ^= base.GetHashCode();
			return result;
		}

		#endregion

		#region Serialization

		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(GetFileRequest), field))
			{
				base.AcceptVisitor(visitor, null);
				visitor.ProcessString(MetaInfo.FILE_NAME, ref fileName);
				visitor.Process32(MetaInfo.CHUNK_SIZE, ref chunkSize);
				// The body length is closed only by the exact class, so a derived class can append
				// its own fields before closing it.
				if (this.GetType() == typeof(GetFileRequest)) visitor.EndSerializationLength(MetaObject.MetaInfo.BODY_LENGTH);
				visitor.EndType(typeof(GetFileRequest), field);
			}
		}

		internal class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly MetaFieldInfo FILE_NAME = new MetaFieldInfo(typeof(GetFileRequest), "fileName", FieldPurpose.Normal, 0);
			public static readonly MetaFieldInfo CHUNK_SIZE = new MetaFieldInfo(typeof(GetFileRequest), "chunkSize", FieldPurpose.Normal, 0);
		}

		#endregion
	}
}
