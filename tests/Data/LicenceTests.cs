using RallaVik.Data;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.Data
{
	public class LicenceTests
	{
		[Fact]
		public void LicenceChecksAndBorrowsAreRefused()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				Assert.False(connection.LicenseCheck("Graphics", "1"));
				LicenseBaton baton = new LicenseBaton(connection, "Reports", "studio", 60);
				Assert.False(baton.Borrow());
				Assert.Equal(0, baton.BatonID);
			}
		}
	}
}
