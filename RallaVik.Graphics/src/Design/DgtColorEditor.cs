using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// Shows the sixteen palette colors as a drop-down list in the property grid and paints a
	/// swatch of the current color beside its name.
	/// </summary>
	internal class DgtColorEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
		{
			if (context != null) return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle (context);
		}

		public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || provider == null) return base.EditValue (context, provider, value);

			IWindowsFormsEditorService dropDownService =
				(IWindowsFormsEditorService) provider.GetService (typeof(IWindowsFormsEditorService));

			if (dropDownService == null) return base.EditValue (context, provider, value);

			// The row position is the palette index, Black (0) to Magenta (15).
			ListBox listBox = new ListBox ();
			listBox.DrawMode = DrawMode.OwnerDrawFixed;
			listBox.IntegralHeight = false;
			listBox.Size = new Size (128, 16 * listBox.ItemHeight);
			for (int index = DgtColor.Black; index <= DgtColor.Magenta; index++)
			{
				listBox.Items.Add (new DgtColor (index));
			}
			int current = ((DgtColor) value).Index;
			if (current >= DgtColor.Black && current <= DgtColor.Magenta)
			{
				listBox.SelectedIndex = current;
			}
			listBox.DrawItem += DrawListBoxItem;
			listBox.Click += delegate { dropDownService.CloseDropDown (); };

			// Closing without a choice returns the value unchanged.
			dropDownService.DropDownControl (listBox);
			if (listBox.SelectedIndex < 0 || listBox.SelectedIndex == current)
			{
				return value;
			}
			return new DgtColor (listBox.SelectedIndex);
		}

		static void DrawListBoxItem (object sender, DrawItemEventArgs e)
		{
			if (e.Index < 0) return;
			e.DrawBackground ();
			DgtColor color = (DgtColor) ((ListBox) sender).Items[e.Index];
			Rectangle swatch = new Rectangle (e.Bounds.Left + 2, e.Bounds.Top + 2, 20, e.Bounds.Height - 4);
			using (Brush brush = new SolidBrush (color.GetColor ()))
			{
				e.Graphics.FillRectangle (brush, swatch);
			}
			e.Graphics.DrawRectangle (SystemPens.WindowText, swatch);
			using (Brush text = new SolidBrush (e.ForeColor))
			{
				e.Graphics.DrawString (color.ToString (), e.Font, text, swatch.Right + 4, e.Bounds.Top);
			}
			e.DrawFocusRectangle ();
		}

		public override bool GetPaintValueSupported (ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue (PaintValueEventArgs e)
		{
			// Colors outside the palette are painted in the color GetColor gives them (magenta).
			DgtColor color = (DgtColor) e.Value;
			using (Brush brush = new SolidBrush (color.GetColor ()))
			{
				e.Graphics.FillRectangle (brush, e.Bounds);
			}
		}
	}
}
