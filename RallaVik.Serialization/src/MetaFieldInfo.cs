using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace RallaVik.Serialization
{
	/// <summary>
	/// Represents field information for serialization including the null-enabled (Nullable) state, maximum length,
	/// and endian information.
	/// </summary>
	public class MetaFieldInfo
	{
		/// <summary>
		/// Marker size values for fields whose length is not a fixed byte count; size stays 0
		/// unless a constructor sets it.
		/// </summary>
		public const int UseRemainingBuffer = -1;
		public const int UseExistingBufferCapacity = -2;

		#region Constructors
		public MetaFieldInfo(Type type, string name)
		{
			this.type = type;
			this.name = name;
			purpose	= FieldPurpose.DataOnlyField;
			size = 0;
			isLengthFieldAndStart = false;
		}

		public MetaFieldInfo(Type type, string name, FieldPurpose purpose)
		{
			this.type = type;
			this.name = name;
			this.purpose	= purpose;
			size = 0;
			isLengthFieldAndStart = false;
		}

		public MetaFieldInfo(Type type, string name, FieldPurpose purpose, int size)
		{
			this.type		= type;
			this.name		= name;
			this.purpose	= purpose;
			this.size		= size;
			isLengthFieldAndStart = false;
		}

		public MetaFieldInfo(Type type, string name, FieldPurpose purpose, int size,
			bool isLengthField)
		{
			this.type				= type;
			this.name				= name;
			this.purpose			= purpose;
			this.size				= size;
			isLengthFieldAndStart	= isLengthField;
		}

		/// <summary>
		/// Only this constructor sets an endian type; the others leave it at UnspecifiedEndian, so
		/// IsBigEndian returns the caller's default for them.
		/// </summary>
		public MetaFieldInfo(Type type, string name, EndianType endianType)
		{
			this.type		= type;
			this.name		= name;
			this.endianType	= endianType;
		}
		#endregion Constructors
		#region Accessors
		public Type DeclaringType
		{
			get { return type; }
		}

		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Resolved lazily on first use and cached; only non-public instance fields of the
		/// declaring type are searched, so a public or inherited private field throws.
		/// </summary>
		public FieldInfo ActualFieldInfo
		{
			get
			{
				if (actualFieldInfo == null)
				{
					actualFieldInfo = DeclaringType.GetField(Name,
						BindingFlags.NonPublic|BindingFlags.Instance);

					if (actualFieldInfo == null)
						throw new SerializationException("Failed to access " + DeclaringType.Name + "."
							+ Name + " field information.");
				}

				return actualFieldInfo;
			}
		}

		/// <summary>
		/// Changing the name after ActualFieldInfo has been cached does not refresh the cached
		/// FieldInfo.
		/// </summary>
		internal void SetName(string newName)
		{
			name = newName;
		}

		public FieldPurpose FieldPurpose
		{
			get { return purpose; }
		}

		public EndianType EndianType
		{
			get { return endianType; }
		}

		public int ByteSize
		{
			get { return size; }
		}

		public bool IsLengthFieldAndStart
		{
			get { return isLengthFieldAndStart; }
		}

		/// <summary>
		/// UnspecifiedEndian defers to the caller; any explicit value other than BigEndianFormat
		/// means little endian.
		/// </summary>
		public bool IsBigEndian(bool defaultBigEndian)
		{
			// By default, this is true except for primitives.
			if (endianType == EndianType.UnspecifiedEndian)
				return defaultBigEndian;

			// Otherwise, only return true if convert to BigEndian.
			if (endianType == EndianType.BigEndianFormat)
				return true;

			// Not big endian (small endian) if not specifically set to Big Endian.
			return false;
		}
		#endregion Accessors
		#region Members
		Type	type;
		string	name;
		FieldPurpose	purpose;
		/// <summary>
		/// ByteSize reads this value.
		/// </summary>
		int				size;	// Max size in bytes. Could include Length byte in front.
		EndianType		endianType;
		/// <summary>
		/// When true, pushing the length field also marks the data start, and a separate Push for
		/// the same field throws.
		/// </summary>
		bool			isLengthFieldAndStart;
		FieldInfo		actualFieldInfo;
		#endregion Members
	}
}
