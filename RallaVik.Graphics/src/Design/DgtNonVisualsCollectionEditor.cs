/*
 * Design-time collection editor for a TypedBindingList of non-visual metafile objects; it sets its
 * own dialog title and limits what the Add button can create to the listed types.
 */
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;

namespace RallaVik.Graphics.Design
{
    internal class DgtNonVisualsCollectionEditor : CollectionEditor
    {
        public DgtNonVisualsCollectionEditor() : base(typeof(Common.TypedBindingList))
        {
        }

        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();
            form.Text = "Non-Visual Objects Editor";
            return form;
        }

        /// <summary>
        /// Each type listed here becomes a choice when adding an item, so a new non-visual type
        /// must be added to this array before the editor can create it.
        /// </summary>
        protected override System.Type[] CreateNewItemTypes()
            => new[] { 
                typeof(DgtInitProgram),
                typeof(DgtInitLateProgram),
                typeof(DgtInitEarlyProgram),
                typeof(DgtExitProgram),
                typeof(DgtCyclicProgram),
                typeof(DgtTriggerProgram),
                typeof(DgtKeyTable),
                typeof(DgtColorTable),
                typeof(DgtTitleProgram) };

        protected override System.Type CreateCollectionItemType() => typeof(DgtNonVisual);
    }
}
