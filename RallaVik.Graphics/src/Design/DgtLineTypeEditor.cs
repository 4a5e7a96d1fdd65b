/*
 * Property-grid editor for DgtLineType values that shows DgtLineTypeEditorControl as a drop-down
 * and returns the line type chosen there.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace RallaVik.Graphics.Design
{
	internal class DgtLineTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
		{
			if (context != null) return UITypeEditorEditStyle.DropDown;
			return base.GetEditStyle (context);
		}

		public override object EditValue (ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// With no context, provider or editor service, no drop-down can be shown, so the base
			// editor's result is returned.
			if (context == null || provider == null) return base.EditValue (context, provider, value);

			System.Windows.Forms.Design.IWindowsFormsEditorService dropDownService = 
						(System.Windows.Forms.Design.IWindowsFormsEditorService) 
                        provider.GetService (typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			
			if (dropDownService == null) return base.EditValue (context, provider, value);

			DgtLineTypeEditorControl ctrl = new DgtLineTypeEditorControl (dropDownService);
			ctrl.LineType = (DgtLineType) value;
			// Blocks until the drop-down closes; if no row was picked, the seeded value comes back
			// unchanged.
			dropDownService.DropDownControl (ctrl);
			return ctrl.LineType;
		}
	}
}
