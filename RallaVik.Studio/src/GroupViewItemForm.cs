using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using RallaVik.Common;


namespace RallaVik.Studio
{
	using RallaVik.Graphics;

	/// <summary>
	/// Dialog for editing the name and metafile of a part.
	/// </summary>
	public class GroupViewItemForm : Form
	{
		private Syncfusion.Windows.Forms.Tools.GroupViewItem groupViewItem;
	    private DgtPartsDefinition parts;
		private DgtPart part;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okayButton;
		private System.Windows.Forms.Label partNameLabel;
		private System.Windows.Forms.TextBox partNameTextBox;
		private Syncfusion.Windows.Forms.Tools.ButtonEdit metafileEditor;
		private Syncfusion.Windows.Forms.Tools.ButtonEditChildButton buttonEditChildButton1;
		private System.Windows.Forms.Label metafileLabel;
		private OpenFileDialog openFileDialog;
		private System.Windows.Forms.HelpProvider helpProvider;

		private System.ComponentModel.Container components = null;

		public GroupViewItemForm(DgtPartsDefinition parts, Syncfusion.Windows.Forms.Tools.GroupViewItem item)
		{
			InitializeComponent();
	        this.parts = parts;
			this.groupViewItem = item;
			// The item's Tag must hold a DgtPart, or this cast throws.
			this.part = (DgtPart)(groupViewItem.Tag);
			// Fields are filled only after InitializeComponent has created the controls.
			this.partNameTextBox.Text = this.part.Name;
			this.metafileEditor.Text = this.part.Metafile;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GroupViewItemForm));
			this.cancelButton = new System.Windows.Forms.Button();
			this.okayButton = new System.Windows.Forms.Button();
			this.partNameLabel = new System.Windows.Forms.Label();
			this.partNameTextBox = new System.Windows.Forms.TextBox();
			this.metafileLabel = new System.Windows.Forms.Label();
			this.metafileEditor = new Syncfusion.Windows.Forms.Tools.ButtonEdit();
			this.buttonEditChildButton1 = new Syncfusion.Windows.Forms.Tools.ButtonEditChildButton();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			((System.ComponentModel.ISupportInitialize)(this.metafileEditor)).BeginInit();
			this.metafileEditor.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(136, 64);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 7;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.CancelClicked);
			// 
			// okayButton
			// 
			this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okayButton.DialogResult = System.Windows.Forms.DialogResult.None;
			this.okayButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okayButton.Location = new System.Drawing.Point(216, 64);
			this.okayButton.Name = "okayButton";
			this.okayButton.TabIndex = 6;
			this.okayButton.Text = "OK";
			this.okayButton.Click += new System.EventHandler(this.OkayClicked);
			// 
			// partNameLabel
			// 
			this.partNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.partNameLabel.Location = new System.Drawing.Point(8, 8);
			this.partNameLabel.Name = "partNameLabel";
			this.partNameLabel.Size = new System.Drawing.Size(72, 23);
			this.partNameLabel.TabIndex = 5;
			this.partNameLabel.Text = "Part Name:";
			this.partNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// partNameTextBox
			// 
			this.partNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.partNameTextBox.Location = new System.Drawing.Point(88, 8);
			this.partNameTextBox.Name = "partNameTextBox";
			this.partNameTextBox.Size = new System.Drawing.Size(200, 20);
			this.partNameTextBox.TabIndex = 4;
			this.partNameTextBox.Text = "";
			// 
			// metafileLabel
			// 
			this.metafileLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.metafileLabel.Location = new System.Drawing.Point(8, 32);
			this.metafileLabel.Name = "metafileLabel";
			this.metafileLabel.Size = new System.Drawing.Size(72, 23);
			this.metafileLabel.TabIndex = 8;
			this.metafileLabel.Text = "Part Metafile:";
			this.metafileLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// metafileEditor
			// 
			this.metafileEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.metafileEditor.Buttons.Add(this.buttonEditChildButton1);
			this.metafileEditor.Controls.Add(this.buttonEditChildButton1);
			this.metafileEditor.Location = new System.Drawing.Point(88, 32);
			this.metafileEditor.Name = "metafileEditor";
			this.metafileEditor.SelectionLength = 0;
			this.metafileEditor.SelectionStart = 0;
			this.metafileEditor.Size = new System.Drawing.Size(200, 21);
			this.metafileEditor.TabIndex = 9;
			this.metafileEditor.TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.metafileEditor.TextBox.Location = new System.Drawing.Point(2, 4);
			this.metafileEditor.TextBox.Name = "";
			this.metafileEditor.TextBox.Size = new System.Drawing.Size(179, 13);
			this.metafileEditor.TextBox.TabIndex = 0;
			this.metafileEditor.UseVisualStyle = true;
			this.metafileEditor.ButtonClicked += new Syncfusion.Windows.Forms.Tools.ButtonClickedEventHandler(this.SelectMetafile);
			// 
			// buttonEditChildButton1
			// 
			this.buttonEditChildButton1.BackColor = System.Drawing.SystemColors.Control;
			this.buttonEditChildButton1.ButtonType = Syncfusion.Windows.Forms.Tools.ButtonTypes.DropDown;
			this.buttonEditChildButton1.ComboEditBackColor = System.Drawing.SystemColors.Window;
			this.buttonEditChildButton1.Name = "buttonEditChildButton1";
			this.buttonEditChildButton1.PreferredWidth = 18;
			this.buttonEditChildButton1.TabIndex = 1;
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "dgt";
			this.openFileDialog.Filter = "Metafile (*.dgt)|*.dgt";
			this.openFileDialog.Title = "Select a metafile to use as a part:";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "studio.chm";
			// 
			// GroupViewItemForm
			// 
			this.AcceptButton = this.okayButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(304, 94);
			this.Controls.Add(this.metafileEditor);
			this.Controls.Add(this.partNameTextBox);
			this.Controls.Add(this.metafileLabel);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okayButton);
			this.Controls.Add(this.partNameLabel);
			this.helpProvider.SetHelpKeyword(this, "PartsDefinitionFileEditing.htm");
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(300, 128);
			this.Name = "GroupViewItemForm";
			this.helpProvider.SetShowHelp(this, true);
			this.Text = "Part Properties";
			((System.ComponentModel.ISupportInitialize)(this.metafileEditor)).EndInit();
			this.metafileEditor.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	
	    //---------------------------------------------------------------
	    /// <summary>
	    /// Process the click of the Okay button.
	    /// </summary>
		/// <param name="sender">The object sending the event.</param>
		/// <param name="e">The event arguments.</param>
	    //---------------------------------------------------------------
		private void OkayClicked(Object sender, EventArgs e)
		{
			// The trimmed copy only decides whether the name is blank. The untrimmed text is what
			// gets stored.
			String groupText = this.partNameTextBox.Text.Trim();
		  
			if (StringTool.IsDefined(groupText))
			{
				groupViewItem.Text = this.partNameTextBox.Text;
				part.Name = this.partNameTextBox.Text;
				// The part is changed only here, so Cancel leaves the name and metafile as they
				// were.
				part.Metafile = this.metafileEditor.Text;
				// The designer gives this button a DialogResult of None. This call marks the
				// edit as accepted for the caller.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else
			{
				MessageBox.Show("The group name must be specified.", "Invalid Name", 
				                MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

	    //---------------------------------------------------------------
	    /// <summary>
	    /// Process the click of the Cancel button.
	    /// </summary>
		/// <param name="sender">The object sending the event.</param>
		/// <param name="e">The event arguments.</param>
	    //---------------------------------------------------------------
		private void CancelClicked(Object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

        //---------------------------------------------------------------
        /// <summary>
        /// Select the metafile file for this part.
        /// </summary>
        //---------------------------------------------------------------
        private void SelectMetafile(object sender, Syncfusion.Windows.Forms.Tools.ButtonClickedEventArgs args)
        {
            RallaVikStudioOptions studioOptions = RallaVikStudioOptions.Singleton;
            String directory = studioOptions.PartsDefinitionDirectory;
            String initialDirectory = null;

            // If we have a directory determine intial path/file.
            if (StringTool.IsDefined(directory) && StringTool.IsDefined(part.Metafile))
            {
                String initialPath = Path.Combine(directory, part.Metafile);
                this.openFileDialog.FileName = initialPath;
                initialDirectory = Path.GetDirectoryName(initialPath);
            }

            // If we don't have an initial directory determine it from the file spec.
            if (initialDirectory == null && StringTool.IsDefined(part.Metafile))
            {
                // Without a parts directory, the directory part of the stored path is used as it
                // stands.
                initialDirectory = Path.GetDirectoryName(part.Metafile);
            }

            // If we have an initial directory specified set it for the dialog.
            if (initialDirectory != null)
            {    
                this.openFileDialog.InitialDirectory = initialDirectory;
            }

            // If the user selects a metafile, convert it to a relative path.
            if (this.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Only the editor text changes here. Until OK is pressed, the next browse still
                // starts from the part's old metafile.
                this.metafileEditor.Text = FileTool.GetRelativePath(
                    this.openFileDialog.FileName, RallaVikStudioOptions.Singleton.PartsDefinitionFile);
            }
        }
	}
}
