using System;
using System.Windows.Forms;
using RallaVik.Graphics;
using System.Windows.Forms.Design;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics.Tools
{
    /// <summary>
    /// A tool used to ungroup a group of objects. The ungrouped property
    /// is stored in a overall model field.
    /// </summary>
    /// <seealso cref="DgtGroup"/>
    public class DgtUngroupTool : UngroupTool
    {
        public DgtUngroupTool() : 
            base(typeof(DgtUngroupTool).Name)
        {
        }

        /// <summary>
        /// The model has one LastUngroupedObject slot. Ungrouping is therefore allowed for exactly
        /// one DgtGroup at a time, and the tool is deactivated before base.OnActivate runs in every
        /// rejected case.
        /// </summary>
        protected override void OnActivate()
        {
            // With no controller or an empty selection, nothing happens and the tool is not
            // deactivated.
            if (Controller != null && Controller.SelectionList.Count > 0)
            {
                //check for only one selected item since we have only one spot stored for the ungrouped object
                if (Controller.SelectionList.Count > 1)
                {
                    this.Controller.DeactivateTool(this);
                    MessageBox.Show("The ungroup tool can only be used on one grouped dynamic object at a time.", "Note",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    return;
                }
                
                //check for static group
                DgtGroup group = Controller.SelectionList[0] as DgtGroup;
                if (group != null)
                {
                    // Ungrouping a new group overwrites the stored one. The user must confirm
                    // first, and the earlier object is lost if they continue.
                    if (DgtModel.LastUngroupedObject != null)
                    {
                        string type = DgtModel.LastUngroupedObject.DgtType;
                        
                        //check for previous ungrouped object
                        DialogResult result = 
                            MessageBox.Show("A " + type + " object was previously ungrouped and hasn't been regrouped."
                                + Environment.NewLine + "Do you want to continue this ungroup action and lose the previous " + type + " information?",
                                "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (result == DialogResult.No)
                        {
                            Controller.DeactivateTool(this);
                            return;
                        }
                    }
                    // save the ungrouped object so could reformat later
                    DgtModel.LastUngroupedObject = group;
                }
                else
                {
                    MessageBox.Show("The ungroup tool can only be used on static graphic objects.", "Note",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    this.Controller.DeactivateTool(this);
                    return;
                }
                base.OnActivate();
            }
        }

        #region fields

        /// <summary>
        /// Assumes the controller's model is a DgtModel. Any other model makes this cast throw.
        /// </summary>
        private DgtModel DgtModel
        {
            get { return (DgtModel)Controller.Model; }
        }

        #endregion
    }

}
