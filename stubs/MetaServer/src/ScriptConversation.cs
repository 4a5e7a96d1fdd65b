// Stand-in for the RallaVik meta server: one metascript conversation of a client.
using System;
using System.Collections.Generic;
using System.Threading;

using RallaVik.Data.Messages;

namespace RallaVik.MetaServer
{
	/// <summary>
	/// Holds a parsed script; runs it on request, or every update period when the client asked
	/// for cyclic execution (a result is then sent whenever it differs from the last one).
	/// </summary>
	internal class ScriptConversation
	{
		private readonly ClientSession session;
		private readonly uint conversationID;
		private readonly ServerData data;
		private readonly Dictionary<string, EntityData> views;
		private readonly string script, defaultEntity;
		private readonly int updateRate;
		private List<Statement> statements;
		private Timer timer;
		private string lastCyclicResult;

		public ScriptConversation(ClientSession session, uint conversationID, ServerData data, Dictionary<string, EntityData> views,
			string script, string defaultEntity, int updateRate)
		{
			this.session = session;
			this.conversationID = conversationID;
			this.data = data;
			this.views = views;
			this.script = script;
			this.defaultEntity = defaultEntity;
			this.updateRate = updateRate;
		}

		/// <summary>
		/// Null when every statement could be read, else the syntax error.
		/// </summary>
		public ScriptError Parse()
		{
			try
			{
				statements = ScriptParser.Parse(script);
				return null;
			}
			catch (ScriptError error)
			{
				return error;
			}
		}

		/// <summary>
		/// Runs once with the given arguments; the reply is the result, or the run-time error.
		/// </summary>
		public MetaMessage Run(Dictionary<string, Value> arguments)
		{
			ScriptContext context = new ScriptContext { Data = data, Views = views, DefaultEntity = defaultEntity };
			foreach (KeyValuePair<string, Value> argument in arguments)
				context.Variables[argument.Key] = argument.Value;
			try
			{
				lock (this)
					context.Run(statements);
			}
			catch (ScriptError error)
			{
				return new MetascriptFailureMessage { SyntaxError = false, LineNumber = (uint)error.Line, ColumnNumber = (uint)error.Column,
					ErrorCode = 2, ErrorMessage = error.Message, OutputString = context.Output.ToString() };
			}
			MetascriptExecutionResult result = new MetascriptExecutionResult();
			result.ResultType = (byte)context.Result.ResultType;
			result.ResultString = context.Result.ToString();
			result.OutputString = context.Output.ToString();
			return result;
		}

		public void RunAndReply(Dictionary<string, Value> arguments)
		{
			session.Send(conversationID, Run(arguments));
		}

		public void StartCycle()
		{
			if (updateRate > 0)
				timer = new Timer(Cycle, null, 0, updateRate);
		}

		private void Cycle(object state)
		{
			MetaMessage reply = Run(new Dictionary<string, Value>());
			MetascriptExecutionResult result = reply as MetascriptExecutionResult;
			string text = result != null ? (char)result.ResultType + result.ResultString : "!" + ((MetascriptFailureMessage)reply).ErrorMessage;
			if (text == lastCyclicResult)
				return;
			lastCyclicResult = text;
			try
			{
				session.Send(conversationID, reply);
			}
			catch (Exception)
			{
				Stop();
			}
		}

		public void Stop()
		{
			if (timer != null)
				timer.Dispose();
		}
	}
}
