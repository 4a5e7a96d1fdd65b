// A real VNC server for the viewer tests: Xvfb on a free display, x11vnc serving it on a free
// loopback port, a window of a known colour (xmessage) and an event printer (xev) whose output
// shows the keys and clicks that reached the display. Needs xvfb, x11vnc and x11-utils.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace RallaVik.Tests.Vnc
{
	public sealed class X11VncProcess : IDisposable
	{
		/// <summary>
		/// The colour of the area <see cref="ColorPoint"/> lies in.
		/// </summary>
		public static readonly Color Color = Color.FromArgb(0x33, 0x66, 0xcc);
		public static readonly Point ColorPoint = new Point(100, 100);

		/// <summary>
		/// A point in the xev window, which gets the keys while the pointer is over it.
		/// </summary>
		public static readonly Point EventPoint = new Point(450, 150);

		private readonly List<Process> processes = new List<Process>();
		private readonly StringBuilder events = new StringBuilder();

		public int Port { get; private set; }

		private X11VncProcess()
		{
			int display = 70;
			while (File.Exists("/tmp/.X" + display + "-lock"))
				display++;
			string x = ":" + display;
			Start("Xvfb", x + " -screen 0 640x480x24", null);
			WaitFor(() => File.Exists("/tmp/.X11-unix/X" + display), "Xvfb " + x);

			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			bool listening = false;
			Start("x11vnc", "-display " + x + " -rfbport " + Port + " -localhost -nopw -shared -forever -nonap",
				line => listening |= line.StartsWith("PORT="));
			WaitFor(() => listening, "x11vnc on " + x);

			string hex = ColorTranslator.ToHtml(Color);
			Start("xmessage", "-display " + x + " -geometry 300x200+0+0 -bg " + hex + " -fg " + hex + " -bd " + hex + " \" \"", null);
			Start("stdbuf", "-oL xev -display " + x + " -geometry 300x300+320+0", line => { lock (events) events.AppendLine(line); });
			WaitFor(() => Events.Contains("MapNotify"), "xev on " + x);
		}

		public static X11VncProcess Start()
		{
			return new X11VncProcess();
		}

		/// <summary>
		/// What xev has printed so far.
		/// </summary>
		public string Events
		{
			get { lock (events) return events.ToString(); }
		}

		private void Start(string program, string arguments, Action<string> onLine)
		{
			ProcessStartInfo info = new ProcessStartInfo(program, arguments);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			Process process = Process.Start(info);
			processes.Add(process);
			process.OutputDataReceived += (sender, e) => { if (e.Data != null && onLine != null) onLine(e.Data); };
			process.ErrorDataReceived += (sender, e) => { };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
		}

		private static void WaitFor(Func<bool> condition, string what)
		{
			for (int i = 0; !condition(); i++)
			{
				if (i == 300)
					throw new TimeoutException(what + " did not start.");
				Thread.Sleep(50);
			}
		}

		public void Dispose()
		{
			// Stopped in reverse order, with SIGTERM so that Xvfb removes its lock file.
			for (int i = processes.Count - 1; i >= 0; i--)
			{
				if (!processes[i].HasExited)
					Process.Start("kill", processes[i].Id.ToString()).WaitForExit();
				processes[i].WaitForExit(5000);
			}
		}
	}
}
