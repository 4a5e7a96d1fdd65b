using System;
using System.Drawing;
using System.Windows.Forms;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// A dialog for editing a multi-line text; OK keeps the edited text.
	/// </summary>
	public class DgtTextEditorForm : Form
	{
		private TextBox textBox;
		private Button okayButton;
		private Button cancelButton;
		private Panel bottomPanel;

		public DgtTextEditorForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The text shown and edited in the dialog.
		/// </summary>
		public string EditedText
		{
			get
			{
				return textBox.Text;
			}
			set
			{
				textBox.Text = value;
			}
		}

		/// <summary>
		/// With no accept button and AcceptsReturn on, Enter adds a new line instead of pressing
		/// OK.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox = new TextBox();
			this.okayButton = new Button();
			this.cancelButton = new Button();
			this.bottomPanel = new Panel();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.AcceptsReturn = true;
			this.textBox.Dock = DockStyle.Fill;
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.ScrollBars = ScrollBars.Both;
			this.textBox.WordWrap = false;
			// 
			// okayButton
			// 
			this.okayButton.DialogResult = DialogResult.OK;
			this.okayButton.Location = new Point(232, 8);
			this.okayButton.Name = "okayButton";
			this.okayButton.Size = new Size(75, 23);
			this.okayButton.Text = "OK";
			this.okayButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(313, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.okayButton);
			this.bottomPanel.Controls.Add(this.cancelButton);
			this.bottomPanel.Dock = DockStyle.Bottom;
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new Size(396, 40);
			// 
			// DgtTextEditorForm
			// 
			this.AcceptButton = null;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(396, 260);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.bottomPanel);
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "DgtTextEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
