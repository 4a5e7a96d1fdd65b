using System;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics.Tools
{
	/// <summary>
	/// The DgtGroupingTool is responsible for creating DgtGroup objects,
	/// attaching selected objects to the Group.
	/// </summary>
	public class DgtGroupingTool : Tool
	{
		#region Constructors
		
		public DgtGroupingTool() : base(typeof(DgtGroupingTool).Name)
		{
		}

		public DgtGroupingTool(Type type) : base(type.Name)
		{
			groupType = type;
		}
		#endregion

		#region Declarations
		private Type groupType;
		#endregion

		#region Public

		public override bool Exclusive
		{
			get { return true; }
		}

		/// <summary>
		/// True if this tool should implement a regroup rather than a group.
		/// </summary>
		public bool IsRegroupAction
		{
			get { return (null==groupType); }
		}
		#endregion

		#region Protected

		private DgtModel DgtModel
		{
			get { return (DgtModel)Controller.Model; }
		}

		/// <summary>
		/// Creates a new DgtGroup object and adds it to the diagram.
		/// </summary>
		protected override void OnActivate() 
		{
			// A regroup needs an earlier ungroup; the tool is deactivated before the message so it
			// does not stay active.
			if (this.IsRegroupAction && null == this.DgtModel.LastUngroupedObject)
			{
                this.Controller.DeactivateTool(this);
                System.Windows.Forms.MessageBox.Show("A re-group can't be performed as there is no previously ungrouped object.", "Note", 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Warning);
			}
			else if (Controller.SelectionList.Count == 0)
			{
                this.Controller.DeactivateTool(this);
                System.Windows.Forms.MessageBox.Show("At least one static graphic object needs to be selected to use the " + 
                    RallaVik.Common.StringTool.SpacedTitleCase(this.Name) + " tool.", "Note", 
                    System.Windows.Forms.MessageBoxButtons.OK, 
                    System.Windows.Forms.MessageBoxIcon.Information);
			}
			else
			{
				// Ensure that each item in the selection list is a dgt object.
				foreach (INode node in Controller.SelectionList)
				{
					IDgtObject dgtNode = node as IDgtObject;
					// Only Static or Internal category objects may be grouped; one other node
					// rejects the whole selection with no change.
					if (null == dgtNode 
						|| (DgtCategory.Static != dgtNode.Category 
						&& DgtCategory.Internal != dgtNode.Category))
					{
						Controller.DeactivateTool(this);
                        System.Windows.Forms.MessageBox.Show("The " + RallaVik.Common.StringTool.SpacedTitleCase(this.Name) +
                            " tool can only group static graphic objects.", "Note", 
                            System.Windows.Forms.MessageBoxButtons.OK, 
                            System.Windows.Forms.MessageBoxIcon.Information);
						return;
					}
				}
                Commands.DgtGroupCmd cmd;
                if (this.IsRegroupAction)
                {
                    // We're creating a copy of the dynamic graphic - we don't want them to
                    // share nodes (in case they have handles or connectors)
                    DgtGroup group = (DgtGroup)this.DgtModel.LastUngroupedObject;
                    // Groups a clone so the new group shares no nodes, handles or connectors with
                    // the ungrouped original.
                    DgtGroup groupCopy = group.CloneDgtGroupPortion();

					cmd = new Commands.DgtGroupCmd(groupCopy);
                }
                else
                {
					cmd = new Commands.DgtGroupCmd(groupType);
                }
				// Every selected node is added to the command's node list before execution.
				cmd.Nodes.Concat(Controller.SelectionList);

                try
                {
                    Controller.ExecuteCommand(cmd);
                }
                catch
                {
                    // The tool is deactivated on failure as well as success, then the exception is
                    // rethrown unchanged.
                    Controller.DeactivateTool(this);
                    throw;
                }
				Controller.DeactivateTool(this);
			}
		}
		#endregion

	}

}
