using System;
using System.Data;
using System.Windows.Forms;

namespace RallaVik.Desktop.Modules.DataGrid
{
    /// <summary>
    /// Read-only grid that shows the rows of a data table or view.
    /// </summary>
    public class RallaVikGrid : DataGridView
    {
        public RallaVikGrid()
        {
            this.ReadOnly = true;
            this.AllowUserToAddRows = false;
        }

        /// <summary>
        /// Shows the rows of the first table of the data set; a data set without tables leaves
        /// the grid empty.
        /// </summary>
        public void SetDataSource(DataSet dataSet)
        {
            this.DataSource = dataSet.Tables.Count > 0 ? dataSet.Tables[0] : null;
        }
    }
}
