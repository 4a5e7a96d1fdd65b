using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;


namespace RallaVik.Graphics.Design
{
	public class StringListForm : Form
	{		
		private StringCollection stringList;
		private System.ComponentModel.IContainer components;
		private ImageList imageList;
		private Button addButton;
		private Button cancelButton;
		private Button moveDownButton;
		private Button moveUpButton;
		private Button okayButton;
		private Button removeButton;
		private EditableList editableList;
		private Panel bottomPanel;
		private FlowLayout flowLayout;


		public StringListForm()
		{
			InitializeComponent();
		}

		public StringCollection StringList
		{
			get
			{
				return stringList;
			}

			set
			{
				// Null becomes an empty collection. Whitespace-only entries are not shown, so
				// confirming drops them from the collection.
				stringList = value;

				if (stringList == null)
				{
					stringList = new StringCollection();
				}

				ListBox.Items.Clear();

				foreach (string text in stringList)
				{
					if (text.Trim().Length > 0)
					{
						ListBox.Items.Add(text);
					}
				}
			}
		}

		private ListBox ListBox
		{
			get
			{
				return editableList.ListBox;
			}
		}

#region Windows Form Designer generated code
private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResourceManager resources = new ResourceManager(typeof(StringListForm));
			this.imageList = new ImageList( this.components );
			this.editableList = new EditableList();
			this.bottomPanel = new Panel();
			this.flowLayout = new FlowLayout( this.components );
			this.addButton = new Button();
			this.okayButton = new Button();
			this.cancelButton = new Button();
			this.removeButton = new Button();
			this.moveDownButton = new Button();
			this.moveUpButton = new Button();
			this.bottomPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.flowLayout)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageSize = new Size(16, 16);
			this.imageList.ImageStream = (((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream"))));
			this.imageList.TransparentColor = Color.Transparent;

			// 
			// editableList
			// 
			//
			// editableList.Button
			//
			this.editableList.Button.FlatStyle = FlatStyle.Popup;
			this.editableList.Button.Image = (Image)(resources.GetObject("editableList.Button.Image"));
			this.editableList.Button.Location = new Point(112, 120);
			this.editableList.Button.Name = "button";
			this.editableList.Button.Size = new Size(30, 20);
			this.editableList.Button.TabIndex = 2;
			this.editableList.Button.Visible = false;
			this.editableList.Controls.Add(editableList.Button);
			this.editableList.Controls.Add(editableList.TextBox);
			this.editableList.Controls.Add(editableList.ListBox);
			this.editableList.Dock = DockStyle.Fill;
			this.editableList.Location = new Point(0, 0);
			this.editableList.Name = "editableList";
			//
			// editableList.ListBox
			//
			this.editableList.ListBox.Dock = DockStyle.Fill;
			this.editableList.ListBox.DrawMode = DrawMode.OwnerDrawFixed;
			this.editableList.ListBox.Location = new Point(0, 0);
			this.editableList.ListBox.Name = "listBox";
			this.editableList.ListBox.Size = new Size(328, 290);
			this.editableList.ListBox.TabIndex = 0;
			this.editableList.Size = new Size(328, 295);
			this.editableList.TabIndex = 0;
			//
			// editableList.TextBox
			//
			this.editableList.TextBox.BorderStyle = BorderStyle.FixedSingle;
			this.editableList.TextBox.Location = new Point(8, 120);
			this.editableList.TextBox.Name = "textBox";
			this.editableList.TextBox.TabIndex = 2;
			this.editableList.TextBox.Visible = false;
			this.editableList.WantButton = false;

			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.moveUpButton);
			this.bottomPanel.Controls.Add(this.moveDownButton);
			this.bottomPanel.Controls.Add(this.addButton);
			this.bottomPanel.Controls.Add(this.removeButton);
			this.bottomPanel.Controls.Add(this.cancelButton);
			this.bottomPanel.Controls.Add(this.okayButton);
			this.bottomPanel.Dock = DockStyle.Bottom;
			this.bottomPanel.Location = new Point(0, 295);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new Size(328, 79);
			this.bottomPanel.TabIndex = 1;
			// 
			// flowLayout
			// 
			this.flowLayout.Alignment = FlowAlignment.Justify;
			this.flowLayout.AutoHeight = true;
			this.flowLayout.BottomMargin = 2;
			this.flowLayout.ContainerControl = bottomPanel;
			this.flowLayout.HGap = 3;
			this.flowLayout.HorzNearMargin = 2;
			this.flowLayout.HorzFarMargin = 2;
			this.flowLayout.TopMargin = 2;
			this.flowLayout.VGap = 3;
			this.flowLayout.SetConstraints( addButton,
				new FlowLayoutConstraints( true, HorzFlowAlign.Left,
				VertFlowAlign.Bottom, true, false,
				false ) );
			// 
			// addButton
			// 
			this.addButton.ImageAlign = ContentAlignment.MiddleLeft;
			this.addButton.ImageIndex = 0;
			this.addButton.ImageList = imageList;
			this.addButton.Location = new Point(2, 28);
			this.addButton.Name = "addButton";
			this.addButton.Size = new Size(102, 23);
			this.addButton.TabIndex = 3;
			this.addButton.Text = "Add";
			this.addButton.TextAlign = ContentAlignment.MiddleRight;
			this.addButton.Click += new System.EventHandler(this.HandleAddClick);
			this.flowLayout.SetConstraints( okayButton,
				new FlowLayoutConstraints( true, HorzFlowAlign.Right,
				VertFlowAlign.Bottom, false, false, false ) );
			// 
			// okayButton
			// 
			this.okayButton.Location = new Point(251, 54);
			this.okayButton.Name = "okayButton";
			this.okayButton.TabIndex = 6;
			this.okayButton.Text = "OK";
			this.okayButton.Click += new System.EventHandler(this.HandleOkay);
			this.flowLayout.SetConstraints( cancelButton,
				new FlowLayoutConstraints( true, HorzFlowAlign.Right,
				VertFlowAlign.Bottom, false, false, false ) );
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(251, 28);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.HandleCancel);
			// 
			// removeButton
			// 
			this.removeButton.ImageAlign = ContentAlignment.MiddleLeft;
			this.removeButton.ImageIndex = 1;
			this.removeButton.ImageList = imageList;
			this.removeButton.Location = new Point(107, 28);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new Size(102, 23);
			this.removeButton.TabIndex = 4;
			this.removeButton.Text = "Remove";
			this.removeButton.TextAlign = ContentAlignment.MiddleRight;
			this.removeButton.Click += new System.EventHandler(this.HandleDeleteRequest);
			// 
			// moveDownButton
			// 
			this.moveDownButton.ImageAlign = ContentAlignment.MiddleLeft;
			this.moveDownButton.ImageIndex = 3;
			this.moveDownButton.ImageList = imageList;
			this.moveDownButton.Location = new Point(107, 2);
			this.moveDownButton.Name = "moveDownButton";
			this.moveDownButton.Size = new Size(102, 23);
			this.moveDownButton.TabIndex = 2;
			this.moveDownButton.Text = "Move Down";
			this.moveDownButton.TextAlign = ContentAlignment.MiddleRight;
			this.moveDownButton.Click += new System.EventHandler(this.HandleMoveDown);
			// 
			// moveUpButton
			// 
			this.moveUpButton.ImageAlign = ContentAlignment.MiddleLeft;
			this.moveUpButton.ImageIndex = 2;
			this.moveUpButton.ImageList = imageList;
			this.moveUpButton.Location = new Point(2, 2);
			this.moveUpButton.Name = "moveUpButton";
			this.moveUpButton.Size = new Size(102, 23);
			this.moveUpButton.TabIndex = 1;
			this.moveUpButton.Text = "Move Up";
			this.moveUpButton.TextAlign = ContentAlignment.MiddleRight;
			this.moveUpButton.Click += new System.EventHandler(this.HandleMoveUp);
			// 
			// StringListForm
			// 
			this.AcceptButton = okayButton;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.CancelButton = cancelButton;
			this.ClientSize = new Size(328, 374);
			this.Controls.Add(editableList);
			this.Controls.Add(bottomPanel);
			this.Icon = (Icon)(resources.GetObject("$this.Icon"));
			this.Name = "StringListForm";
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Edit Item List";
			this.bottomPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.flowLayout)).EndInit();
			this.ResumeLayout(false);

		}
