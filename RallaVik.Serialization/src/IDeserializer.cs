/*
 * Builds an object from channel data, given a prototype of the expected type.
 */
namespace RallaVik.Serialization
{
	public interface IDeserializer
	{
		IVisitable Deserialize(IDataChannel channel, IVisitable prototype);
	}
}
