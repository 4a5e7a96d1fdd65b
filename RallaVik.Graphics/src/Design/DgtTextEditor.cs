/*
 * Gives string properties a modal text-editing dialog in the property grid. GetEditStyle asks for
 * Modal whenever a context exists, and EditValue opens a DgtTextEditorForm through the host's
 * editor service and returns its text. StringPropertyProxy wraps an object and a
 * PropertyDescriptor so that the property can be read and written through a plain string Value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using RallaVik.Common;

namespace RallaVik.Graphics.Design
{
	public class StringPropertyProxy
	{
		object obj;
		PropertyDescriptor property;

		public StringPropertyProxy(object obj, PropertyDescriptor property)
		{
			this.obj = obj;
			this.property = property;
		}

		public string Value
		{
			get
			{
				// The cast throws if the property holds a value that is not a string.
				return (string) property.GetValue(obj);
			}
			set
			{
				property.SetValue(obj, value);
			}
		}
	}

	internal class DgtTextEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if(context != null)
			{
				return UITypeEditorEditStyle.Modal;
			}

			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if(context != null && provider != null)
			{
				IWindowsFormsEditorService service = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
				if(service != null)
				{
					DgtTextEditorForm form = new DgtTextEditorForm();

					form.Text = StringTool.SpacedTitleCase(context.PropertyDescriptor.Name);

					if(value != null)
					{
						form.EditedText = value.ToString();
					}
					else
					{
						form.EditedText = "";
					}


					// On OK the form's text is returned. On any other result the original value is
					// returned as a string, with null turned into an empty string.
					DialogResult result = service.ShowDialog(form);
					if(result == DialogResult.OK)
					{
						return form.EditedText;
					}
					else
					{
						if(value != null)
						{
							return value.ToString();
						}
						else
						{
							return "";
						}
					}
				}
			}
			return base.EditValue (context, provider, value);
		}
	}
}
