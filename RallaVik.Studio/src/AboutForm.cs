using System;
using System.Resources;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace RallaVik.Studio
{
    public class AboutForm : System.Windows.Forms.Form
    {
    private System.Windows.Forms.Label companyLine;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private readonly System.ComponentModel.Container components = null;
    private System.Windows.Forms.Label copyrightLine;
    private System.Windows.Forms.HelpProvider helpProvider;
    private System.Windows.Forms.Button licenseButton;
    private System.Windows.Forms.Button okayButton;
    private System.Windows.Forms.Label rightsReservedLine;
    private System.Windows.Forms.Label specialNotesLabel;
    private Syncfusion.Windows.Forms.Tools.SplashPanel splashPanel;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.Label versionLabel;

    public AboutForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
      versionLabel.Text = $"Version {RallaVikStudio.Version}";
      specialNotesLabel.Text = RallaVikStudio.SpecialNotes;
      Text = $"About {RallaVikStudio.Name}";
			titleLabel.Text = RallaVikStudio.Name;

      // The notes label ends up holding the special notes plus one status line each for graphics
      // and reports editing.
      var swr = new StringWriter();
      swr.WriteLine(RallaVikStudio.SpecialNotes);
      swr.WriteLine($"Graphics Editing: {RallaVikStudio.Graphics.FeatureStatus}");
      swr.WriteLine($"Reports Editing: {RallaVikStudio.Reports.FeatureStatus}");
      specialNotesLabel.Text = swr.ToString();
      // The designer hides this button, so it appears only after a licensing failure.
      licenseButton.Visible = RallaVikStudio.LicenseErrorOccurred;

      copyrightLine.Text = $"Copyright (C) {RallaVikStudio.StartYear}";

      DateTime end = DateTime.Now;
      if (end.Year == RallaVikStudio.StartYear)
      {
        copyrightLine.Text += ".";
      } else {
        copyrightLine.Text += $"-{DateTime.Now.Year}.";
      }
      companyLine.Text = "Example Company";

    }

    public void ShowSplash()
    {
      splashPanel.ShowSplash();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

    private void CloseAboutBox(object sender, EventArgs e)
    {
      // The splash panel is hidden before the form closes.
      splashPanel.HideSplash();
      Close();
    }

    private void DisplayLicenseErrors(object sender, EventArgs e)
    {
      // The message repeats the copied text beneath a heading and a blank line, so the user sees
      // exactly what was copied.
      string clipped = "The following information has been copied to the clipboard:" + System.Environment.NewLine + System.Environment.NewLine + RallaVikStudio.LicenseErrorText;
      // Passing true keeps the error text on the clipboard after the application exits, so it can
      // still be pasted elsewhere.
      Clipboard.SetDataObject(RallaVikStudio.LicenseErrorText, true);
      MessageBox.Show(clipped, "Licensing Failure", MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
		{
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AboutForm));
      this.splashPanel = new Syncfusion.Windows.Forms.Tools.SplashPanel();
      this.rightsReservedLine = new System.Windows.Forms.Label();
      this.licenseButton = new System.Windows.Forms.Button();
      this.specialNotesLabel = new System.Windows.Forms.Label();
      this.okayButton = new System.Windows.Forms.Button();
      this.companyLine = new System.Windows.Forms.Label();
      this.copyrightLine = new System.Windows.Forms.Label();
      this.versionLabel = new System.Windows.Forms.Label();
      this.titleLabel = new System.Windows.Forms.Label();
      this.helpProvider = new System.Windows.Forms.HelpProvider();
      this.splashPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // splashPanel
      // 
      this.splashPanel.AnimationSpeed = 10;
      this.splashPanel.BackgroundColor = new Syncfusion.Drawing.BrushInfo();
      this.splashPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("splashPanel.BackgroundImage")));
      this.splashPanel.Controls.Add(this.rightsReservedLine);
      this.splashPanel.Controls.Add(this.licenseButton);
      this.splashPanel.Controls.Add(this.specialNotesLabel);
      this.splashPanel.Controls.Add(this.okayButton);
      this.splashPanel.Controls.Add(this.companyLine);
      this.splashPanel.Controls.Add(this.copyrightLine);
      this.splashPanel.Controls.Add(this.versionLabel);
      this.splashPanel.Controls.Add(this.titleLabel);
      this.splashPanel.DesktopAlignment = Syncfusion.Windows.Forms.Tools.SplashAlignment.Centered;
      this.splashPanel.DiscreetLocation = new System.Drawing.Point(0, 0);
      this.splashPanel.Location = new System.Drawing.Point(0, 0);
      this.splashPanel.Name = "splashPanel";
      this.splashPanel.ShowAnimation = false;
      this.splashPanel.Size = new System.Drawing.Size(400, 300);
      this.splashPanel.SuspendAutoCloseWhenMouseOver = false;
      this.splashPanel.TabIndex = 1;
      this.splashPanel.TimerInterval = 1000;
      // 
      // rightsReservedLine
      // 
      this.rightsReservedLine.BackColor = System.Drawing.Color.Transparent;
      this.rightsReservedLine.Location = new System.Drawing.Point(176, 112);
      this.rightsReservedLine.Name = "rightsReservedLine";
      this.rightsReservedLine.Size = new System.Drawing.Size(200, 16);
      this.rightsReservedLine.TabIndex = 7;
      this.rightsReservedLine.Text = "All Rights Reserved";
      this.rightsReservedLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // licenseButton
      // 
      this.licenseButton.BackColor = System.Drawing.Color.Transparent;
      this.licenseButton.Location = new System.Drawing.Point(168, 248);
      this.licenseButton.Name = "licenseButton";
      this.licenseButton.Size = new System.Drawing.Size(128, 23);
      this.licenseButton.TabIndex = 6;
      this.licenseButton.Text = "Licensing Problems ...";
      this.licenseButton.Visible = false;
      this.licenseButton.Click += new System.EventHandler(this.DisplayLicenseErrors);
      // 
      // specialNotesLabel
      // 
      this.specialNotesLabel.BackColor = System.Drawing.Color.Transparent;
      this.specialNotesLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.specialNotesLabel.Location = new System.Drawing.Point(200, 144);
      this.specialNotesLabel.Name = "specialNotesLabel";
      this.specialNotesLabel.Size = new System.Drawing.Size(176, 72);
      this.specialNotesLabel.TabIndex = 5;
      this.specialNotesLabel.Text = "Special Notes Here.";
      this.specialNotesLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // okayButton
      // 
      this.okayButton.BackColor = System.Drawing.Color.Transparent;
      this.okayButton.Location = new System.Drawing.Point(304, 248);
      this.okayButton.Name = "okayButton";
      this.okayButton.TabIndex = 4;
      this.okayButton.Text = "OK";
      this.okayButton.Click += new System.EventHandler(this.CloseAboutBox);
      // 
      // companyLine
      // 
      this.companyLine.BackColor = System.Drawing.Color.Transparent;
      this.companyLine.Location = new System.Drawing.Point(176, 96);
      this.companyLine.Name = "companyLine";
      this.companyLine.Size = new System.Drawing.Size(200, 16);
      this.companyLine.TabIndex = 3;
      this.companyLine.Text = "Example Company";
      this.companyLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // copyrightLine
      // 
      this.copyrightLine.BackColor = System.Drawing.Color.Transparent;
      this.copyrightLine.Location = new System.Drawing.Point(176, 80);
      this.copyrightLine.Name = "copyrightLine";
      this.copyrightLine.Size = new System.Drawing.Size(200, 16);
      this.copyrightLine.TabIndex = 2;
      this.copyrightLine.Text = "Copyright (C) 2003-200x";
      this.copyrightLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // versionLabel
      // 
      this.versionLabel.BackColor = System.Drawing.Color.Transparent;
      this.versionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.versionLabel.Location = new System.Drawing.Point(240, 48);
      this.versionLabel.Name = "versionLabel";
      this.versionLabel.Size = new System.Drawing.Size(136, 23);
      this.versionLabel.TabIndex = 1;
      this.versionLabel.Text = "Version X.X";
      this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // titleLabel
      // 
      this.titleLabel.BackColor = System.Drawing.Color.Transparent;
      this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.titleLabel.Location = new System.Drawing.Point(136, 16);
      this.titleLabel.Name = "titleLabel";
      this.titleLabel.Size = new System.Drawing.Size(240, 32);
      this.titleLabel.TabIndex = 0;
      this.titleLabel.Text = "XXXX Studio";
      this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // helpProvider
      // 
      this.helpProvider.HelpNamespace = "studio.chm";
      // 
      // AboutForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(392, 286);
      this.Controls.Add(this.splashPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AboutForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "About XXXX Studio";
      this.splashPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion


	}
}
