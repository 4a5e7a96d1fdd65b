/*
 * Supplies the design-time collection editor for trigger program lists. It edits a
 * TypedBindingList, titles its dialog "Trigger Programs Editor" and creates DgtTriggerProgramItem
 * objects when the user adds an entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Common;

namespace RallaVik.Graphics.Design
{
    /// <summary>
    /// Collection editor for trigger program items.
    /// </summary>
    internal class DgtTriggerProgramCollectionEditor : System.ComponentModel.Design.CollectionEditor {
        public DgtTriggerProgramCollectionEditor() : base(typeof(TypedBindingList)) {
        }
        protected override System.ComponentModel.Design.CollectionEditor.CollectionForm CreateCollectionForm() {
            System.ComponentModel.Design.CollectionEditor.CollectionForm form = base.CreateCollectionForm();
            form.Text = "Trigger Programs Editor";
            return form;
        }
         /// <summary>
         /// New entries added in the dialog are always DgtTriggerProgramItem instances, whatever
         /// the list's declared type.
         /// </summary>
         protected override Type CreateCollectionItemType() { return typeof(DgtTriggerProgramItem); }
   }
}