#endregion

		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void HandleAddClick(object sender, EventArgs e)
		{
			// The new blank entry is selected and opened for editing at once.
			int entry = ListBox.Items.Add("");
			ListBox.SelectedIndex = entry;
			editableList.Editing = true;
		}

		private void HandleCancel(object sender, EventArgs e)
		{
			Close();
		}

		private void HandleOkay(object sender, EventArgs e)
		{
			// Clears and refills the caller's collection in place, so the caller sees the edits
			// through its own reference; Cancel leaves it untouched.
			stringList.Clear();

			foreach (string text in ListBox.Items)
			{
				stringList.Add(text);
			}

			Close();
		}

		private void HandleDeleteRequest(object sender, EventArgs e)
		{
			int index = ListBox.SelectedIndex;

			if (index >= 0)
			{
				ListBox.Items.RemoveAt(index);
			}
		}

		private void HandleMoveUp(object sender, EventArgs e)
		{
			int index = ListBox.SelectedIndex;

			// index > 0 also rejects no selection (-1) and the top entry.
			if (index > 0	&&	ListBox.Items.Count > 1)
			{
				object entry1 = ListBox.Items[index];
				object entry2 = ListBox.Items[index - 1];
				ListBox.Items[index - 1] = entry1;
				ListBox.Items[index] = entry2;
				// Reselecting the moved entry lets repeated clicks keep moving it.
				ListBox.SelectedIndex = index - 1;
			}
		}

		private void HandleMoveDown(object sender, EventArgs e)
		{
			int index = ListBox.SelectedIndex;
			int numberOfItems = ListBox.Items.Count;

			// Rejects no selection (-1) and the last entry.
			if (numberOfItems > 1	&&	index < (numberOfItems - 1)	&&	index >= 0)
			{
				object entry1 = ListBox.Items[index + 1];
				object entry2 = ListBox.Items[index];
				ListBox.Items[index] = entry1;
				ListBox.Items[index + 1] = entry2;
				ListBox.SelectedIndex = index + 1;
			}
		}
	}
}
