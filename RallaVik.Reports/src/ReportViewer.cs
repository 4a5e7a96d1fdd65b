/*
 * Hosts a report viewer and runs a report template in it. A one-shot timer defers the work, which
 * asks for parameters, picks and logs in a connection, then lets a second timer poll query rows
 * into a filler until the report can be rendered. The fields report, connection, filler and
 * running carry state between these steps. Rendered runs and thrown errors end in
 * ReportFinishCleanUp or the catch in RunReport, which dispose the filler and release the
 * connection. Reports without a query script skip polling and render at once from current values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Design;
using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Script;
using RallaVik.Windows;
using RallaVik.Windows.SyncFusion;
using Syncfusion.Windows.Forms.Tools;

namespace RallaVik.Reports
{
    /// <summary>
    /// Runs reports.
    /// </summary>
    public class ReportViewer : UserControl
    {
        private ReportTemplate report;
        /// <summary>
        /// Either the host's connection or one from RallaVikConnectionRegistry; CloseConnection
        /// disposes only the latter and always clears the field.
        /// </summary>
        private RallaVikConnection connection;
        /// <summary>
        /// Non-null only while query rows are loading; HandleTimerTick polls it, and it is disposed
        /// and nulled when the run ends or fails.
        /// </summary>
        private RallaVikDataTableFiller filler;
        private Designer designer;
        private string scriptOutput;
        /// <summary>
        /// Set true when Run starts and false once no polling timer is left running.
        /// </summary>
        private bool running;
        private IRallaVikConnectionHost connectionHost;
        /// <summary>
        /// Last rows read by the filler; GetDataSet returns an empty DataSet while this is null, as
        /// it is after a current-value run.
        /// </summary>
        private DataView detailData;
        private System.Windows.Forms.Panel progressPanel;
        private Syncfusion.Windows.Forms.Tools.ProgressBarAdv progressBar;
        private DataDynamics.ActiveReports.Viewer.Viewer viewer;
        private System.Windows.Forms.Label progressLabel;
        /// <summary>
        /// Polls the filler; no Interval is set, so it keeps the Forms timer default of 100 ms.
        /// </summary>
        private System.Windows.Forms.Timer timer;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Constructs a report viewer.
        /// </summary>
        public ReportViewer()
        {
            this.InitializeComponent();
            // The panel stays hidden outside design mode until a run shows it.
            this.progressPanel.Visible = DesignMode;
        }

        /// <summary>
        /// Runs a report and displays it in this viewer.
        /// </summary>
        /// <param name="reportDesigner"></param>
        /// <param name="host"></param>
        public void Run(ReportDesigner reportDesigner, IRallaVikConnectionHost host)
        {
            this.designer = reportDesigner;
            this.connectionHost = host;
            Run(reportDesigner.RallaVikReport);
        }

        /// <summary>
        /// Runs a report and displays it in this viewer.
        /// </summary>
        /// <param name="reportTemplate"></param>
        /// <param name="host"></param>
        public void Run(ReportTemplate reportTemplate, IRallaVikConnectionHost host)
        {
            // Clears a designer left by an earlier run, so report.Run receives null.
            this.designer = null;
            this.connectionHost = host;
            Run(reportTemplate);
        }

        /// <summary>
        /// Gets the output from a Metascript produced by the last report run.
        /// </summary>
        public string ScriptOutput
        {
            get
            {
                if (this.scriptOutput == null)
                {
                    // Empty string before any run.
                    return string.Empty;
                }
                return this.scriptOutput;
            }
        }

        /// <summary>
        /// Gets whether a run has started and not yet ended.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return this.running;
            }
        }

        /// <summary>
        /// Gets whether there is a document with any pages.
        /// </summary>
        public bool HasReportDocument
        {
            get
            {
                // False both for no document and for a document with zero pages.
                return this.viewer.Document != null && this.viewer.Document.Pages.Count > 0;
            }
        }

        /// <summary>
        /// Gets the report document.
        /// </summary>
        public DataDynamics.ActiveReports.Document.Document Document
        {
            get
            {
                return this.viewer.Document;
            }
        }

        /// <summary>
        /// Clears the report document.
        /// </summary>
        public void ResetDocument()
        {
            if (this.viewer.Document != null)
            {
                // Keeps the document object but empties it, so HasReportDocument then returns
                // false.
                this.viewer.Document.Pages.Clear();
            }
        }

        private void Run(ReportTemplate reportTemplate)
        {
            Cursor.Current = Cursors.WaitCursor;

            this.scriptOutput = string.Empty;
            this.progressPanel.Visible = true;
            this.progressBar.Value = this.progressBar.Minimum;
            this.progressLabel.Text = "Logging in.";

            this.report = reportTemplate;
            // Rows of an earlier run are dropped, so GetDataSet never pairs them with this report.
            this.detailData = null;
            this.running = true;

            // Dropping the old document makes HasReportDocument false for the whole run.
            this.viewer.Document = null;

            // A Forms timer ticks on the UI thread after Run returns, so parameter dialogs, login
            // and querying start from a later message rather than inside this call.
            Timer t = new Timer();
            t.Interval = 1;
            t.Tick += new EventHandler(HandleRunTimerTick);
            t.Start();
        }

        private void RunReport()
        {
            // On cancel, the panel stays visible showing "Logging in." and HandleRunTimerTick sets
            // running to false.
            if (GetParametersFromUser() == DialogResult.Cancel)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            try
            {
                if (this.connection != null)
                {
                    if (this.report.IsHostNameDefined)
                    {
                        // Only the report's host name is trimmed: connection host "db1" and report
                        // host " db1 " match, and the connection is kept if the ports are equal
                        // too.
                        if (this.connection.HostName != this.report.HostName.Trim() 
                            || this.connection.Port != this.report.Port)
                        {
                            CloseConnection();
                        }
                    }
                }

                if (this.connection == null && this.connectionHost != null)
                {
                    // Port is not compared here; a report port above zero is applied below only if
                    // the connection is not yet open.
                    if (!this.report.IsHostNameDefined || this.connectionHost.Connection.HostName == this.report.HostName.Trim())
                    {
                        this.connection = this.connectionHost.Connection;
                    }
                }

                if (this.connection == null)
                {
                    // When neither an earlier nor the host's connection fits, the registry
                    // supplies one for the report's host and port.
                    string address = MetaServerConnection.GenerateServerAddress(
                        this.report.HostName, this.report.Port, null);
                    this.connection = RallaVikConnectionRegistry.GetConnection(address);
                }

                if (!this.connection.IsOpen && this.report.Port > 0)
                {
                    this.connection.Port = this.report.Port;
                }

                if (!this.connection.LoggedIn)
                {
                    // The host logs in its own connection; any other connection gets a LoginForm.
                    if (this.connectionHost != null && this.connectionHost.Connection == this.connection)
                    {
                        this.connectionHost.LoginIfNeeded();
                    }
                    else
                    {
                        LoginForm lf = new LoginForm();
                        lf.Login(this.connection);
                    }
                }

                // Login can still fail without throwing; then only the label changes and the
                // connection is left in the field.
                if (this.connection.LoggedIn)
                {
                    if (this.report.QueryScriptDefined)
                    {
                        this.connection.RecordMetascriptOutput = true;
                        this.progressLabel.Text = "Waiting for data.";

                        RallaVikCommand viewCommand = this.report.CreateQueryCommand(this.connection);
                        this.filler = new RallaVikDataTableFiller(viewCommand);

                        // From here HandleTimerTick drives the run, and running stays true because
                        // this timer is enabled.
                        this.timer.Start();
                    }
                    else
                    {
                        // If there is no query script defined, then there is no "other value catcher" 
                        // available to automatically record defaults when an action type script function 
                        // is used in the output script.  In this case, we have to use the current values.
                        RunCurrentValueReport();
                    }
                }
                else
                {
                    this.progressLabel.Text = "Login failed.";
                }
            }
            catch (Exception ex)
            {
                // Disposes the filler and closes the connection before nulling report, so nothing
                // from the failed run is polled or reused.
                RallaVikConnection.SerializationDebuggingFlush();
                if (this.filler != null)
                {
                    this.filler.Dispose();
                    this.filler = null;
                }
                CloseConnection();

                this.report = null;

                this.progressLabel.Text = ex.Message;
                MessageBox.Show("An error occurred while running the report:" + Environment.NewLine + ex.Message,
                    "Error");
            }
        }

        private void CloseConnection()
        {
            if (this.connection != null)
            {
                // A connection the host owns is only detached, never disposed, so the host can
                // keep using it.
                if (this.connectionHost == null || (this.connectionHost != null
                    && this.connection != this.connectionHost.Connection))
                {
                    this.connection.Dispose();
                }
                this.connection = null;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ReportViewer"/> and optionally releases 
        /// the managed resources.
        /// </summary>
        /// <param name="disposing"><b>True</b> to release both managed and unmanaged resources; 
        /// <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.viewer = new DataDynamics.ActiveReports.Viewer.Viewer();
            this.progressPanel = new System.Windows.Forms.Panel();
            this.progressLabel = new System.Windows.Forms.Label();
            this.progressBar = new Syncfusion.Windows.Forms.Tools.ProgressBarAdv();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.progressPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBar)).BeginInit();
            this.SuspendLayout();
            // 
            // viewer
            // 
            this.viewer.BackColor = System.Drawing.SystemColors.Control;
            this.viewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.viewer.Location = new System.Drawing.Point(0, 0);
            this.viewer.Name = "viewer";
            this.viewer.ReportViewer.CurrentPage = 0;
            this.viewer.ReportViewer.MultiplePageCols = 3;
            this.viewer.ReportViewer.MultiplePageRows = 2;
            this.viewer.Size = new System.Drawing.Size(678, 462);
            this.viewer.TabIndex = 0;
            this.viewer.TableOfContents.Text = "Table Of Contents";
            this.viewer.TableOfContents.Width = 200;
            this.viewer.Toolbar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // progressPanel
            // 
            this.progressPanel.Controls.Add(this.progressLabel);
            this.progressPanel.Controls.Add(this.progressBar);
            this.progressPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressPanel.Location = new System.Drawing.Point(0, 462);
            this.progressPanel.Name = "progressPanel";
            this.progressPanel.Size = new System.Drawing.Size(678, 36);
            this.progressPanel.TabIndex = 1;
            // 
            // progressLabel
            // 
            this.progressLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressLabel.Location = new System.Drawing.Point(0, 0);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(678, 18);
            this.progressLabel.TabIndex = 1;
            this.progressLabel.Text = "Progress Text";
            // 
            // progressBar
            // 
            this.progressBar.BackGradientEndColor = System.Drawing.Color.White;
            this.progressBar.BackGradientStartColor = System.Drawing.Color.LightGray;
            this.progressBar.BackMultipleColors = new System.Drawing.Color[0];
            this.progressBar.BackSegments = false;
            this.progressBar.BackTubeEndColor = System.Drawing.Color.White;
            this.progressBar.BackTubeStartColor = System.Drawing.Color.LightGray;
            this.progressBar.BorderColor = System.Drawing.Color.Black;
            this.progressBar.CustomWaitingRender = false;
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.FontColor = System.Drawing.Color.White;
            this.progressBar.ForegroundImage = null;
            this.progressBar.GradientEndColor = System.Drawing.Color.Lime;
            this.progressBar.GradientStartColor = System.Drawing.Color.Red;
            this.progressBar.Location = new System.Drawing.Point(0, 18);
            this.progressBar.MultipleColors = new System.Drawing.Color[0];
            this.progressBar.Name = "progressBar";
            this.progressBar.ProgressStyle = Syncfusion.Windows.Forms.Tools.ProgressBarStyles.WaitingGradient;
            this.progressBar.SegmentWidth = 12;
            this.progressBar.Size = new System.Drawing.Size(678, 18);
            this.progressBar.TabIndex = 0;
            this.progressBar.Text = "Report Generation Progress";
            this.progressBar.ThemesEnabled = true;
            this.progressBar.TubeEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.progressBar.TubeStartColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(255)))));
            this.progressBar.WaitingGradientWidth = 400;
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.HandleTimerTick);
            // 
            // ReportViewer
            // 
            this.Controls.Add(this.viewer);
            this.Controls.Add(this.progressPanel);
            this.Name = "ReportViewer";
            this.Size = new System.Drawing.Size(678, 498);
            this.progressPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.progressBar)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Returns the generated/gathered query and detail data for a run report in a DataSet.
        /// </summary>
        /// <returns></returns>
        public DataSet GetDataSet()
        {
            DataSet reportData = new DataSet();
            
            if (this.detailData != null)
            {
                reportData.Tables.Add(this.detailData.ToTable("Detail"));
                // The detail rows go in first as a copy named "Detail"; the report then adds its
                // own tables.
                this.report.FillDataSet(reportData);
            }

            return reportData;
        }

        private void HandleTimerTick(object sender, EventArgs e)
        {
            if (this.filler != null)
            {
                try
                {
                    // Reads whatever rows are ready; the view and counts below reflect rows read
                    // so far.
                    this.filler.FillIfAvailable(250);
                    this.detailData = this.filler.View;
                    if (this.filler.TotalRowCount > 0)
                    {
                        // Multiplies before dividing, so integer math keeps precision: 50 of 200
                        // rows with Maximum 100 gives 5000 / 200 = 25.
                        this.progressBar.Value = this.filler.RowsRead * this.progressBar.Maximum / this.filler.TotalRowCount;
                        this.progressLabel.Text = this.filler.RowsRead + " out of " + this.filler.TotalRowCount + " rows read.";
                    }
                    else
                    {
                        // A zero total skips the division and shows a full bar.
                        this.progressBar.Value = this.progressBar.Maximum;
                        this.progressLabel.Text = string.Empty;
                    }

                    if (this.filler.Finished)
                    {
                        this.timer.Stop();

                        // Renders only once every row is read; the timer is stopped first so no
                        // tick re-enters during rendering.
                        this.report.Run(this.viewer, this.designer, this.connection, this.filler.View);
                        ReportFinishCleanUp();
                    }
                }
                catch (Exception ex)
                {
                    ReportFinishCleanUp();
                    ReportErrorForm ef = new ReportErrorForm();
                    ef.Show(ex);
                }
            }
        }

        private void ReportFinishCleanUp()
        {
            // Stops the timer and clears running before releasing resources, so later ticks do
            // nothing.
            this.report.Report.Cancel();
            this.timer.Stop();
            this.running = false;
            if (this.filler != null)
            {
                this.filler.Dispose();
                this.filler = null;
            }
            // Output must be read before it is cleared and before CloseConnection nulls the
            // connection.
            this.scriptOutput = this.connection.MetascriptOutput;
            this.connection.ClearMetascriptOutput();
            CloseConnection();

            this.progressBar.Value = this.progressBar.Maximum;
            this.progressPanel.Visible = false;
        }

        private void HandleRunTimerTick(object sender, EventArgs e)
        {
            Timer t = sender as Timer;
            if (t != null)
            {
                // Disposing the one-shot timer keeps it from firing again and calling RunReport
                // twice.
                t.Dispose();
            }
            RunReport();
            // The run goes on only while the timer polls the filler.
            this.running = this.timer.Enabled;
        }

        private DialogResult GetParametersFromUser()
        {
            // No parameters counts as OK, so the run continues without a dialog.
            if (this.report.Parameters.Count > 0)
            {
                ParameterEntryForm paramForm = new ParameterEntryForm(this.report);
                return paramForm.ShowDialog();
            }
            return DialogResult.OK;
        }

        private void RunCurrentValueReport()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;

                RallaVikConnection.SerializationDebuggingIsOutput = true;
                this.progressPanel.Visible = false;

                DataTable table = new DataTable();
                // Without query data, the report receives a view of one row and no columns.
                table.Rows.Add(table.NewRow());

                DataView view = new DataView(table);
                this.connection.RecordMetascriptOutput = true;
                this.report.Run(this.viewer, this.designer, this.connection, view);
                ReportFinishCleanUp();
            }
            catch (Exception ex)
            {
                // Cleanup runs on failure too, so running is cleared and the connection released
                // before the error form opens.
                ReportFinishCleanUp();
                ReportErrorForm ef = new ReportErrorForm();
                ef.Show(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
    }
}
