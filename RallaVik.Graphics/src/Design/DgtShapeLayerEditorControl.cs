using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RallaVik.Graphics.Design
{
	public class DgtShapeLayerEditorControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private readonly IWindowsFormsEditorService editorService;

		public DgtShapeLayerEditorControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public DgtShapeLayerEditorControl(IWindowsFormsEditorService service)
		{
			this.editorService = service;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Layers run from 1 to 10 and map to list indexes 0 to 9.
		/// </summary>
		public int ShapeLayer
		{
			get
			{
				return listBox.SelectedIndex + 1;
			}
			set
			{
				if(value >= Dgt.MinimumShapeLayer && value <= Dgt.MaximumShapeLayer)
				{
					listBox.SelectedIndex = value - 1;
				}
				else
				{
					// Any value outside 1 to 10 selects index 1, which is shown as Layer 2.
					listBox.SelectedIndex = 1;
				}
			}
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

		private void HandleSelectionIndexChanged(object sender, EventArgs e)
		{
			// The Visible check keeps the selection set while the control is being prepared from
			// closing the drop-down.
			if(Visible == true)
			{
				editorService.CloseDropDown();
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private ListBox listBox;
		private void InitializeComponent()
		{
			this.listBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// listBox
			// 
			this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox.Items.AddRange(new object[] {
															 "Layer 1",
															 "Layer 2",
															 "Layer 3",
															 "Layer 4",
															 "Layer 5",
															 "Layer 6",
															 "Layer 7",
															 "Layer 8",
															 "Layer 9",
															 "Layer 10"});
			this.listBox.Location = new System.Drawing.Point(0, 0);
			this.listBox.Name = "listBox";
			this.listBox.Size = new System.Drawing.Size(88, 134);
			this.listBox.TabIndex = 0;
			this.listBox.SelectedIndexChanged += new System.EventHandler(this.HandleSelectionIndexChanged);
			// 
			// DgtShapeLayerEditorControl
			// 
			this.Controls.Add(this.listBox);
			this.Name = "DgtShapeLayerEditorControl";
			this.Size = new System.Drawing.Size(88, 136);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
