using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using RallaVik.Common;

namespace RallaVik.Graphics.Design
{
	/// <summary>
	/// Edits a [Flags] enumeration in the property grid as a drop-down list with a check box for
	/// each flag; the checked flags are combined into the new value.
	/// </summary>
	public class FlaggedEnumTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
		{
			if (context != null) return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle (context);
		}

		public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || provider == null || value == null) return base.EditValue (context, provider, value);

			IWindowsFormsEditorService dropDownService =
				(IWindowsFormsEditorService) provider.GetService (typeof(IWindowsFormsEditorService));

			if (dropDownService == null) return base.EditValue (context, provider, value);

			Type enumType = value.GetType ();
			long current = Convert.ToInt64 (value);
			Array flags = Enum.GetValues (enumType);
			CheckedListBox listBox = new CheckedListBox ();
			listBox.CheckOnClick = true;
			listBox.IntegralHeight = false;
			foreach (object flag in flags)
			{
				long bits = Convert.ToInt64 (flag);
				listBox.Items.Add (StringTool.SpacedTitleCase (flag.ToString ()), bits != 0 && (current & bits) == bits);
			}
			listBox.Size = new Size (160, flags.Length * listBox.ItemHeight + 4);

			dropDownService.DropDownControl (listBox);

			// Bits the list does not name are kept as they were.
			long result = current;
			for (int i = 0; i < flags.Length; i++)
			{
				long bits = Convert.ToInt64 (flags.GetValue (i));
				result = listBox.GetItemChecked (i) ? (result | bits) : (result & ~bits);
			}
			return Enum.ToObject (enumType, result);
		}
	}
}
