namespace RallaVik.Graphics.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;

    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Drawing.Design;
    using System.Drawing;

    using Syncfusion.Windows.Forms.Diagram;

    /// <summary>
    /// Drop-down editor for vertical alignment values.
    /// </summary>
    internal class DgtVerticalAlignmentEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Gets the editing style.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Returns the UITypeEditor Editing Style.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a context the base style is used, so no drop-down is offered outside a
            // property grid.
            if(context != null)
                return UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle(context);
        }
		
        /// <summary>
        /// Edit the value.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="value">The value.</param>
        /// <returns>Returns the new value.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Both a context and an editor service are needed to show the drop-down; otherwise the
            // value passes to the base editor unchanged.
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService != null)
                {
                    DgtVerticalAlignmentEditorControl editor = new DgtVerticalAlignmentEditorControl(editorService);
                    // The value is cast directly, so it must already be a DgtVerticalAlignment or
                    // this throws.
                    editor.Alignment = (DgtVerticalAlignment)value;
                    // Blocks until the drop-down closes; the control is given the service so it
                    // can close itself.
                    editorService.DropDownControl(editor);
                    return editor.Alignment;
                }
            }

            return base.EditValue(context, provider, value);
        }
    }
}
