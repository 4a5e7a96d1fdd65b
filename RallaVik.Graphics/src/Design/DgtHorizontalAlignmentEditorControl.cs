using System;
using System.Windows.Forms;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// Summary description for DgtHorizontalAlignmentEditorControl.
	/// </summary>
	internal class DgtHorizontalAlignmentEditorControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.ListBox listBox;
		/// <summary>
		/// Alignment index equals the selected list box row: 0 Left, 1 Center, 2 Right.
		/// </summary>
		private DgtHorizontalAlignment alignment;
		/// <summary>
		/// Supplied by the second constructor; the parameterless one leaves it null.
		/// </summary>
		System.Windows.Forms.Design.IWindowsFormsEditorService editorService;

		#region Constructors
		/// <summary>
		/// The parameterless constructor is for designer use.
		/// </summary>
		public DgtHorizontalAlignmentEditorControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();			
		}

		public DgtHorizontalAlignmentEditorControl(System.Windows.Forms.Design.IWindowsFormsEditorService service)
		{
			this.editorService=service;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();			
		}
		#endregion	
		#region Properties
		/// <summary>
		/// The alignment being edited by this control
		/// </summary>
		public DgtHorizontalAlignment Alignment
		{
			set
			{
				// Setting this does not select a row in the list box. The stored value stays the
				// result until a row is picked.
				this.alignment=value;
			}
			get
			{
				return this.alignment;
			}
		}
		#endregion
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components are disposed, and only when called with disposing true.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Experimental event_driven responders
		/// <summary>
		/// Handle a list item selection by storing the selected alignment and closing the drop-down
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HandleSelectionIndexChange(object sender, System.EventArgs e)
		{
			// get the selected alignment 
			this.alignment=new DgtHorizontalAlignment(this.listBox.SelectedIndex);
			// destroy this control
			editorService.CloseDropDown();
		}
		#endregion
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBox = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// listBox
			// 
			this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBox.IntegralHeight = false;
			this.listBox.Items.AddRange(new object[] {
														  "Left Alignment",
														  "Center Alignment",
														  "Right Alignment"});
			this.listBox.Location = new System.Drawing.Point(0, 0);
			this.listBox.Name = "listBox";
			this.listBox.Size = new System.Drawing.Size(104, 48);
			this.listBox.TabIndex = 0;
			this.listBox.SelectedIndexChanged += new System.EventHandler(this.HandleSelectionIndexChange);
			// 
			// DgtHorizontalAlignmentEditorControl
			// 
			this.Controls.Add(this.listBox);
			this.Name = "DgtHorizontalAlignmentEditorControl";
			this.Size = new System.Drawing.Size(104, 48);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
