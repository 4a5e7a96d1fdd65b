/*
 * Runs a script on a server by wrapping a LogonRunConnection. Shell, display, script, host and
 * port are forwarded straight to the connection, while user name, password and macro directory are
 * held here. Run opens the connection, logs in with the stored credentials and then closes it,
 * even when opening or login throws.
 */
using RallaVik.Serialization;
using RallaVik.Common;

namespace RallaVik.Data
{
	/// <summary>
	/// This class provides a simple class that makes it possible to execute a RallaVik script remotely.
	/// </summary>
	public class RemoteCommand
	{
		private LogonRunConnection connection = new LogonRunConnection();

		public string CommandShell
		{
			get {return this.connection.CommandShell;}
			set {this.connection.CommandShell = value;}
		}
		
		public string Display
		{
			get {return this.connection.Display;}
			set {this.connection.Display = value;}
		}

		public string Script
		{
			get {return this.connection.StartScript;}
			set {this.connection.StartScript = value;}
		}

		private string userName;
		public string UserName
		{
			get {return this.userName;}
			set {this.userName = value;}
		}

		private string password;
		public string Password
		{
			get {return this.password;}
			set {this.password = value;}
		}

		/// <summary>
		/// Defaults to an empty string, while the user name and password start as null.
		/// </summary>
		private string macrodir = string.Empty;
		public string MacroDir
		{
			get {return this.macrodir;}
			set {this.macrodir = value;}
		}
		
		public string HostName
		{
			get {return this.connection.HostName;}
			set {this.connection.HostName = value;}
		}

		public int Port
		{
			get {return this.connection.Port;}
			set {this.connection.Port = value;}
		}

		public string HostNameAndPort
		{
			get {return this.connection.HostNameAndPort;}
			set {this.connection.HostNameAndPort = value;}
		}

		public void Run()
		{
			// Exceptions from Open or Login still reach the caller, after Close has run.
			try
			{
				this.connection.Open();
				this.connection.Login(this.UserName, this.Password);
			}
			finally
			{
				this.connection.Close();
			}
		}
	}
}
