/*
 * Base for property-grid editors that edit a value in a modal form. Subclasses supply the form
 * type and a property descriptor on that form that carries the value. EditValue creates the form,
 * pushes the current value in, and shows the form through the editor service. It reads the value
 * back only when the dialog returns OK; otherwise the incoming value is returned unchanged.
 */
using System;
namespace RallaVik.Graphics.Design {
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.ComponentModel;
	using System.Drawing.Design;
	
	public abstract class ModalPopupEditor : UITypeEditor {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			if (context != null)
				return UITypeEditorEditStyle.Modal;
			return base.GetEditStyle(context);
		} // GetEditStyle
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value) {
			DialogResult result;
			
			if (context != null && provider != null) {
				IWindowsFormsEditorService service = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
				if (service != null) {
					// The form type from GetFormType needs a public parameterless constructor for
					// Activator.CreateInstance, and it must derive from Form for this cast.
					Form form = (Form) System.Activator.CreateInstance(GetFormType());
					PropertyDescriptor property = GetFormValueProperty();
					
					property.SetValue(form, value);
					result = service.ShowDialog(form);
					if (result == DialogResult.OK)
						return property.GetValue(form);
					return value;
				} // if
			} // if
			// Without a context, a provider or an editor service, editing falls back to the base
			// UITypeEditor behaviour.
			return base.EditValue(context, provider, value);
		} // EditValue
		protected abstract PropertyDescriptor GetFormValueProperty();
		protected abstract Type GetFormType();
	} // ModalPopupEditor
} // Graphics.Design
