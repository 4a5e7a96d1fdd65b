/*
 * Edits a vertical alignment value through a drop-down list. The list holds four fixed entries.
 * Picking one builds a DgtVerticalAlignment from the selected index and closes the drop-down
 * through the editor service passed to the second constructor.
 */
using System;
namespace RallaVik.Graphics.Design {
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	
	internal class DgtVerticalAlignmentEditorControl : UserControl {
		private DgtVerticalAlignment alignment;
		private readonly Container components;
		private readonly IWindowsFormsEditorService editorService;
		private ListBox listBox;
		public DgtVerticalAlignmentEditorControl() {
			InitializeComponent();
		} // constructor
		public DgtVerticalAlignmentEditorControl(IWindowsFormsEditorService service) {
			editorService = service;
			InitializeComponent();
		} // constructor
		public DgtVerticalAlignment Alignment {
			get {return alignment;}
			set {alignment = value;}
		} // Alignment
		protected override void Dispose(Boolean disposing) {
			if(disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		} // Dispose
		private void HandleSelectionIndexChange(Object sender, EventArgs e) {
			// The list position is the value handed to DgtVerticalAlignment, so the order of the
			// four items decides the result. For example, picking the third entry gives index 2.
			alignment = new DgtVerticalAlignment(listBox.SelectedIndex);
			editorService.CloseDropDown();
		} // HandleSelectionIndexChange
		private void InitializeComponent() {
			this.listBox = new ListBox();
			this.SuspendLayout();
			this.listBox.Dock = DockStyle.Fill;
			this.listBox.IntegralHeight = false;
			this.listBox.Items.AddRange(new Object[] {
					"Base Alignment",
					"Bottom Alignment",
					"Center Alignment",
					"Top Alignment"});
			this.listBox.Location = new Point(0, 0);
			this.listBox.Name = "listBox";
			this.listBox.Size = new Size(104, 48);
			this.listBox.TabIndex = 0;
			this.listBox.SelectedIndexChanged += new EventHandler(HandleSelectionIndexChange);
			this.Controls.Add(this.listBox);
			this.Name = "DgtVerticalAlignmentEditorControl";
			this.Size = new System.Drawing.Size(104, 48);
			this.ResumeLayout(false);
		} // InitializeComponent
	} // DgtVerticalAlignmentEditorControl
} // Graphics.Design
