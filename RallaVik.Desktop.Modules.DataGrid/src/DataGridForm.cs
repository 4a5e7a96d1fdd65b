using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RallaVik.Data;

namespace RallaVik.Desktop.Modules.DataGrid
{
    /// <summary>
    /// Form that runs a metascript whose result names a view and shows the rows of that view
    /// in a grid.
    /// </summary>
    public class DataGridForm : Form
    {
        private IContainer components;
        private RallaVikGrid grid;
        private string scriptCode;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grid = new RallaVik.Desktop.Modules.DataGrid.RallaVikGrid();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // grid
            // 
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(640, 400);
            this.grid.TabIndex = 0;
            // 
            // DataGridForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.grid);
            this.Name = "DataGridForm";
            this.Text = "Data Grid";
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        public DataGridForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raised when the connection of a script is not logged on, so a handler can log it on
        /// before the script runs.
        /// </summary>
        public event EventHandler LoginRequired;

        /// <summary>
        /// The script shown in the grid. Setting it runs the script on the default connection.
        /// </summary>
        public string ScriptCode
        {
            get { return scriptCode; }
            set
            {
                scriptCode = value;
                SetDatabaseViewScript(RallaVikConnectionRegistry.GetConnection(null), value);
            }
        }

        /// <summary>
        /// Runs the script on the connection and shows the rows of the view named by its result.
        /// A .dbf file name in place of the script is shown through a view created from that
        /// file, as the DataGrid module does. Nothing is shown while the connection stays logged
        /// off after LoginRequired.
        /// </summary>
        public void SetDatabaseViewScript(RallaVikConnection connection, string script)
        {
            if (script.EndsWith(".dbf", StringComparison.OrdinalIgnoreCase))
            {
                script = DataGridModule.DbaseFileScript(script);
            }

            if (!connection.LoggedIn && LoginRequired != null)
            {
                LoginRequired(this, EventArgs.Empty);
            }

            if (connection.LoggedIn)
            {
                using (RallaVikDataTableFiller filler = new RallaVikDataTableFiller(connection, script))
                {
                    filler.FillSynchronously();
                    grid.DataSource = filler.View;
                    if (filler.ServerFailure)
                    {
                        MessageBox.Show(filler.ServerFailureMessage.ErrorMessage, "Data Grid Error");
                    }
                }
            }
        }
    }
}
