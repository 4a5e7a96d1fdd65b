/*
 * Provides the designer dialog for editing key action lists. The editor is bound to
 * TypedBindingList and its dialog is titled "Key Actions Editor".
 */
using System;
using System.ComponentModel.Design;
using RallaVik.Common;

namespace RallaVik.Graphics.Design
{
    /// <summary>
    /// Collection editor for a list of key actions.
    /// </summary>
    class DgtKeyActionCollectionEditor : CollectionEditor
    {
        public DgtKeyActionCollectionEditor()
            : base(typeof(TypedBindingList))
        {
        }

        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();
            form.Text = "Key Actions Editor";
            return form;
        }

        /// <summary>
        /// Sets the item type the dialog's Add button creates, which here is always DgtKeyAction.
        /// </summary>
        protected override Type CreateCollectionItemType()
        {
            return typeof(DgtKeyAction);
        }
    }
}
