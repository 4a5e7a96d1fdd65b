using System;

using RallaVik.Common;
using RallaVik.Serialization;

namespace RallaVik.Data.Messages
{
	/// <summary>Describes an entry of a directory.</summary>
	internal class DirectoryEntryMessage : MetaMessage, IDirectoryEntry
	{
		private string fileName;
		private bool directory;
		private bool readOnly;
		private uint entryIndex;
		private uint totalEntryCount;
		private bool exists;
		private DateTime modificationTime;
		private uint fileSize;

		/// <summary>Set the type of the message.</summary>
		public DirectoryEntryMessage()
		{
			// The type ID tells the server which message this is; it must match the server's
			// numbering.
			TypeID = (uint)MetaObjectType.DirectoryEntryMessageType;
		}

		/// <summary>Gets or sets the name of the file about which information is being reported.</summary>
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		/// <summary>True if the file is a directory.</summary>
		public bool Directory
		{
			get { return directory; }
			set { directory = value; }
		}

		/// <summary>True if the file is read-only.</summary>
		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		/// <summary>Gets and sets the index of the entry.</summary>
		public uint EntryIndex
		{
			get { return entryIndex; }
			set { entryIndex = value; }
		}

		/// <summary>Gets and sets the total entry count.</summary>
		public uint TotalEntryCount
		{
			get { return totalEntryCount; }
			set { totalEntryCount = value; }
		}

		/// <summary>True if the file exists.</summary>
		public bool Exists
		{
			get { return exists; }
			set { exists = value; }
		}

		/// <summary>Gets or sets the time of the last modification of the file.</summary>
		public DateTime ModificationTime
		{
			get { return modificationTime; }
			set { modificationTime = value; }
		}

		/// <summary>Gets or sets the size of the file</summary>
		public uint FileSize
		{
			get { return fileSize; }
			set { fileSize = value; }
		}

		/// <summary>Used by an Assert.</summary>
		public override bool Equals(Object o)
		{
			if (o == null)
			{
				return false;
			}

			if (GetType() != o.GetType())
			{
				return false;
			}

			DirectoryEntryMessage co = (DirectoryEntryMessage)o;

			if (fileName != co.fileName)
			{
				return false;
			}
			if (directory != co.directory)
			{
				return false;
			}
			if (readOnly != co.readOnly)
			{
				return false;
			}
			if (entryIndex != co.entryIndex)
			{
				return false;
			}
			if (totalEntryCount != co.totalEntryCount)
			{
				return false;
			}
			if (exists != co.exists)
			{
				return false;
			}
			if (modificationTime != co.modificationTime)
			{
				return false;
			}
			if (fileSize != co.fileSize)
			{
				return false;
			}
			return base.Equals(co);
		}

		/// <summary>Used by an Assert.</summary>
		public override int GetHashCode()
		{
			// A null file name hashes as zero.
			int r = fileName == null ? 0 : fileName.GetHashCode();
			r ^= directory.GetHashCode();
			r ^= readOnly.GetHashCode();
			r ^= entryIndex.GetHashCode();
			r ^= totalEntryCount.GetHashCode();
			r ^= exists.GetHashCode();
			r ^= modificationTime.GetHashCode();
			r ^= fileSize.GetHashCode();
			r ^= base.GetHashCode();

			return r;
		}

		/// <summary>Used for all serialization operations.</summary>
		public override void AcceptVisitor(IVisitor visitor, MetaFieldInfo field)
		{
			if (visitor.StartType(typeof(DirectoryEntryMessage), field) != false)
			{
				// Base fields come first, then these in a fixed order; the visitor reads and
				// writes the same sequence, so the order is the wire format.
				base.AcceptVisitor(visitor, null);

				visitor.ProcessString(MetaInfo.FILE_NAME, ref fileName);
				visitor.ProcessBoolean(MetaInfo.DIRECTORY, ref directory);
				visitor.ProcessBoolean(MetaInfo.READ_ONLY, ref readOnly);
				// The index, count and size use 32-bit unsigned wire fields.
				visitor.Process32(MetaInfo.ENTRY_INDEX, ref entryIndex);
				visitor.Process32(MetaInfo.TOTAL_ENTRY_COUNT, ref totalEntryCount);
				visitor.ProcessBoolean(MetaInfo.EXISTS, ref exists);
				visitor.ProcessDateTime(MetaInfo.MODIFICATION_TIME, ref modificationTime);
				visitor.Process32(MetaInfo.FILE_SIZE, ref fileSize);

				// Only the most derived type ends the body length, so a subclass can add fields
				// first.
				if (GetType() == typeof(DirectoryEntryMessage))
				{
					visitor.EndSerializationLength(MetaInfo.BODY_LENGTH);
				}

				visitor.EndType(typeof(DirectoryEntryMessage), field);
			}
		}

		/// <summary>The percent of entries loaded as a value from zero to one.</summary>
		public decimal PercentComplete
		{
			// Entry 5 of 20 gives 0.25. A total of zero throws DivideByZeroException.
			get
			{
				return ((decimal)EntryIndex) / ((decimal)TotalEntryCount);
			}
		}

		int IDirectoryEntry.FileSize
		{
			// Sizes above int.MaxValue wrap to negative values in an unchecked build.
			get { return (int)FileSize; }
		}

		internal class MetaInfo : MetaMessage.MetaInfo
		{
			public static readonly MetaFieldInfo FILE_NAME = new MetaFieldInfo(typeof(DirectoryEntryMessage), "fileName", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo DIRECTORY = new MetaFieldInfo(typeof(DirectoryEntryMessage), "directory", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo READ_ONLY = new MetaFieldInfo(typeof(DirectoryEntryMessage), "readOnly", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo ENTRY_INDEX = new MetaFieldInfo(typeof(DirectoryEntryMessage), "entryIndex", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo TOTAL_ENTRY_COUNT = new MetaFieldInfo(typeof(DirectoryEntryMessage), "totalEntryCount", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo EXISTS = new MetaFieldInfo(typeof(DirectoryEntryMessage), "exists", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo MODIFICATION_TIME = new MetaFieldInfo(typeof(DirectoryEntryMessage), "modificationTime", FieldPurpose.NONE, 0);
			public static readonly MetaFieldInfo FILE_SIZE = new MetaFieldInfo(typeof(DirectoryEntryMessage), "fileSize", FieldPurpose.NONE, 0);
		}
	}
}
