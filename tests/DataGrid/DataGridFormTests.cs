using System.Windows.Forms;
using RallaVik.Data;
using RallaVik.Desktop.Framework;
using RallaVik.Desktop.Modules.DataGrid;
using RallaVik.Tests.Support;
using Xunit;

namespace RallaVik.Tests.DataGrid
{
    public class DataGridFormTests
    {
        /// <summary>
        /// Shows the form and returns its grid.
        /// </summary>
        internal static DataGridView ShownGrid(Form form)
        {
            form.Show();
            // The grid is taken to be the form's first control.
            return (DataGridView)form.Controls[0];
        }

        [Fact]
        public void ViewScriptAndDbfFileNameShowTheTableRows()
        {
            using (MetaServerProcess server = MetaServerProcess.Start())
            using (RallaVikConnection connection = server.LoggedOnConnection())
            using (DataGridForm scriptForm = new DataGridForm())
            using (DataGridForm fileForm = new DataGridForm())
            {
                scriptForm.SetDatabaseViewScript(connection, "CREATE VIEW V AS SELECT * FROM FILE 'data/table.dbf';\nRETURN 'V';");
                DataGridView grid = ShownGrid(scriptForm);
                // The view has three rows. A count of 3 also shows the grid adds no extra row for
                // new entries.
                Assert.Equal(3, grid.Rows.Count);
                Assert.Equal("NAME", grid.Columns[0].HeaderText);
                Assert.Equal("VALVE3", grid.Rows[2].Cells["NAME"].Value);
                Assert.Equal(7.25m, grid.Rows[1].Cells["FLOW"].Value);

                // The Studio passes the .dbf file name itself.
                fileForm.SetDatabaseViewScript(connection, "data/table.dbf");
                // A bare file name must give the same columns and rows as the full view script.
                Assert.Equal(grid.ColumnCount, ShownGrid(fileForm).ColumnCount);
                Assert.Equal("VALVE3", ShownGrid(fileForm).Rows[2].Cells["NAME"].Value);
            }
        }

        [Fact]
        public void ConnectionNotLoggedOnRaisesLoginRequiredAndShowsNothing()
        {
            using (DataGridForm form = new DataGridForm())
            {
                int raised = 0;
                form.LoginRequired += (sender, e) => raised++;
                // This connection was never opened. The form raises LoginRequired once and binds
                // no data.
                form.SetDatabaseViewScript(new RallaVikConnection(), "RETURN 'V';");
                Assert.Equal(1, raised);
                Assert.Null(((DataGridView)form.Controls[0]).DataSource);
            }
        }
    }
}
