/*
 * Owner-drawn drop-down list for picking a DgtLineType, used by DgtLineTypeEditor. The editor
 * seeds LineType, opens the control through the editor service, and reads LineType after the
 * drop-down closes. Selecting a row sets LineType from the row index and closes the drop-down.
 * Each row is painted with a sample line in its dash style, followed by its label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RallaVik.Graphics.Design
{
	internal class DgtLineTypeEditorControl : UserControl
	{
		const int INDENT = 2;
		readonly Container components; 

		readonly IWindowsFormsEditorService editorService;

		DgtLineType lineType;

		ListBox listBox;
	
		public DgtLineTypeEditorControl ()
		{
			InitializeComponent ();
		}

		public DgtLineTypeEditorControl (IWindowsFormsEditorService service)
		{
			editorService = service;
			InitializeComponent ();
		}

		public DgtLineType LineType
		{
			get {return lineType;}
			set {lineType = value;}
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing && components != null) components.Dispose ();
			base.Dispose (disposing);
		}

		void HandleSelectionIndexChange (object sender, EventArgs e)
		{
			// The row position is the line type value.
			LineType = new DgtLineType (listBox.SelectedIndex);
			editorService.CloseDropDown ();
		}

		void DrawListBox (object sender, DrawItemEventArgs e)
		{
			e.DrawBackground ();

			// Same mapping as the selection handler, so each row previews the type it selects.
			DgtLineType lineType = new DgtLineType (e.Index);
			string label = lineType.ToString ();

			Pen pen = new Pen (e.ForeColor);
			pen.Width = INDENT;
			// This works because row values 0 to 4 follow the order of
			// System.Drawing.Drawing2D.DashStyle: Solid, Dash, Dot, DashDot, DashDotDot.
			pen.DashStyle = (System.Drawing.Drawing2D.DashStyle) lineType;

			int midy = (e.Bounds.Top + e.Bounds.Bottom) / 2;
			// For a row 128 pixels wide at left 0, lenx is 128/3 - 4 = 38, so the sample runs from
			// x 2 to x 38 and the label starts at left = 42.
			int lenx = e.Bounds.Width/3 - INDENT*2;
			int left = e.Bounds.Left + INDENT + lenx + INDENT;
			Rectangle rect = new Rectangle (left, e.Bounds.Top, e.Bounds.Right - left, e.Bounds.Bottom);

			e.Graphics.DrawLine (pen, e.Bounds.Left + INDENT, midy, e.Bounds.Left + lenx, midy);
			e.Graphics.DrawString (label, e.Font, new SolidBrush (e.ForeColor), rect);
			e.DrawFocusRectangle ();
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
			// OwnerDrawFixed makes DrawListBox paint every row, so the text shown comes from
			// DgtLineType.ToString rather than the item strings.
			listBox.DrawMode = DrawMode.OwnerDrawFixed;
			listBox.IntegralHeight = false;
			// Row order fixes the line type values: "Solid" is 0 through "Dash Dot Dot" at 4.
			listBox.Items.AddRange (new object[]
															{
																"Solid",
																"Dashed",
																"Dotted",
																"Dash Dot",
																"Dash Dot Dot"
															});
			listBox.Location = new Point (0, 0);
			listBox.Name = "listBox";
			listBox.Size = new Size (128, 80);
			listBox.TabIndex = 0;
			listBox.DrawItem += DrawListBox;
			listBox.SelectedIndexChanged += HandleSelectionIndexChange;
       
			// 
			// DgtLineTypeEditorControl
			// 
			Controls.Add (listBox);

			Name = "DgtLineTypeEditorControl";
			Size = new Size (128, 80);
			ResumeLayout (false);
#endregion
		}
	}
}
