namespace RallaVik.Serialization
{
	/// <summary>
	/// This interface provides a common interface to the few debug printing
	/// related functions of <see cref="IVisitor"/>’s. It’s intended to be used
	/// in customized serializer/deserializer’s, so that they don’t require
	/// an actual visitor, but the visitor functionality is desired.
	/// </summary>
	public interface IDebugPrinter
	{
		bool IsDebugging{ get; }
		void Print(string line);
		void IncreaseIndent();
		void DecreaseIndent();
	}
}
