/*
 * Defines the enums for field roles, serialization stack direction and byte order, plus the
 * delegate for object replies.
 */
namespace RallaVik.Serialization
{
	public delegate void HandleObjectReply(object obj);

	public enum FieldPurpose
	{
		DataOnlyField,
		TypeCodeField,
		BufferSizeField,
		CollectionCountField,
		// Names the field declarations use for the same purposes.
		Normal = DataOnlyField,
		/// <summary>
		/// Each alias shares its target's value, so TypeBodyLength compares equal to
		/// BufferSizeField, the value BinarySerializer checks before pushing a length field.
		/// </summary>
		NONE = DataOnlyField,
		Data = DataOnlyField,
		StringData = DataOnlyField,
		NonSpecific = DataOnlyField,
		ObjectTypeIdentifier = TypeCodeField,
		TypeBodyLength = BufferSizeField,
		CollectionCount = CollectionCountField
	}

	public enum StackPurpose
	{
		Serialization,
		Deserialization
	}

	public enum EndianType
	{
		UnspecifiedEndian,
		BigEndianFormat,
		LittleEndianFormat
	}
}
