namespace RallaVik.Data
{
	using System;
	using RallaVik.Serialization;
	using RallaVik.Common;
	using RallaVik.Data.Messages;

	/// <summary>
	/// <para>
	/// Define a connection object that performs a login and then
	/// starts a RallaVik script or command shell to allow the 
	/// client program to interact with Control Editor macro 
	/// programming
	/// </para>
	/// <para>
	/// Warning: This program will be effectively logged onto the
	/// machine as the user specified in the connect string.
	/// </para>
	/// </summary>
	internal class LogonRunConnection : MetaServerConnection
	{
		/// <summary>
		/// Empty defaults are sent unchanged when the caller sets nothing.
		/// </summary>
		private string commandShell = String.Empty;
		private string display = String.Empty;
		private string startScript = String.Empty;

		public LogonRunConnection()
		{
		}

		public string CommandShell
		{
			get
			{
				return commandShell;
			}
			set
			{
				commandShell = value;
			}
		}
		public string Display
		{
			get
			{
				return display;
			}
			set
			{
				display = value;
			}
		}
		public string StartScript
		{
			get
			{
				return startScript;
			}
			set
			{
				startScript = value;
			}
		}

		/// <summary>
		/// Create a request to start a RallaVik command shell or
		/// run a RallaVik script.
		/// </summary>
		/// <param name="user">Name of the user running the command</param>
		/// <param name="loginPassword">Password of the user running the command</param>
		/// <param name="loginMacroDir">Working directory</param>
		/// <returns></returns>
        internal override LogonRequest CreateLogonRequest(string user, string loginPassword, string loginMacroDir)
		{
			// Adds the shell, display and script settings to the standard logon request.
			LogonRunRequest logon = new LogonRunRequest(user, loginPassword, 
				loginMacroDir);
			logon.CommandShell = commandShell;
			logon.Display = display;
			logon.StartScript = startScript;
			return logon;
		}

	}

}
