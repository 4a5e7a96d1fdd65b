/*
 * Design-time collection editor for list box items: it edits a TypedBindingList, sets its own
 * dialog title, and creates a DgtListBoxItem whenever the user adds an entry.
 */
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;

namespace RallaVik.Graphics.Design
{
    internal class DgtListBoxItemCollectionEditor : CollectionEditor
    {
        public DgtListBoxItemCollectionEditor() : base(typeof(Common.TypedBindingList))
        {
        }

        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();
            form.Text = "List Box Items Editor";
            return form;
        }

        protected override System.Type CreateCollectionItemType() => typeof(DgtListBoxItem);
    }
}
