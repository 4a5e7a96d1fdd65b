// Data file (copy of stubs/MetaServer/example/example.data): one record a line, fields split by '|', '#' comment lines:
// user|name|password  server|name|title|host|port|macrodir  vnc|host:port  entity|name|type|description|units
// attribute|entity|name|S/F/T/D|value  row|entity|value|... (one per attribute)  history|ENTITY.ATTRIBUTE|yyyy-MM-dd HH:mm:ss|number
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

using RallaVik.Data;

namespace RallaVik.Tests.Support
{
	/// <summary>
	/// The meta server stand-in (bin/Debug/MetaServer.exe) run under mono on a free loopback port,
	/// with fresh temp copies of the example data file and of the example file folder.
	/// </summary>
	public sealed class MetaServerProcess : IDisposable
	{
		private readonly Process process;
		private readonly StringBuilder output = new StringBuilder();
		private readonly ManualResetEvent started = new ManualResetEvent(false);
		private readonly string folder;

		public int Port { get; private set; }
		public string Root { get; private set; }
		public string DataFile { get; private set; }
		public string User { get { return "operator"; } }
		public string Password { get { return "secret"; } }

		/// <summary>
		/// Everything the stand-in has printed so far, a line per request.
		/// </summary>
		public string Output
		{
			get { lock (output) return output.ToString(); }
		}

		private MetaServerProcess(string extraArguments)
		{
			string bin = Path.GetDirectoryName(new Uri(typeof(MetaServerProcess).Assembly.CodeBase).LocalPath);
			string example = bin;
			while (!File.Exists(Path.Combine(example, "stubs/MetaServer/example/example.data")))
				example = Path.GetDirectoryName(example);
			example = Path.Combine(example, "stubs/MetaServer/example");
			folder = Path.Combine(Path.GetTempPath(), "metaserver-" + Guid.NewGuid().ToString("N"));
			Root = Path.Combine(folder, "files");
			DataFile = Path.Combine(folder, "example.data");
			Directory.CreateDirectory(folder);
			File.Copy(Path.Combine(example, "example.data"), DataFile);
			Copy(Path.Combine(example, "files"), Root);

			ProcessStartInfo info = new ProcessStartInfo("mono",
				"\"" + Path.Combine(bin, "MetaServer.exe") + "\" --port 0 --root \"" + Root + "\" --data \"" + DataFile + "\" " + extraArguments);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			process = Process.Start(info);
			Thread reader = new Thread(ReadOutput) { IsBackground = true };
			reader.Start();
			if (!started.WaitOne(30000))
				throw new InvalidOperationException("The meta server stand-in did not start: " + Output);
		}

		public static MetaServerProcess Start()
		{
			return new MetaServerProcess(string.Empty);
		}

		/// <summary>
		/// Starts it with more command-line options, e.g. "--vnc localhost:5957".
		/// </summary>
		public static MetaServerProcess Start(string extraArguments)
		{
			return new MetaServerProcess(extraArguments);
		}

		/// <summary>
		/// A connection pointed at the stand-in, not yet opened.
		/// </summary>
		public RallaVikConnection Connection()
		{
			RallaVikConnection connection = new RallaVikConnection();
			connection.HostName = "127.0.0.1";
			connection.Port = Port;
			return connection;
		}

		/// <summary>
		/// A connection pointed at the stand-in, opened and logged on as <see cref="User"/>.
		/// </summary>
		public RallaVikConnection LoggedOnConnection()
		{
			RallaVikConnection connection = Connection();
			connection.Open();
			connection.Login(User, Password);
			return connection;
		}

		private void ReadOutput()
		{
			string line;
			while ((line = process.StandardOutput.ReadLine()) != null)
			{
				lock (output)
					output.AppendLine(line);
				const string listening = "listening on 127.0.0.1:";
				if (line.Contains(listening))
				{
					Port = int.Parse(line.Substring(line.IndexOf(listening) + listening.Length));
					started.Set();
				}
			}
		}

		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			foreach (string directory in Directory.GetDirectories(from))
				Copy(directory, Path.Combine(to, Path.GetFileName(directory)));
		}

		public void Dispose()
		{
			if (!process.HasExited)
				process.Kill();
			process.WaitForExit(5000);
			try { Directory.Delete(folder, true); } catch (IOException) { }
		}
	}
}
