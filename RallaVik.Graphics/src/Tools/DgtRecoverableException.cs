using System;

using System.IO;

using System.Security;

using System.Security.Permissions;



namespace RallaVik.Graphics.Tools

{

	/// <summary>

	/// Exception thrown to alert RallaVik graphical editor the that a recoverable exception has occurred. The RallaVik

	/// graphical editor will display a dialog providing the end user with different options on how to continue. No

	/// rollback is performed. The following lists some conditions on when this exception should be raised.



	/// Historical editor actions: this cannot be an exception. How should the error be detected? e.g. changing instancing

	/// to freeform for multi-point historical for Trend Plotter.



	/// Detecting an error at load time may not necessarily be tied to a specific object (eg missing point in MXD).

	/// </summary>

	public class DgtRecoverableException : DgtException

	{

		private IDgtObject obj;

		/// <summary>
		/// A negative value means no line is known; LineSpecified treats any value from zero up as
		/// a real line.
		/// </summary>
		private int line = -1;



		public DgtRecoverableException(string message) : base(message)

		{

		}



		public IDgtObject AssociatedObject

		{

			get => obj;

			set => obj = value;

		}



		public int LineNumber

		{

			get => line;

			set => line = value;

		}



		/// <summary>
		/// Zero counts as a specified line, so only negative values suppress the line part of the
		/// message.
		/// </summary>
		public bool LineSpecified => line >= 0;



		public override string Message

		{

			get

			{

				// The prefix names the object type and line when known, then the base message
				// follows on the next line, e.g. "Error in object TEXT at line 12:" then the text.
				var writer = new StringWriter();

				if (obj != null && LineSpecified)

				{

					writer.WriteLine("Error in object {0} at line {1}:", obj.DgtType, LineNumber);

				}

				else if (obj != null)

				{

					writer.WriteLine("Error in object {0}:", obj.DgtType);

				}

				else if (LineSpecified)

				{

					writer.WriteLine("Error at line {0}:", LineNumber);

				}



				writer.Write(base.Message);

				return writer.ToString();

			}

		}

	}

}
