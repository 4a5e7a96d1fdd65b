using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using RallaVik.Common;
using RallaVik.Tests.Support;
using RallaVik.Vnc.Windows.Forms;
using Xunit;

namespace RallaVik.Tests.Vnc
{
	public class VncViewerTests
	{
		[Fact]
		public void DirectConnectShowsTheScreenAndSendsClicksAndKeys()
		{
			using (X11VncProcess server = X11VncProcess.Start())
			using (VncForm viewer = OpenViewer(new VncSessionSettings { Host = "127.0.0.1:" + server.Port, ConnectToVncDirectly = true }))
			{
				VncControl control = (VncControl)viewer.Controls[0];
				Pump(() => PixelAt(control, X11VncProcess.ColorPoint) == X11VncProcess.Color);
				Assert.Equal(X11VncProcess.Color, PixelAt(control, X11VncProcess.ColorPoint));

				Point p = X11VncProcess.EventPoint;
				Raise(control, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
				Raise(control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
				Raise(control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
				// This is the key code with the Shift modifier flag, as Windows Forms reports a
				// Shift press.
				Raise(control, "OnKeyDown", new KeyEventArgs(Keys.ShiftKey | Keys.Shift));
				Raise(control, "OnKeyUp", new KeyEventArgs(Keys.ShiftKey | Keys.Shift));
				Raise(control, "OnKeyPress", new KeyPressEventArgs('a'));

				// Each xev event takes three lines; the button or keysym is on the third.
				Pump(() => Regex.IsMatch(server.Events, @"KeyRelease event(.*\n){2}.*keysym 0x61, a"));
				Assert.Matches(@"ButtonPress event(.*\n){2}.*button 1,", server.Events);
				Assert.Matches(@"ButtonRelease event(.*\n){2}.*button 1,", server.Events);
				Assert.Matches(@"KeyPress event(.*\n){2}.*Shift_L", server.Events);
				Assert.Matches(@"KeyRelease event(.*\n){2}.*keysym 0x61, a", server.Events);
			}
		}

		[Fact]
		public void MetaServerLogonBridgesToTheVncServer()
		{
			using (X11VncProcess vnc = X11VncProcess.Start())
			using (MetaServerProcess meta = MetaServerProcess.Start("--vnc 127.0.0.1:" + vnc.Port))
			using (VncForm viewer = OpenViewer(new VncSessionSettings { Host = "127.0.0.1:" + meta.Port,
				User = meta.User, Password = meta.Password, StartScript = "start desktop", DisplayDelayForStartScript = 0 }))
			{
				// The display is asked for once the start script has run.
				VncControl control = (VncControl)viewer.Controls[0];
				Pump(() => PixelAt(control, X11VncProcess.ColorPoint) == X11VncProcess.Color);
				Assert.Equal(X11VncProcess.Color, PixelAt(control, X11VncProcess.ColorPoint));
			}
		}

		[Fact]
		public void SavedSessionLoadsBackIntoTheForm()
		{
			// A fresh name keeps saved sessions from other runs out of the test.
			string name = "test-" + Guid.NewGuid().ToString("N");
			Assert.Null(VncSessionSettings.Load(name));
			using (VncConnectionForm form = new VncConnectionForm())
			{
				form.Show();
				// Login saves the session, even though nothing listens on port 1.
				form.LoadSettings(new VncSessionSettings { Name = name, Host = "127.0.0.1:1", User = "operator",
					FrameBufferWidth = 1280, FrameBufferHeight = 1024, FrameBufferDepth = 16, ConnectToVncDirectly = true });
				((Button)form.Controls.Find("loginButton", true)[0]).PerformClick();
			}
			using (VncConnectionForm form = new VncConnectionForm())
			{
				form.Show();
				TextBox sessionBox = (TextBox)form.Controls.Find("sessionTextBox", true)[0];
				sessionBox.Text = name;
				// Return in the session box loads the saved session named there.
				Raise(sessionBox, "OnKeyUp", new KeyEventArgs(Keys.Return));

				VncSessionSettings loaded = form.GetSettings();
				Assert.Equal("127.0.0.1:1", loaded.Host);
				Assert.Equal("operator", loaded.User);
				Assert.Equal(new Size(1280, 1024), new Size(loaded.FrameBufferWidth, loaded.FrameBufferHeight));
				Assert.Equal(16, loaded.FrameBufferDepth);
				Assert.True(loaded.ConnectToVncDirectly);
			}
		}

		[Fact]
		public void ServerCutTextIsADesktopMessageOrClipboardText()
		{
			// Port 0 lets the system pick a free port, which LocalEndpoint then gives.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			ManualResetEvent done = new ManualResetEvent(false);
			Thread server = new Thread(() =>
			{
				try
				{
					Socket socket = listener.AcceptSocket();
					// RFB 3.3 handshake without security, then a 1x1 desktop of 32-bit pixels.
					socket.Send(Encoding.ASCII.GetBytes("RFB 003.008\n"));
					// Reads the viewer's 12-byte version reply, so the next send is not taken for
					// part of it.
					Receive(socket, 12);
					// Security type 1 (None) as one 32-bit word, so no authentication exchange
					// follows.
					socket.Send(new byte[] { 0, 0, 0, 1 });
					// Reads the viewer's one-byte shared flag, which must come before ServerInit.
					Receive(socket, 1);
					// This is the 24-byte ServerInit: width 1 and height 1 as big-endian 16-bit
					// values, 32 bits per pixel, depth 24, little-endian, true colour, red, green
					// and blue maxima of 255, shifts 16, 8 and 0, three bytes of padding, and an
					// empty desktop name.
					socket.Send(new byte[] { 0, 1, 0, 1, 32, 24, 0, 1, 0, 255, 0, 255, 0, 255, 16, 8, 0, 0, 0, 0, 0, 0, 0, 0 });
					// Text framed by characters 1, 2 and 3 must come out as a desktop message
					// labelled Browser and must not reach the clipboard.
					socket.Send(CutText("\u0001Desktop.Browser\u0002http://localhost/\u0003"));
					socket.Send(CutText("plain text"));
					// Keeps the connection open until the asserts are done, so the viewer never
					// sees a hang-up while it is still reading.
					done.WaitOne(30000);
					socket.Close();
				}
				catch (SocketException)
				{
					// The viewer hung up: the asserts tell what it got.
				}
			}) { IsBackground = true };
			server.Start();
			Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			client.Connect(listener.LocalEndpoint);
			using (VncForm viewer = new VncForm())
			{
				object sender = null;
				TextEventArgs message = null;
				viewer.DesktopMessageReceived += (s, e) => { sender = s; message = e; };
				viewer.VncSessionSettings = new VncSessionSettings { ConnectToVncDirectly = true };
				viewer.Socket = client;
				viewer.Show();
				viewer.StartCommunications();

				Pump(() => message != null && Clipboard.GetText() == "plain text");
				Assert.Equal("plain text", Clipboard.GetText());
				Assert.IsType<VncControl>(sender);
				Assert.Equal("Browser", message.Label);
				Assert.Equal("http://localhost/", message.Text);
			}
			done.Set();
			server.Join();
			listener.Stop();
		}

		/// <summary>
		/// Logs in with the connection form as the Studio does, then opens the viewer on the socket.
		/// </summary>
		private static VncForm OpenViewer(VncSessionSettings settings)
		{
			using (VncConnectionForm dialog = new VncConnectionForm())
			{
				// If login hangs, closing the dialog makes ShowDialog return Cancel, so the assert
				// fails instead of blocking.
				System.Windows.Forms.Timer giveUp = new System.Windows.Forms.Timer { Interval = 30000 };
				giveUp.Tick += (s, e) => dialog.Close();
				// ShowDialog blocks, so the form is filled and Login pressed from inside its modal
				// loop.
				dialog.Shown += (s, e) =>
				{
					dialog.LoadSettings(settings);
					giveUp.Start();
					((Button)dialog.Controls.Find("loginButton", true)[0]).PerformClick();
				};
				Assert.Equal(DialogResult.OK, dialog.ShowDialog());
				giveUp.Dispose();

				VncForm viewer = new VncForm();
				viewer.VncSessionSettings = dialog.GetSettings();
				viewer.Socket = dialog.RfbSocket;
				viewer.Show();
				viewer.StartCommunications();
				return viewer;
			}
		}

		private static Color PixelAt(Control control, Point point)
		{
			using (Bitmap image = new Bitmap(control.Width, control.Height))
			{
				control.DrawToBitmap(image, new Rectangle(Point.Empty, control.Size));
				// A point outside a control that is still too small gives Color.Empty, so Pump
				// keeps waiting.
				return point.X < image.Width && point.Y < image.Height ? Color.FromArgb(image.GetPixel(point.X, point.Y).ToArgb()) : Color.Empty;
			}
		}

		/// <summary>
		/// Runs the message loop until the condition holds, 30 seconds at most.
		/// </summary>
		private static void Pump(Func<bool> condition)
		{
			// The condition is checked before each pump. On timeout this returns without failing,
			// so callers assert afterwards.
			for (DateTime end = DateTime.Now.AddSeconds(30); !condition() && DateTime.Now < end; Thread.Sleep(20))
				Application.DoEvents();
		}

		/// <summary>
		/// Calls a protected event method, as Windows Forms does on input.
		/// </summary>
		private static void Raise(Control control, string method, EventArgs args)
		{
			// Looking the method up by argument type picks the overload that takes these event
			// args.
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { args.GetType() }, null)
				.Invoke(control, new object[] { args });
		}

		private static void Receive(Socket socket, int count)
		{
			byte[] buffer = new byte[count];
			// got starts at 1 only so that the first test passes.
			for (int read = 0, got = 1; read < count; read += got)
				if ((got = socket.Receive(buffer, read, count - read, SocketFlags.None)) == 0)
					throw new SocketException((int)SocketError.ConnectionReset);
		}

		private static byte[] CutText(string text)
		{
			// RFB cut text is Latin-1.
			byte[] bytes = Encoding.GetEncoding("ISO-8859-1").GetBytes(text);
			// A ServerCutText message is type 3, three bytes of padding, a 32-bit big-endian
			// length, then the text.
			byte[] message = new byte[8 + bytes.Length];
			message[0] = 3;
			// Only the low byte of the length is set, so texts must stay under 256 bytes.
			message[7] = (byte)bytes.Length;
			bytes.CopyTo(message, 8);
			return message;
		}
	}
}
