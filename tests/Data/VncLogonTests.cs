using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RallaVik.Data;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.Data
{
	public class VncLogonTests
	{
		[Fact]
		public void AfterAVncLogonTheSocketReachesTheVncServer()
		{
			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
			TcpListener vncServer = new TcpListener(IPAddress.Loopback, 0);
			vncServer.Start();
			// The fake VNC server sends a 12-byte banner ("RFB 003.008\n") and then waits for 12
			// bytes back.
			Thread greeter = new Thread(() =>
			{
				using (Socket client = vncServer.AcceptSocket())
				{
					client.Send(Encoding.ASCII.GetBytes("RFB 003.008\n"));
					client.Receive(new byte[12]);
				}
			});
			greeter.Start();
			using (MetaServerProcess server = MetaServerProcess.Start("--vnc 127.0.0.1:" + ((IPEndPoint)vncServer.LocalEndpoint).Port))
			using (VncStartConnection connection = new VncStartConnection())
			{
				connection.HostName = "127.0.0.1";
				connection.Port = server.Port;
				connection.Open();
				connection.Login(server.User, server.Password);

				Socket socket = connection.ExtractSocket();
				byte[] banner = new byte[12];
				// Receive may return fewer bytes than asked for, so the loop runs until all 12 are
				// in.
				for (int read = 0; read < 12; )
					read += socket.Receive(banner, read, 12 - read, SocketFlags.None);
				// The banner is echoed back so the greeter's Receive returns and Join can finish.
				socket.Send(banner);
				Assert.Equal("RFB 003.008\n", Encoding.ASCII.GetString(banner));
				greeter.Join();
				socket.Close();
			}
			vncServer.Stop();
		}
	}
}
