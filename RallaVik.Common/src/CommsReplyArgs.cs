/*
 * Carries the outcome or progress of a server exchange as event data: whether a reply arrived, an
 * error code and message, a completion percentage out of CompletedPercent, and an optional
 * payload. Each constructor fills a different subset of these fields. Every constructor that takes
 * a percentage, info or failure marks the reply as received. The boolean ones mark it complete
 * when a reply arrived or, where a message is passed, when that message is non-null. Succeeded,
 * Completed and ThrowExceptionIfFailed then read the fields back for handlers.
 */
using System;

namespace RallaVik.Common
{
	/// <summary>
	/// Summary description for CommsReplyArgs.
	/// </summary>
	public class CommsReplyArgs : EventArgs 
	{
		public const decimal CompletedPercent = 100;

		private bool replyActuallyReceived;

		private int errorCode;
		private string errorMessage;

		private decimal percentageComplete;

		private object replyInfo;

		public CommsReplyArgs ( bool replyReceived, int errorCode, string errorMessage )
		{
			replyActuallyReceived = replyReceived;
			this.errorCode = errorCode;
			this.errorMessage = errorMessage;
			// An error message counts as a finished exchange, so a failed reply still reports 100
			// percent; with no reply and no message the percentage stays 0.
			this.percentageComplete = replyReceived || errorMessage != null ? CompletedPercent : 0;
		}

		public CommsReplyArgs ( bool replyReceived, string errorMessage )
		{
			this.replyActuallyReceived = replyReceived;
			this.errorMessage = errorMessage;
			this.percentageComplete = replyReceived || errorMessage != null ? CompletedPercent : 0;
		}

		public CommsReplyArgs ( bool replyReceived )
		{
			replyActuallyReceived = replyReceived;
			this.percentageComplete = replyReceived ? CompletedPercent : 0;
		}

		public CommsReplyArgs ( decimal percentage )
		{
			// Progress reports count as received replies, so Succeeded can be true while Completed
			// is still false, for example at 40 percent.
			percentageComplete = percentage;
			this.replyActuallyReceived = true;
		}

		public CommsReplyArgs ( decimal percentage, object info )
		{
			percentageComplete = percentage;
			replyActuallyReceived = true;
			replyInfo = info;
		}

		public CommsReplyArgs ( decimal percentage, string errorMessage, object info )
		{
			percentageComplete = percentage;
			replyActuallyReceived = true;
			this.errorMessage = errorMessage;
			replyInfo = info;
		}

		public CommsReplyArgs ( string errorMessage, object info )
		{
			percentageComplete = CompletedPercent;
			replyActuallyReceived = true;
			this.errorMessage = errorMessage;
			replyInfo = info;
		}

		public CommsReplyArgs ( object info )
		{
			if ( info == null )
			{
				// A null payload is refused only here; the other constructors accept a null info.
				throw new ArgumentException ( "info" );
			}

			replyInfo = info;
			replyActuallyReceived = true;
			errorCode = 0;
			errorMessage = null;
			percentageComplete = CompletedPercent;
		}

		public CommsReplyArgs ( IFailureMessage failure )
		{
			this.replyActuallyReceived = true;
			this.errorCode = failure.ErrorCode;
			this.errorMessage = failure.ErrorMessage;
			this.percentageComplete = CompletedPercent;
		}


		public bool Succeeded
		{
			get
			{
				// All three conditions must hold, so a received reply with code 0 but a defined
				// message still fails.
				return replyActuallyReceived && errorCode == 0 && ! StringTool.IsDefined ( ErrorMessage );
			}
		}

		public bool Completed
		{
			get
			{
				// Uses >= so a percentage above 100 also counts as complete.
				return percentageComplete >= CompletedPercent;
			}
		}
		public bool ReplyActuallyReceived
		{
			get
			{
				return replyActuallyReceived;
			}
		}

		public object ReplyInfo
		{
			get
			{
				return replyInfo;
			}
			set
			{
				replyInfo = value;
			}
		}

		public int ErrorCode
		{
			get
			{
				return errorCode;
			}
		}

		public string ErrorMessage
		{
			get {
				return errorMessage;
			}
		}

		public decimal PercentageComplete {
			get {
				return percentageComplete;
			}
		}

		public int PercentageCompleteInt
		{
			get
			{
				// The cast truncates, so 99.9 gives 99.
				return (int) PercentageComplete;
			}
		}

		public void ThrowExceptionIfFailed ()
		{
			// The checks run in this order, so a missing reply wins over any message and a message
			// wins over a nonzero code; when none applies the method returns without throwing.
			if ( ! replyActuallyReceived )
			{
				throw new RallaVikException ( "A response was not received from the server when expected." );
			}
			else if ( StringTool.IsDefined ( errorMessage ) )
			{
				throw new RallaVikException ( errorMessage );
			}
			else if ( errorCode != 0 )
			{
				throw new RallaVikException ( "Error " + errorCode + " has occurred." );
			}
		}
	}
}
