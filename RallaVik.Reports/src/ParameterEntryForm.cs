using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using RallaVik.Common;

namespace RallaVik.Reports
{
	public class ParameterEntryForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button okayButton;
		private System.Windows.Forms.Button cancelButton;
		private ParameterEntryControl parameterEntry;
        private ReportTemplate report;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public ParameterEntryForm(ReportTemplate report)
		{
			InitializeComponent();
            this.report = report;
		}

        protected override void OnLoad(EventArgs e)
        {
            if (StringTool.IsDefined(this.report.ParameterEntryTitle))
            {
                this.Text = this.report.ParameterEntryTitle;
            }
            else
            {
                this.Text = "Report Parameters";
            }
            
            // Fills the entry control first, so ControlBottom below reflects the added fields.
            int width = this.parameterEntry.EditParameters(this.report);
            int fontHeight = this.Font.Height;
            // Height is the space from the OK button's top to the form's bottom edge, plus the
            // entry control's top margin, its content bottom and one font line of padding. With
            // Height 400, button top 340, Top 6, ControlBottom 200 and font 13: 60 + 6 + 200 + 13
            // = 279.
            int height = (this.Height - this.okayButton.Top) + this.parameterEntry.Top
                + this.parameterEntry.ControlBottom + fontHeight;
            // Clamped to the designer limits of 150 to 600.
            if (height >= this.MinimumSize.Height)
            {
                if (height > this.MaximumSize.Height)
                {
                    this.Height = this.MaximumSize.Height;
                }
                else
                {
                    this.Height = height;
                }
            }
            else
            {
                this.Height = this.MinimumSize.Height;
            }
            // Only the lower bound is checked here.
            if (width > this.MinimumSize.Width)
            {
                this.Width = width;
            }
            else
            {
                this.Width = this.MinimumSize.Width;
            }
            // Called last, so that a form centred on its parent is centred at its final size.
            base.OnLoad(e);
        }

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterEntryForm));
            this.okayButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.parameterEntry = new RallaVik.Reports.ParameterEntryControl();
            this.SuspendLayout();
            // 
            // okayButton
            // 
            this.okayButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.okayButton.Location = new System.Drawing.Point(304, 340);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 101;
            this.okayButton.Text = "OK";
            this.okayButton.Click += new System.EventHandler(this.HandleOkayClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(220, 340);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 100;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.HandleCancelClick);
            // 
            // parameterEntry
            // 
            this.parameterEntry.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.parameterEntry.AutoScroll = true;
            this.parameterEntry.Location = new System.Drawing.Point(6, 6);
            this.parameterEntry.Name = "parameterEntry";
            this.parameterEntry.Size = new System.Drawing.Size(382, 328);
            this.parameterEntry.TabIndex = 0;
            // 
            // ParameterEntryForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(392, 366);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okayButton);
            this.Controls.Add(this.parameterEntry);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(800, 600);
            this.MinimumSize = new System.Drawing.Size(400, 150);
            this.Name = "ParameterEntryForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ParameterEntryForm";
            this.ResumeLayout(false);

		}
		#endregion

		private void HandleOkayClick(object sender, EventArgs e)
		{
            // Moving focus off the active field lets its pending edit be validated before the
            // dialog closes.
            this.okayButton.Focus();
            this.DialogResult = DialogResult.OK;
			Close();
		}

		private void HandleCancelClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
