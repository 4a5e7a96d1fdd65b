/*
 * Drop-down list used by a property-grid editor to pick a brush type by name. BrushType holds the
 * starting value until a row is chosen. Choosing a row replaces BrushType and closes the drop-down
 * through the service passed to the constructor, so the value is read back once the drop-down has
 * closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RallaVik.Graphics.Design
{
	internal class DgtBrushTypeEditorControl : UserControl
	{
     
		readonly Container components; 

		readonly IWindowsFormsEditorService editorService;

		DgtBrushType brushType;

		ListBox listBox;
	
		public DgtBrushTypeEditorControl ()
		{
			InitializeComponent ();
		}

		public DgtBrushTypeEditorControl (IWindowsFormsEditorService service)
		{
			editorService = service;
			InitializeComponent ();
		}

		public DgtBrushType BrushType
		{
			get {return brushType;}
			set {brushType = value;}
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null) components.Dispose ();
			base.Dispose (disposing);
		}

		void HandleSelectionIndexChange (object sender, EventArgs e)
		{
			// Rows are offset by one: the first row, "Background Color Only", yields brush type 1
			// and the eleventh yields 11, so reordering or inserting rows changes the stored
			// values.
			brushType = new DgtBrushType (listBox.SelectedIndex + 1);
			editorService.CloseDropDown ();
		}

		private void InitializeComponent ()
		{
#region New Code
            
			listBox = new ListBox ();
			SuspendLayout ();

			// 
			// listBox
			// 
			listBox.Dock = DockStyle.Fill;
			// Lets the list fill the fixed 152 by 152 control exactly instead of shrinking to
			// whole rows.
			listBox.IntegralHeight = false;
			listBox.Items.AddRange (new object[] {
																						 "Background Color Only",
																						 "Foreground Color Only",
																						 "Dark Grey Pattern",
																						 "Light Grey Pattern",
																						 "Grey Pattern",
																						 "Horizontal Lined Pattern",
																						 "Vertical Lined Pattern",
																						 "Foreground Diagonal Lines",
																						 "Background Diagonal Lines",
																						 "Cross Hatch Pattern",
																						 "Diagonal Hatch Pattern"});
			listBox.Location = new Point (0, 0);
			listBox.Name = "listBox";
			listBox.Size = new Size (152, 152);
			listBox.TabIndex = 0;
			listBox.SelectedIndexChanged += HandleSelectionIndexChange;
       
			// 
			// DgtBrushTypeEditorControl
			// 
			Controls.Add (listBox);

			Name = "DgtBrushTypeEditorControl";
			Size = new Size (152, 152);
			ResumeLayout (false);

#endregion
		}
	}
}
