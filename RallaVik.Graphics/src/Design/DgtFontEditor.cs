using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// Shows the three metafile fonts (Helvetica, Times, Courier) as a drop-down list in the
	/// property grid.
	/// </summary>
	internal class DgtFontEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
		{
			// Outside a property grid, with no context, the editor falls back to the base style.
			if (context != null) return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle (context);
		}

		public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || provider == null) return base.EditValue (context, provider, value);

			IWindowsFormsEditorService dropDownService =
				(IWindowsFormsEditorService) provider.GetService (typeof(IWindowsFormsEditorService));

			if (dropDownService == null) return base.EditValue (context, provider, value);

			ListBox listBox = new ListBox ();
			listBox.IntegralHeight = false;
			listBox.Items.AddRange (new object[] { DgtFont.Helvetica, DgtFont.Times, DgtFont.Courier });
			// With IntegralHeight off, the list is exactly three items tall plus 4 pixels; an item
			// height of 13 gives 43.
			listBox.Size = new Size (128, 3 * listBox.ItemHeight + 4);
			// The value must be a DgtFont; the cast throws otherwise.
			listBox.SelectedItem = ((DgtFont) value).FontName;
			// A single click picks the font and closes the drop-down.
			listBox.Click += delegate { dropDownService.CloseDropDown (); };

			// Closing without a choice returns the value unchanged.
			dropDownService.DropDownControl (listBox);
			if (listBox.SelectedItem == null)
			{
				return value;
			}
			return new DgtFont ((string) listBox.SelectedItem);
		}
	}
}
