/*
 * Wraps one script conversation on a connection. The constructor starts the conversation on the
 * connection's session and registers it with the connection, and disposal finishes it. The
 * conversation calls back into the internal members to mark parsing as done, report a finished run
 * and store the typed result. Callers either call Run and listen for RunCompleted and
 * ResultChanged, or use the Wait methods, which pump the connection one message at a time until
 * the matching state changes. Each result setter clears the flags of the other kinds, and a
 * numeric result may raise both the decimal and integer flags.
 */
using System;
using System.Runtime.CompilerServices;

using RallaVik.Common;
using RallaVik.Data.Conversations;
using RallaVik.Data.Messages;
using RallaVik.Serialization;

namespace RallaVik.Data
{
	public class Metascript : DisposableResource
	{
		#region Public methods, properties, fields etc.

		public const string Extension = ".ms";

		public string Script => conversation.Script;
		public string TextOutput => textOutput;
		public string DefaultEntity => conversation.DefaultEntity;
		public int MillisecondUpdateRate => conversation.MillisecondUpdateRate;
		public void SetParameter(string name, object value)
		{
			conversation.SetParameter(name, value);
		}
		public void Run()
		{
			conversation.Run(connection.Session);
		}
		/// <summary>
		/// If parsing reports a syntax error the script is not run, and the caller learns of it
		/// through HasSyntaxError and SyntaxError.
		/// </summary>
		public void RunAndWaitForReply()
		{
			WaitForParsingCompletion();
			if (HasSyntaxError)
				return;
			Run();
			WaitForNextRunCompletion();
		}
		public event EventHandler RunCompleted;
		public bool HasError => conversation.Error != null;
		public int ErrorLine => HasError ? (int)conversation.Error.LineNumber : 0;
		public string Error => HasError ? conversation.Error.ErrorMessage : string.Empty;
		public bool HasSyntaxError => conversation.SyntaxError != null;
		public int SyntaxErrorLine => HasSyntaxError ? (int)conversation.SyntaxError.LineNumber : 0;
		public string SyntaxError => HasSyntaxError ? conversation.SyntaxError.ErrorMessage : string.Empty;
		public bool HasBeenParsed => hasBeenParsed;
		public string StringResult => stringResult ?? string.Empty;
		public bool HasDecimalResult => hasDecimal;
		public decimal DecimalResult => decimalResult;
		public bool HasIntegerResult => hasInteger;
		public int IntegerResult => integerResult;
		public bool HasDateTimeResult => hasDateTime;
		public DateTime DateTimeResult => dateTimeResult;
		public bool HasTimeSpanResult => hasTimeSpan;
		public TimeSpan TimeSpanResult => timeSpanResult;
		/// <summary>
		/// The flags are checked in this order, so an integer result, which also sets the decimal
		/// flag, comes back as a decimal: after SetIntegerResult(5) this returns 5m. With no result
		/// set, it returns an empty string.
		/// </summary>
		public object Result
		{
			get
			{
				if (HasDateTimeResult)
				{
					return DateTimeResult;
				}
				if (HasTimeSpanResult)
				{
					return TimeSpanResult;
				}
				if (HasDecimalResult)
				{
					return DecimalResult;
				}
				if (HasIntegerResult)
				{
					return IntegerResult;
				}
				return StringResult;
			}
		}
		public void WaitForParsingCompletion()
		{
			bool keepGoing = true;
			// Stops when parsing is flagged or when ReadOneMessage returns false, so an ended
			// connection also ends the wait. ThrowIfFailed then surfaces any conversation failure.
			while (keepGoing && (!HasBeenParsed))
			{
				keepGoing = connection.ReadOneMessage();
			}
			conversation.ThrowIfFailed();
		}
		public void WaitForNextRunCompletion()
		{
			// The count is taken before pumping starts, and HandleRunCompletion increments it, so
			// the loop ends on the first run completion processed after this call.
			int initialRunCount = runCount;
			bool keepGoing = true;
			while (keepGoing && (runCount == initialRunCount))
			{
				keepGoing = connection.ReadOneMessage();
			}
			conversation.ThrowIfFailed();
		}
		public event EventHandler ResultChanged;

