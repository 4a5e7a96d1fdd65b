namespace RallaVik.Vnc.Protocol
{
	using System;

	/// <summary>
	/// Exception raised if any protocl error is encountered.
	/// </summary>
	public class VncException : Exception
	{
		/// <summary>
		/// Creates an anonymous exception.
		/// </summary>
		public VncException()
		{
		}

		/// <summary>
		/// Creates an exception with a descriptive message.
		/// </summary>
		/// <param name="message"></param>
		public VncException(string message)
			: base(message)
		{
		}


		/// <summary>
		/// Creates an exception with a descriptive message and an inner message.
		/// </summary>
		/// <param name="message"></param>
		/// <param name="innerException"></param>
		public VncException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
