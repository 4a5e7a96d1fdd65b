/*
 * Writes an object's serialized form to a data channel.
 */
namespace RallaVik.Serialization
{
	public interface ISerializer
	{
		void Serialize(IVisitable visitable, IDataChannel channel);
	}
}
