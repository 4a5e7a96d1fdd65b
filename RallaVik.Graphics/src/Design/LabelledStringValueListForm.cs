using System;
using System.Drawing;
using System.Windows.Forms;
using RallaVik.Common;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// A dialog for editing a list of label and value pairs in a two-column grid; OK keeps the
	/// edited list in <see cref="Items"/>. Rows with neither a label nor a value are dropped.
	/// </summary>
	public class LabelledStringValueListForm : Form
	{
		private DataGridView grid;
		private Button okayButton;
		private Button cancelButton;
		private Panel bottomPanel;

		public LabelledStringValueListForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The edited list of <see cref="LabelledStringValue"/> items. Setting it shows copies
		/// of the items; getting it builds a new list from the grid.
		/// </summary>
		public TypedBindingList Items
		{
			get
			{
				TypedBindingList items = new TypedBindingList(typeof(LabelledStringValue));
				foreach (DataGridViewRow row in grid.Rows)
				{
					if (row.IsNewRow)
					{
						continue;
					}
					string label = (string)row.Cells[0].Value ?? string.Empty;
					string value = (string)row.Cells[1].Value ?? string.Empty;
					if (label.Length > 0 || value.Length > 0)
					{
						items.Add(new LabelledStringValue(label, value));
					}
				}
				return items;
			}
			set
			{
				grid.Rows.Clear();
				if (value != null)
				{
					foreach (LabelledStringValue item in value)
					{
						grid.Rows.Add(item.Label, item.Value);
					}
				}
			}
		}

		private void InitializeComponent()
		{
			this.grid = new DataGridView();
			this.okayButton = new Button();
			this.cancelButton = new Button();
			this.bottomPanel = new Panel();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = true;
			this.grid.AllowUserToDeleteRows = true;
			this.grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.grid.Columns.Add("labelColumn", "Label");
			this.grid.Columns.Add("valueColumn", "Value");
			this.grid.Dock = DockStyle.Fill;
			this.grid.Name = "grid";
			// 
			// okayButton
			// 
			this.okayButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.okayButton.DialogResult = DialogResult.OK;
			this.okayButton.Location = new Point(232, 8);
			this.okayButton.Name = "okayButton";
			this.okayButton.Size = new Size(75, 23);
			this.okayButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(313, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(75, 23);
			this.cancelButton.Text = "Cancel";
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.okayButton);
			this.bottomPanel.Controls.Add(this.cancelButton);
			this.bottomPanel.Dock = DockStyle.Bottom;
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new Size(396, 40);
			// 
			// LabelledStringValueListForm
			// 
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(396, 260);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.bottomPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LabelledStringValueListForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Labelled Values";
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
