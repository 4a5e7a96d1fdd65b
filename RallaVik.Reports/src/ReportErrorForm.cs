using System;
using System.Drawing;
using System.Windows.Forms;

namespace RallaVik.Reports
{
    /// <summary>
    /// Shows an error that stopped a report run: its message and, below, the full details.
    /// </summary>
    public class ReportErrorForm : Form
    {
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.TextBox detailsBox;
        private System.Windows.Forms.Button okayButton;

        /// <summary>
        /// Constructs a report error form.
        /// </summary>
        public ReportErrorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the form for the exception; it stays open until the user closes it.
        /// </summary>
        public void Show(Exception ex)
        {
            // ex must not be null; its message goes under a fixed heading and its full ToString
            // text into the details box.
            this.messageLabel.Text = "An error occurred while running the report:" + Environment.NewLine + ex.Message;
            // Bare line feeds become the platform newline, which the multi-line text box needs to
            // break lines.
            this.detailsBox.Text = ex.ToString().Replace("\n", Environment.NewLine);
            // Calls the inherited parameterless Show, so the form is modeless and this returns at
            // once.
            Show();
        }

        private void HandleOkayClick(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.messageLabel = new System.Windows.Forms.Label();
            this.detailsBox = new System.Windows.Forms.TextBox();
            this.okayButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.messageLabel.Location = new System.Drawing.Point(6, 6);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(480, 40);
            this.messageLabel.TabIndex = 0;
            // 
            // detailsBox
            // 
            this.detailsBox.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.detailsBox.Location = new System.Drawing.Point(6, 50);
            this.detailsBox.Multiline = true;
            this.detailsBox.Name = "detailsBox";
            this.detailsBox.ReadOnly = true;
            this.detailsBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.detailsBox.Size = new System.Drawing.Size(480, 200);
            this.detailsBox.TabIndex = 1;
            this.detailsBox.WordWrap = false;
            // 
            // okayButton
            // 
            this.okayButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.okayButton.Location = new System.Drawing.Point(411, 258);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 2;
            this.okayButton.Text = "OK";
            this.okayButton.Click += new System.EventHandler(this.HandleOkayClick);
            // 
            // ReportErrorForm
            // 
            this.AcceptButton = this.okayButton;
            this.ClientSize = new System.Drawing.Size(492, 288);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.detailsBox);
            this.Controls.Add(this.okayButton);
            this.Name = "ReportErrorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report Error";
            this.ResumeLayout(false);
        }
    }
}
