/*
 * Delivers a reply to an optional CommsReplyHandler, passing failure messages as error code and
 * text, or throwing them when no handler is set.
 */
using System.Diagnostics;
using RallaVik.Common;

namespace RallaVik.Serialization
{
	public class SimpleRequestReply : RequestReply
	{
		CommsReplyHandler handler;
		
		public SimpleRequestReply()
		{
		}
		
		public SimpleRequestReply(CommsReplyHandler handler)
		{
			this.handler = handler;
		}

		protected override void ForwardReply()
		{
			CommsReplyArgs args;

			// Every failure is traced, whether or not a handler then receives it.
			IFailureMessage failure = Reply as IFailureMessage;
			if(failure != null)
				Trace.WriteLine("Error "+failure.ErrorCode+": "+failure.ErrorMessage);
			if(handler != null)
			{
				if(failure != null)
				{
					args = new CommsReplyArgs(true, failure.ErrorCode, failure.ErrorMessage);
					handler(this, args);
				}
				else
					handler(this, new CommsReplyArgs(Reply));
			}
			else if(failure != null)
				// Check for this now to avoid leaving the conversation hanging
				// off of the program's conversation registry.
				throw new RallaVikException(failure.ErrorMessage);
		}
	}
}
