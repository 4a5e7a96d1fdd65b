// Stand-in for the RallaVik meta server: the console program that listens for RallaVik clients.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace RallaVik.MetaServer
{
	/// <summary>
	/// Starts the stand-in: <c>MetaServer.exe --port N --root folder --data file [--vnc host:port]</c>.
	/// Port 0 takes a free port; the first line printed names the port listened on.
	/// </summary>
	internal static class Program
	{
		private static int Main(string[] args)
		{
			int port = 48721;
			string root = ".";
			string dataFile = null;
			string vnc = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--port": port = int.Parse(args[i + 1]); break;
					case "--root": root = args[i + 1]; break;
					case "--data": dataFile = args[i + 1]; break;
					case "--vnc": vnc = args[i + 1]; break;
					default:
						Console.Error.WriteLine("usage: MetaServer.exe --port N --root folder --data file [--vnc host:port]");
						return 1;
				}
			}
			if (dataFile == null)
			{
				Console.Error.WriteLine("usage: MetaServer.exe --port N --root folder --data file [--vnc host:port]");
				return 1;
			}

			ServerData data = ServerData.Load(dataFile, Path.GetFullPath(root));
			if (vnc != null)
				data.VncServer = vnc;

			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Log("MetaServer listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
			while (true)
			{
				Socket socket = listener.AcceptSocket();
				ClientSession session = new ClientSession(socket, data);
				Thread thread = new Thread(session.Run);
				thread.IsBackground = true;
				thread.Start();
			}
		}

		private static readonly object logLock = new object();

		/// <summary>
		/// One line per request (or event) on standard output.
		/// </summary>
		internal static void Log(string line)
		{
			lock (logLock)
			{
				Console.WriteLine(line);
				Console.Out.Flush();
			}
		}
	}
}
