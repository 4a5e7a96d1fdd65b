using System;
using System.Drawing;
using System.Windows.Forms;

namespace RallaVik.Graphics
{
	/// <summary>
	/// A message dialog for long texts (such as the list of errors found while loading a file):
	/// the text is shown in a scrolling read-only box with an OK button.
	/// </summary>
	public class DgtMessageBox : Form
	{
		private TextBox textBox;
		private Button okayButton;
		private Panel bottomPanel;

		public DgtMessageBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows <paramref name="text"/> under <paramref name="caption"/> and waits until the
		/// dialog is closed.
		/// </summary>
		public static DialogResult ShowDialog(string text, string caption)
		{
			using (DgtMessageBox box = new DgtMessageBox())
			{
				box.Text = caption;
				box.textBox.Text = text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
				box.textBox.Select(0, 0);
				return box.ShowDialog();
			}
		}

		private void InitializeComponent()
		{
			this.textBox = new TextBox();
			this.okayButton = new Button();
			this.bottomPanel = new Panel();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBox
			// 
			this.textBox.Dock = DockStyle.Fill;
			this.textBox.Multiline = true;
			this.textBox.Name = "textBox";
			this.textBox.ReadOnly = true;
			this.textBox.ScrollBars = ScrollBars.Vertical;
			// 
			// okayButton
			// 
			this.okayButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.okayButton.DialogResult = DialogResult.OK;
			this.okayButton.Location = new Point(313, 8);
			this.okayButton.Name = "okayButton";
			this.okayButton.Size = new Size(75, 23);
			this.okayButton.Text = "OK";
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.okayButton);
			this.bottomPanel.Dock = DockStyle.Bottom;
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new Size(396, 40);
			// 
			// DgtMessageBox
			// 
			this.AcceptButton = this.okayButton;
			this.CancelButton = this.okayButton;
			this.ClientSize = new Size(396, 220);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.bottomPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DgtMessageBox";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
