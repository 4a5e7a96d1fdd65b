using RallaVik.Data;
using RallaVik.Desktop.Framework;
using Xunit;

namespace RallaVik.Tests.DataGrid
{
    public class DesktopMessageTests
    {
        [Fact]
        public void MessageTextGivesHostResourceActionAndParameters()
        {
            // The host, port kept, is the text before the first slash. The resource runs up to
            // '?', and the action runs up to the first '&'. After that come name=value pairs.
            // TextBody keeps the whole text unchanged.
            DesktopMessage message = DesktopMessage.Create("DataGrid", null, "plant:48721/data/flow.dbf?Run&unit=kg&sort=name");
            Assert.Equal("DataGrid", message.ModuleName);
            Assert.Equal("plant:48721", message.ResourceHostName);
            Assert.Equal("data/flow.dbf", message.ResourceName);
            Assert.Equal("Run", message.Action);
            Assert.Equal(2, message.Parameters.Count);
            Assert.Equal("unit", message.Parameters[0].Name);
            Assert.Equal("kg", message.Parameters[0].Value);
            Assert.Equal("plant:48721/data/flow.dbf?Run&unit=kg&sort=name", message.TextBody);
        }

        [Fact]
        public void LocalhostResourceLivesOnTheOriginatingConnection()
        {
            RallaVikConnection origin = new RallaVikConnection();
            origin.ServerAddress = "origin:7001";
            // Matching localhost ignores case. A text with no host part also falls back to the
            // originating connection's server address.
            Assert.Equal("origin:7001", DesktopMessage.Create("DataGrid", origin, "LOCALHOST/flow.dbf").ResourceHostName);
            Assert.Equal("origin:7001", DesktopMessage.Create("DataGrid", origin, "flow.dbf").ResourceHostName);
            // With no originating connection, localhost leaves the host undefined instead of
            // naming one.
            Assert.False(DesktopMessage.Create("DataGrid", null, "localhost/flow.dbf").ResourceHostNameDefined);
        }
    }
}
