using RallaVik.Data.Messages;

using RallaVik.Serialization;
using RallaVik.Common;

namespace RallaVik.Data.Conversations
{
	internal sealed class MetascriptConversation : RallaVikConversation
	{
		private readonly Metascript metascript;

		private readonly StartMetascriptConversationRequest request;
		private readonly RunRequest runRequest = new RunRequest();

		private MetascriptFailureMessage syntaxError;
		private MetascriptFailureMessage runtimeError;

		private FailureMessage failureMessage;

		#region Constructors and Finalisers

		public MetascriptConversation(Metascript metascript, string script, string defaultEntity, 
									  bool isDebuggingConversation, int milliseconds)
		{
			this.metascript = metascript;
		
			request = new StartMetascriptConversationRequest();

			request.Script				= script;
			request.DefaultEntity		= defaultEntity;
			request.DebuggingConversation	= isDebuggingConversation;
			// The cast keeps only 16 bits in an unchecked context: 70000 becomes 4464 and -1
			// becomes 65535.
			request.MillisecondUpdateRate = (ushort) milliseconds;

			request.Associate(this);
		}

		#endregion

		#region External Members

		public Metascript Metascript
		{
			get	{	return metascript;	}
		}

		public string Script
		{
			get	{	return request.Script;		}
		}

		public string DefaultEntity
		{
			get	{	return request.DefaultEntity;	}
		}
		
		public int MillisecondUpdateRate
		{
			get	{	return request.MillisecondUpdateRate;	}
		}

		#endregion


	
		#region Internal Methods

		internal MetascriptFailureMessage SyntaxError
		{
			get	{	return syntaxError;		}
			set	{	syntaxError	= value;		}
		}

		internal MetascriptFailureMessage RuntimeError
		{
			get	{	return runtimeError;		}
			set	{	runtimeError = value;		}
		}

		internal MetascriptFailureMessage Error
		{
			// A syntax error takes precedence over a runtime error.
			get	{	return syntaxError != null ? syntaxError : runtimeError;	}
		}

		public override void Start(IObjectSession session)
		{
			session.Send(request);
		}

		#endregion

		#region External Methods

		public void SetParameter(string name, object value)
		{
			runRequest.SetParameter(name, value);
		}

		public void Run(IObjectSession session)
		{
			// Only scripts with an update rate of 0 can be run on demand.
			if (MillisecondUpdateRate > 0)
				throw new RallaVikException("The metascript is cyclically executed on the server and can not be executed on demand.");

			// Clears the runtime error from an earlier run only; a syntax error is kept.
			runtimeError = null;

			// The same run request is reused for every run, so parameters set earlier stay set.
			runRequest.Associate(this);
			session.Send(runRequest);
		}

		#endregion

		public override void Process(IConversationMessage message, IObjectSession session)
		{
			// A terminator ends the conversation, but it is still handed on below.
			if (message.IsConversationTerminator)
				SetConversationOver();

			IMetascriptMessage metascriptMessage = message as IMetascriptMessage;

			if (metascriptMessage != null)
				metascriptMessage.Process(Metascript, session);
			else if (message is FailureMessage)
			{
				failureMessage = (FailureMessage) message;
				SetConversationOver();
			}
		}

		/// <summary>
		/// Throws only after the server has sent a FailureMessage.
		/// </summary>
		public void ThrowIfFailed()
		{
			if (failureMessage != null)
				throw new RallaVikException(failureMessage.ErrorMessage);
		}
	}
}
