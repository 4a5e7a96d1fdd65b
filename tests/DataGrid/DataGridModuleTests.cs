using System.Windows.Forms;
using RallaVik.Data;
using RallaVik.Desktop.Framework;
using RallaVik.Desktop.Modules.DataGrid;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.DataGrid
{
    public class DataGridModuleTests
    {
        [Fact]
        public void DataGridMessageForADbfEndsInAGridTab()
        {
            using (MetaServerProcess server = MetaServerProcess.Start())
            using (RallaVikConnection connection = server.LoggedOnConnection())
            {
                TestShell shell = new TestShell { Connection = connection };
                // The loader is disposed before the message is sent; the module it created stays
                // in the shell's list and must still answer the message.
                using (DesktopModuleLoader loader = new DesktopModuleLoader(shell))
                {
                    loader.LoadModules(typeof(DataGridForm).Assembly.Location);
                }
                Assert.Equal("DataGrid", Assert.Single(shell.LoadedModules).ModuleName);

                // The resource names localhost, so it lives on the connection the message came
                // from. The tab takes the file name as its title.
                Assert.True(shell.ProcessDesktopMessage(DesktopMessage.Create("DataGrid", connection, "localhost/data/table.dbf?Open")));
                Form tab = Assert.Single(shell.Tabs);
                Assert.Equal("table.dbf", tab.Text);
                Assert.Equal(3, DataGridFormTests.ShownGrid(tab).Rows.Count);
                tab.Dispose();
            }
        }
    }
}
