/*
 * Collection editor for TypedBindingList values whose dialog is titled for chart pens and whose
 * new entries are DgtChartPen objects.
 */
namespace RallaVik.Graphics
{
    using System;
    using System.ComponentModel.Design;

    internal class DgtChartPenCollectionEditor : CollectionEditor
    {
        public DgtChartPenCollectionEditor() 
            : base(typeof(RallaVik.Common.TypedBindingList))
        {
        }

        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            CollectionEditor.CollectionForm form = base.CreateCollectionForm();
            form.Text = "Chart Pens Editor";
            return form;
        }

        /// <summary>
        /// Items added from the dialog are created as this type.
        /// </summary>
        protected override Type CreateCollectionItemType()
        {
            return typeof(DgtChartPen);
        }
    }
}
