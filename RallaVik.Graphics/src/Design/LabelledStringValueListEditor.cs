/*
 * Pairs a modal popup editor for lists of label/value string pairs with the serializable pair type
 * those lists hold. The editor names only the form to show and the form property that carries the
 * edited list.
 */
namespace RallaVik.Graphics.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;

    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Drawing.Design;

    public class LabelledStringValueListEditor : ModalPopupEditor
    {
        protected override Type GetFormType()
        {
            return typeof( LabelledStringValueListForm );
        }

        protected override PropertyDescriptor GetFormValueProperty()
        {
            // TypeDescriptor.CreateProperty builds a descriptor for the form's Items property,
            // typed as TypedBindingList, through which the edited list is read.
            return TypeDescriptor.CreateProperty( typeof( LabelledStringValueListForm ), "Items", typeof( RallaVik.Common.TypedBindingList ) );
        }
    }


    [Serializable]
    public class LabelledStringValue : ICloneable
    {
        private string label;
        private string stringValue;


        /// <summary>
        /// Both strings start empty, not null.
        /// </summary>
        public LabelledStringValue()
        {
            label = string.Empty;
            stringValue = string.Empty;
        }

        public LabelledStringValue(string label, string value)
        {
            this.label = label;
            this.stringValue = value;
        } 




        public string Label { get { return label; } set { label = value; } }

        public string Value { get { return stringValue; } set { stringValue = value; } }


        public object Clone()
        {
            return new LabelledStringValue(label, stringValue);
        }
    }
}
