using System;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using RallaVik.Script;

namespace RallaVik.Reports
{
    /// <summary>
    /// Lets the user edit the data source script of a chart.
    /// </summary>
    public class ChartDataSourceForm : Form
    {
        private DataDynamics.ActiveReports.ChartControl chart;
        private ChartExtension chartExtension;

        /// <summary>
        /// Constructs a ChartDataSourceForm with a chart control for editing.
        /// </summary>
        /// <param name="chart"></param>
        public ChartDataSourceForm(DataDynamics.ActiveReports.ChartControl chart)
        {
            InitializeComponent();
            this.chart = chart;
            // The script is stored in a ChartExtension kept in the chart's Tag. Without one, the
            // editor is disabled and OK changes nothing.
            this.chartExtension = chart.Tag as ChartExtension;
            if (this.chartExtension != null)
            {
                this.editor.Text = this.chartExtension.CommandText;
            }
            else
            {
                this.editor.Enabled = false;
            }
        }

        private void HandleCancelClick(object sender, EventArgs e)
        {
            // The button's own DialogResult is also Cancel, so the result is the same either way.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void HandleOkayClicked(object sender, EventArgs e)
        {
            if (this.chartExtension != null)
            {
                // The script is written back only on OK; Cancel leaves CommandText as it was.
                this.chartExtension.CommandText = this.editor.Text;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private RallaVik.Script.MetascriptEditControl editor;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okayButton;
        private System.Windows.Forms.Label dataSourceScriptLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChartDataSourceForm));
            this.editor = new RallaVik.Script.MetascriptEditControl();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okayButton = new System.Windows.Forms.Button();
            this.dataSourceScriptLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // editor
            // 
            this.editor.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.editor.Location = new System.Drawing.Point(6, 24);
            this.editor.Name = "editor";
            this.editor.Size = new System.Drawing.Size(480, 318);
            this.editor.TabIndex = 0;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(324, 348);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.HandleCancelClick);
            // 
            // okayButton
            // 
            this.okayButton.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.okayButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okayButton.Location = new System.Drawing.Point(402, 348);
            this.okayButton.Name = "okayButton";
            this.okayButton.TabIndex = 4;
            this.okayButton.Text = "OK";
            this.okayButton.Click += new System.EventHandler(this.HandleOkayClicked);
            // 
            // dataSourceScriptLabel
            // 
            this.dataSourceScriptLabel.Location = new System.Drawing.Point(6, 0);
            this.dataSourceScriptLabel.Name = "dataSourceScriptLabel";
            this.dataSourceScriptLabel.Size = new System.Drawing.Size(132, 23);
            this.dataSourceScriptLabel.TabIndex = 6;
            this.dataSourceScriptLabel.Text = "Data Source Metascript:";
            this.dataSourceScriptLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ChartDataSourceForm
            // 
            this.AcceptButton = this.okayButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(490, 374);
            this.Controls.Add(this.editor);
            this.Controls.Add(this.dataSourceScriptLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okayButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChartDataSourceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Chart Data Source";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
