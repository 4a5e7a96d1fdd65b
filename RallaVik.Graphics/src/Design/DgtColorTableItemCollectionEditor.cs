/*
 * Provides two property-grid editors. The first is a collection editor whose form is titled "Color
 * Table Editor"; its Add button creates DgtColorTableItem entries bound to the DgtColorTable being
 * edited. The second opens a drop-down control for a DgtBrushType value and returns whatever the
 * control holds when the drop-down closes. Both fall back to the base editor's behavior when the
 * design-time context they need is absent.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using RallaVik.Common;
using RallaVik.Graphics.Design;

namespace RallaVik.Graphics.Design
{
    /// <summary>
    /// Used to set the <c>Item</c> collection of <c>DgtColorTable</c> objects
    /// in the properties window.
    /// </summary>
    class DgtColorTableItemCollectionEditor : System.ComponentModel.Design.CollectionEditor
    {
        /// <summary>
        /// TypedBindingList is handed to the base editor as the collection type. The item type and
        /// item creation are then redirected by the two overrides below.
        /// </summary>
        public DgtColorTableItemCollectionEditor() : base(typeof(TypedBindingList))
        {
        }

        /// <summary>
        /// Reuses the standard collection form and changes only its caption.
        /// </summary>
        protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm()
        {
            System.ComponentModel.Design.CollectionEditor.CollectionForm form =
                base.CreateCollectionForm();
            form.Text = "Color Table Editor";
            return form;
        }

        /// <summary>
        /// Tells the base editor that new entries are DgtColorTableItem objects.
        /// </summary>
        protected override Type CreateCollectionItemType()
        {
            return typeof(DgtColorTableItem);
        }

        protected override object CreateInstance(Type itemType)
        {
            if (itemType == typeof(DgtColorTableItem))
            {
                // The owner is the object whose property is being edited. Context.Instance must be
                // a DgtColorTable here, or the cast throws InvalidCastException.
                DgtColorTable colorTable = (DgtColorTable)Context.Instance;
                return new DgtColorTableItem(colorTable);
            }

            //We don't know about this type so we let the base class handle it
            return base.CreateInstance(itemType);
        }
    }

    class DgtBrushTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // A drop-down is offered only when there is a context. Without one, the base edit
            // style applies.
            if (context != null)
                return UITypeEditorEditStyle.DropDown;
            else
                return base.GetEditStyle(context);
        }

        public override object EditValue(ITypeDescriptorContext context,
                                         System.IServiceProvider provider,
                                         object value)
        {
            if (context != null && provider != null)
            {
                // The editor service hosts the drop-down. If the provider has none, the base
                // EditValue runs instead.
                IWindowsFormsEditorService service =
                    (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    //create and display the drop-down editor control
                    DgtBrushTypeEditorControl editor = new DgtBrushTypeEditorControl(service);
                    // The incoming value is unboxed as DgtBrushType, so it must be one.
                    editor.BrushType = (DgtBrushType) value;
                    // DropDownControl returns only after the drop-down closes, so the next line
                    // reads the user's final choice.
                    service.DropDownControl(editor);
                    return editor.BrushType;
                }
            }
            return base.EditValue(context, provider, value);
        }
    }

}
