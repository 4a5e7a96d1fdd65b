using System.Globalization;
using System.Linq;
using System.Threading;
using RallaVik.Data;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.Data
{
	public class EntityValueTests
	{
		[Fact]
		public void AWatchedValueArrivesAndFollowsASet()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				EntityValue level = connection.GetEntityValue("TANK1", "LEVEL");
				int changes = 0;
				level.StringValueChanged += (sender, args) => changes++;
				// Messages are handled one per ReadOneMessage call. HasValue stays false until the
				// first value has been read.
				while (!level.HasValue)
					connection.ReadOneMessage();
				Assert.Equal(3.25m, level.DecimalValue);

				connection.SetValue("TANK1", "LEVEL", "4.5");
				// The set goes to the server. The local value follows only when the change comes
				// back as a message.
				while (changes < 1)
					connection.ReadOneMessage();
				Assert.Equal(4.5m, level.DecimalValue);

				// A machine that writes decimals with a comma reads and writes the server's points.
				CultureInfo culture = Thread.CurrentThread.CurrentCulture;
				Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
				try
				{
					// Under de-DE the same value still reads as 4.5, not as a misparsed number.
					Assert.Equal(4.5m, level.DecimalValue);
					int before = changes;
					// Setting DecimalValue sends the value. The loop waits for the change to come
					// back from the server.
					level.DecimalValue = 5.75m;
					while (changes == before)
						connection.ReadOneMessage();
					// The string keeps the point, "5.75", whatever the thread's culture.
					Assert.Equal("5.75", level.StringValue);
				}
				finally
				{
					// This runs in finally, so a failed assertion cannot leave de-DE set for later
					// tests on this thread.
					Thread.CurrentThread.CurrentCulture = culture;
				}
			}
		}

		[Fact]
		public void SeveralValuesComeBackInTheOrderAsked()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				string[] values = new string[2];
				// The array needs one slot per name; each slot is filled in the order of the
				// names.
				connection.GetEntityValues(new[] { "PUMP1.FLOW", "TANK1.STATUS" }, values);
				Assert.Equal(new[] { "12.5", "FILLING" }, values);
			}
		}

		[Fact]
		public void ANonAsciiValueGoesAndComesBackWhole()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.LoggedOnConnection())
			{
				connection.SetValue("TANK1", "STATUS", "Füllung läuft");
				Assert.Equal("Füllung läuft", connection.Run("RETURN TANK1.STATUS;"));
			}
		}

		[Fact]
		public void EntityDetailsAndAttributesAreServed()
		{
			using (MetaServerProcess server = MetaServerProcess.Start())
			using (RallaVikConnection connection = server.Connection())
			using (Entity tank = connection.GetEntity("TANK1"))
			{
				connection.Open();
				connection.Login(server.User, server.Password);

				tank.UpdateEntityDetails(true);
				Assert.Equal("m", tank.EngineeringUnits);
				Assert.Equal(10m, tank.ScaleHigh);
				Assert.Contains("LEVEL", tank.AttributeNames.Cast<string>());
			}
		}
	}
}
