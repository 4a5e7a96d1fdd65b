using System;
using System.Collections;
using System.IO;

namespace RallaVik.Serialization
{
	/// <summary>
	/// IVisitor is the interface that a visitor uses to work with
	/// IDataPortal entities via the dispatching mechanism of the
	/// Visitor Design Pattern.
	/// </summary>
	public interface IVisitor : IDebugPrinter
	{
		bool WillWriteToFields { get; }
		/// <summary>
		/// A serializer only reads fields and a deserializer writes them, so field implementations
		/// can skip work that is not needed.
		/// </summary>
		bool WillReadFromFields { get; }
		
		/// <summary>
		/// Starts the visiting of an object, x. This is done when the value being visited represents
		/// a class or structure which consists of a variable number of fields that
		/// the visitor needs to get access to. The visitor receives this message before
		/// receiving the message that one of the x's fields is to be visited.
		/// </summary>
		/// <param name="type">The type of the x.</param>
		/// <param name="field">Description of the field x.</param>
		bool StartType(Type type, MetaFieldInfo field);

		/// <summary>
		/// Ends the visiting of an object, x. This is done when the visitor should be ready
		/// to receive visitable objects of some other type.
		/// </summary>
        /// <param name="type">The type of the x.</param>
        /// <param name="field">Description of the field x.</param>
		void EndType(Type type, MetaFieldInfo field);
		
		/// <summary>
		/// Visits a boolean.
		/// </summary>
		/// <param name="field">Description of the boolean.</param>
		/// <param name="value">The value of the boolean.</param>
		void ProcessBoolean(MetaFieldInfo field, ref bool value);

		/// <summary>
		/// Visits an 8-bit value.
		/// </summary>
		/// <param name="field">Generic description of the 8-bit value.</param>
		/// <param name="value">The value of the 8-bit value.</param>
		void Process8(MetaFieldInfo field, ref byte value);

		/// <summary>
		/// Visits a 16-bit value.
		/// </summary>
		/// <param name="field">Description of the 16-bit value.</param>
		/// <param name="value">The value of the 16-bit value.</param>
		void Process16(MetaFieldInfo field, ref ushort value);

		/// <summary>
		/// Visits a 32-bit value.
		/// </summary>
		/// <param name="field">Description of the 32-bit value.</param>
		/// <param name="value">The value of the 32-bit value.</param>
		void Process32(MetaFieldInfo field, ref uint value);

		/// <summary>
		/// Visits a 64-bit value.
		/// </summary>
		/// <param name="field">Description of the 64-bit value.</param>
		/// <param name="value">The value of the 64-bit value.</param>
		void Process64(MetaFieldInfo field, ref ulong value);

		/// <summary>
		/// Visits a string.
		/// </summary>
		/// <param name="field">Description of the string.</param>
		/// <param name="value">The value of the string.</param>
		void ProcessString(MetaFieldInfo field, ref string value);

		/// <summary>
		/// Visits a memory buffer.
		/// </summary>
		/// <param name="field">Description of the buffer.</param>
		/// <param name="value">The memory buffer.</param>
		void ProcessBuffer(MetaFieldInfo field, MemoryStream value);
		
		/// <summary>
		/// The visitor writes or reads the element count before the elements themselves.
		/// </summary>
		void ProcessCollection(CollectionFieldInfo field, object parent, IList list);
		
		/// <summary>
		/// Visits an object. This is done when the value being visited represents
		/// a class or structure which consists of a variable number of fields that
		/// the visitor needs to get access to. The visitor receives this message before
		/// receiving the message that one of the x's fields is to be visited.
		/// </summary>
		/// <param name="field">Description of the type of the object being visited.</param>
		/// <param name="parent">The parent object (this is a convenience. It can be null).</param>
		/// <param name="visitable">The IVisitable object being visited.</param>
		void ProcessObjectReference(ObjectFieldInfo field, object parent, ref IVisitable visitable);
		/// <summary>
		/// Unlike ProcessObjectReference, this takes the object by value and cannot replace it.
		/// </summary>
		void ProcessObject(ObjectFieldInfo field, object parent, IVisitable visitable);

		/// <summary>
		/// The value is passed by reference so that a deserializing visitor can assign it.
		/// </summary>
		void ProcessDateTime(MetaFieldInfo field, ref DateTime dateTime);
		
		/* These exist in case data before serialization needs to be pushed somewhere before being sent,
		 * especially when writing with a variable length...
		 * The endianness issue could have been solved this way, for instance.
		 */
		void StartSerializationLength(MetaFieldInfo field);
		/// <summary>
		/// Must pair with StartSerializationLength for the same field; the serializer throws if any
		/// remain unclosed at the end of an object.
		/// </summary>
		void EndSerializationLength(MetaFieldInfo field);

		object Context{ get; }
	}
}
