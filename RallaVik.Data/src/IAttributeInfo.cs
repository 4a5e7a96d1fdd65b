/*
 * Exposes read-only attribute details such as name, flags, value type, width and address.
 */
namespace RallaVik.Data
{
	public interface IAttributeInfo
	{
		string Name {get;}
		bool SetsLogged {get;}
		bool SetsConfirmed {get;}
		int RampDeltaThousandths {get;}
		bool StandardAttribute {get;}
		byte ValueType {get;}
		short MaxCharacterWidth {get;}
		string AttributeAddress {get;}
	}
}
