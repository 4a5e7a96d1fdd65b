using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.Data
{
	public class LogonTests
	{
		[Fact]
		public void LoginWithTheRightPasswordOpensTheConnectionAndAWrongOneRaises()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = new RallaVikConnection())
			using (RallaVikConnection intruder = server.Connection())
			{
				// ServerAddress takes the host and the port together, as "host:port".
				connection.ServerAddress = "127.0.0.1:" + server.Port;
				connection.Open();
				connection.Login(server.User, server.Password);
				Assert.Equal(System.Data.ConnectionState.Open, connection.State);

				// A second connection to the same server: a wrong password raises and leaves it
				// not logged in.
				intruder.Open();
				Assert.Throws<RallaVikException>(() => intruder.Login(server.User, "wrong"));
				Assert.False(intruder.LoggedIn);
			}
		}
	}
}
