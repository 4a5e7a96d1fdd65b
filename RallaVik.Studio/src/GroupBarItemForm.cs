using System;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;

using RallaVik.Common;

namespace RallaVik.Studio
{
	/// <summary>
	/// Edits the name of a parts category, beside GroupViewItemForm which edits a part.
	/// </summary>
	public class GroupBarItemForm : Form
	{
		private GroupBarItem groupBarItem;
		private Label categoryNameLabel;
		private TextBox categoryNameTextBox;
		private Button okayButton;
		private Button cancelButton;

		/// <summary>
		/// The text box starts with the item's current caption.
		/// </summary>
		public GroupBarItemForm(GroupBarItem item)
		{
			InitializeComponent();
			this.groupBarItem = item;
			this.categoryNameTextBox.Text = item.Text;
		}

		private void InitializeComponent()
		{
			this.categoryNameLabel = new Label();
			this.categoryNameTextBox = new TextBox();
			this.okayButton = new Button();
			this.cancelButton = new Button();
			this.categoryNameLabel.Location = new Point(8, 8);
			this.categoryNameLabel.Size = new Size(96, 23);
			this.categoryNameLabel.Text = "Category Name:";
			this.categoryNameLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.categoryNameTextBox.Location = new Point(104, 8);
			this.categoryNameTextBox.Size = new Size(184, 20);
			this.okayButton.Location = new Point(136, 40);
			this.okayButton.Text = "OK";
			this.okayButton.Click += new EventHandler(this.OkayClicked);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(216, 40);
			this.cancelButton.Text = "Cancel";
			this.AcceptButton = this.okayButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(304, 72);
			this.Controls.AddRange(new Control[] { categoryNameLabel, categoryNameTextBox, okayButton, cancelButton });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Text = "Category Properties";
		}

		/// <summary>
		/// Stores the name in the bar item and its category; a blank name is refused.
		/// </summary>
		private void OkayClicked(Object sender, EventArgs e)
		{
			// The trimmed text is only checked for content. The untrimmed text is stored, so
			// surrounding spaces are kept.
			if (StringTool.IsDefined(this.categoryNameTextBox.Text.Trim()))
			{
				// The bar caption and the category name behind Client.Tag are set together so they
				// stay in step.
				groupBarItem.Text = this.categoryNameTextBox.Text;
				((DgtPartCategory) groupBarItem.Client.Tag).Name = this.categoryNameTextBox.Text;
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else
			{
				MessageBox.Show("The category name must be specified.", "Invalid Name",
				                MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}
}
