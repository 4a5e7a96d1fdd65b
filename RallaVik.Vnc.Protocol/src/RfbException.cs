using System;

namespace RallaVik.Vnc.Protocol
{
	public class RfbException : Exception
	{

		public RfbException()
		{
		}

		public RfbException(string message)
			:base(message)
		{
		}
		/// <summary>
		/// Keeps the underlying exception so callers can still inspect the original cause.
		/// </summary>
		public RfbException(string message, Exception innerException)
			:base(message, innerException)
		{
		}
	}

}
