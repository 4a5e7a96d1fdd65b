using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Desktop.Framework;

namespace RallaVik.Desktop.Modules.DataGrid
{
    /// <summary>
    /// Desktop module that supports the display of data in a grid.
    /// </summary>
    public class DataGridModule : DesktopModule
    {
        private IContainer components;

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
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "DataGridModule";
        }

        public DataGridModule()
        {
            InitializeComponent();
        }

        public DataGridModule(IDesktopShell desktopShell) : base(desktopShell)
        {
            InitializeComponent();
        }

        public override string ModuleName
        {
            get { return "DataGrid"; }
        }

        public override string Title
        {
            get { return "Data Table Grid"; }
        }

        public override string Version
        {
            get { return "1.0.0"; }
        }

        public override string Description
        {
            get
            {
                return "Displays tabular data in a grid layout where the columns can be sorted, filtered and some basic summary calculations performed if required.";
            }
        }

        public override string HelpFile
        {
            get
            {
                return base.Shell.HelpFile;
            }
        }

        public override string TopicName
        {
            get
            {
                return "Data_Grid_Module.htm";
            }
        }

        public override bool ProcessDesktopMessage(DesktopMessage message)
        {
            if (message.ResourceNameSpecified && message.ResourceHostNameDefined)
            {
                RallaVikConnection connection = base.Shell.GetConnection(message.ResourceHostName);

                // Only a logged-in connection is used. Otherwise the method returns false and
                // nothing is shown.
                if (connection != null && connection.LoggedIn)
                {
                    // Compared without case. Any other action, including none, opens the resource
                    // as a data file.
                    if (string.Compare(message.Action, "Run", ignoreCase : true) == 0)
                    {
                        DisplayScriptFileResults(connection, message.ResourceName, "Data Grid");
                    }
                    else
                    {
                        // The tab title is the file name only, without its directory.
                        string baseTitle = System.IO.Path.GetFileName(message.ResourceName);
                        DisplayDbaseFile(connection, message.ResourceName, baseTitle);
                    }

                    // True is returned even if displaying later fails, because RunAndDisplay
                    // reports its own errors.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Doubles each single quote so a path stays inside the quoted script literal, e.g.
        /// O'Brien.dbf becomes O''Brien.dbf. A null value stays null.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void DisplayDbaseFile(RallaVikConnection connection, string filename, string title)
        {
            RunAndDisplay(connection, DbaseFileScript(filename), title);
        }

        /// <summary>
        /// The script that shows a dBase file: it creates a view of the file and returns its name.
        /// </summary>
        internal static string DbaseFileScript(string filename)
        {
            StringWriter script = new StringWriter();

            // The view is always named TEMPVIEW, and the grid is given the whole script, which
            // returns that name.
            script.WriteLine("CREATE VIEW TEMPVIEW AS SELECT * FROM FILE '{0}';", EscapeLiteral(filename));
            script.WriteLine("RETURN 'TEMPVIEW';");

            return script.ToString();
        }

        private void DisplayScriptFileResults(RallaVikConnection connection, string scriptFile, string title)
        {
            StringWriter script = new StringWriter();

            script.WriteLine("RUN METASCRIPT '{0}';", EscapeLiteral(scriptFile));
            // The returned name relies on the stored script creating a view called TEMPVIEW.
            script.WriteLine("RETURN 'TEMPVIEW';");

            RunAndDisplay(connection, script.ToString(), title);
        }

        private void RunAndDisplay(RallaVikConnection connection, string script, string title)
        {
            try
            {
                DataGridForm gridForm = new DataGridForm();

                gridForm.Text = title;
                gridForm.SetDatabaseViewScript(connection, script);
                base.Shell.ShowTab(gridForm);
            }
            catch (Exception ex)
            {
                this.Shell.ReportError("An error occurred while attempting to display grid data:"
                   + System.Environment.NewLine + ex.Message);
            }
        }
    }
}
