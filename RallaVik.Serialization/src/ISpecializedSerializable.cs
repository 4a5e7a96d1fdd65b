/*
 * Lets an object write and read its own wire format instead of field-by-field visiting.
 */
namespace RallaVik.Serialization
{
	public interface ISpecializedSerializable
	{
		void Serialize(IVisitor serializer, IDataChannel channel, IDebugPrinter debug);
		void Deserialize(IVisitor deserializer, IDataChannel channel, IDebugPrinter debug);
	}
}
