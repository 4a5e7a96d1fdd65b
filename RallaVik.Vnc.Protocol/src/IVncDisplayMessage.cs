using System.Drawing;

namespace RallaVik.Vnc.Protocol
{
	/// <summary>
	/// A display update covering one rectangle of the framebuffer.
	/// </summary>
	public interface IVncDisplayMessage
	{
		/// <summary>
		/// Gets the framebuffer area the update covers.
		/// </summary>
		Rectangle Rectangle { get; }
	}
}