		#endregion

		#region Private members

		private readonly RallaVikConnection connection;
		private string textOutput = string.Empty;
		private readonly MetascriptConversation conversation;
		private string stringResult;
		private bool hasDecimal;
		private decimal decimalResult;
		private bool hasInteger;
		private int integerResult;
		private bool hasDateTime;
		private DateTime dateTimeResult;
		private bool hasTimeSpan;
		private TimeSpan timeSpanResult;
		private int runCount;
		private bool hasBeenParsed;

		#endregion

		#region internal members

		internal Metascript(RallaVikConnection connection, string script, string defaultEntity,
			bool isDebuggingConversation, int milliseconds)
		{
			this.connection = connection;
			conversation = new MetascriptConversation(this, script, defaultEntity, isDebuggingConversation,
				milliseconds);
			// The conversation is started on the connection's session before it is registered with
			// the connection, and disposal hands it back through FinishConversation.
			conversation.Start(connection.Session);
			connection.Register(conversation);
		}
		internal MetascriptConversation Conversation => conversation;

		protected override void DisposeOfManagedResources()
		{
			connection.FinishConversation(conversation);
			base.DisposeOfManagedResources();
		}
		internal void SetHasBeenParsed()
		{
			hasBeenParsed = true;
		}
		internal void HandleRunCompletion(string text)
		{
			// The count and text are updated before the events fire, so WaitForNextRunCompletion
			// sees the change and handlers reading TextOutput get the new text.
			runCount++;
			textOutput = text;
			// The text also goes to the connection-wide script output.
			connection.AddToMetascriptOutput(text);
			if (RunCompleted != null)
			{
				RunCompleted(this, EventArgs.Empty);
			}
			if (ResultChanged != null)
			{
				ResultChanged(this, EventArgs.Empty);
			}
		}
		internal void SetStringResult(string result)
		{
			// A string result clears every typed flag, so Result falls through to StringResult.
			stringResult = result;
			hasDecimal = false;
			hasTimeSpan = false;
			hasDateTime = false;
			hasInteger = false;
		}
		/// <summary>
		/// The integer view truncates toward zero, e.g. 2.7 gives 2, and is not set when the value
		/// lies beyond the int range.
		/// </summary>
		internal void SetDecimalResult(decimal result)
		{
			decimalResult = result;
			decimal truncated = decimal.Truncate(result);
			bool fitsInt = truncated >= int.MinValue && truncated <= int.MaxValue;
			// For example, 3000000000.5 truncates to 3000000000, which is beyond int.MaxValue, so
			// integerResult becomes 0 and hasInteger stays false while the decimal flag is set.
			integerResult = fitsInt ? (int)truncated : 0;
			stringResult = result.ToString();
			hasDecimal = true;
			hasTimeSpan = false;
			hasDateTime = false;
			hasInteger = fitsInt;
		}
		internal void SetIntegerResult(int result)
		{
			integerResult = result;
			// Integer results fill the decimal and string views too, so HasDecimalResult is true
			// for them.
			decimalResult = (decimal)result;
			stringResult = result.ToString();
			hasDecimal = true;
			hasTimeSpan = false;
			hasDateTime = false;
			hasInteger = true;
		}
		internal void SetDateTimeResult(DateTime result)
		{
			dateTimeResult = result;
			// The string view uses DateTime's default format for the current culture.
			stringResult = result.ToString();
			hasDecimal = false;
			hasTimeSpan = false;
			hasDateTime = true;
			hasInteger = false;
		}
		internal void SetTimeSpanResult(TimeSpan result)
		{
			timeSpanResult = result;
			stringResult = result.ToString();
			hasDecimal = false;
			hasTimeSpan = true;
			hasDateTime = false;
			hasInteger = false;
		}

		#endregion
	}
}
