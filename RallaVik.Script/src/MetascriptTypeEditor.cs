using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using RallaVik.Data;

namespace RallaVik.Script
{
    /// <summary>
    /// Property grid editor for Metascript properties: the script of the selected object's
    /// property is edited in a modal MetascriptEditor, whose Save writes it into the object.
    /// </summary>
    public class MetascriptTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal only when a design context exists; otherwise it defers to the base editor
            // style.
            if (context != null)
                return UITypeEditorEditStyle.Modal;
            return base.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    using (MetascriptEditor editor = new MetascriptEditor())
                    {
                        editor.Text = context.PropertyDescriptor.DisplayName;
                        // Setting the host creates the edit control now, so the script shows as
                        // soon as the dialog opens. The active main form, when it is a connection
                        // host, lets the script run on its server.
                        editor.EditControl.ConnectionHost = Form.ActiveForm as IRallaVikConnectionHost;
                        editor.Edit(context.Instance, context.PropertyDescriptor);
                        service.ShowDialog(editor);
                        // A saved script is already in the object; otherwise this is the old value.
                        return context.PropertyDescriptor.GetValue(context.Instance);
                    }
                }
            }
            return base.EditValue(context, provider, value);
        }
    }
}
