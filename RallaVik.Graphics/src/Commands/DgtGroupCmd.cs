using System;
using System.Collections;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics.Commands 
{
	/// <summary>
	/// Command for performing a group operation on dynamic graphic objects.
	/// </summary>
	/// <remarks>
	/// <para>Grouping either creates a new <see cref="DgtGroup"/> of the given type, or
	/// uses an exemplar group (a re-group of a previously ungrouped object).  All the nodes
	/// of the command are moved from their parents into the group, and the group is
	/// appended to the command target.
	/// </para>
	/// </remarks>
	public class DgtGroupCmd : MultipleNodeCmd
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of <see cref="DgtGroupCmd"/> with the specified group type.
		/// </summary>
		/// <param name="groupType">The type of <see cref="DgtGroup"/> to create.</param>
		public DgtGroupCmd(Type groupType)
		{
			this.groupType = groupType;
		}

		/// <summary>
		/// Creates a new instance of <see cref="DgtGroupCmd"/> that uses an exemplar object and
		/// merges it into the diagram.
		/// </summary>
		/// <param name="group">The exemplar group.</param>
		public DgtGroupCmd(DgtGroup group)
		{
			this.group = group;
		}
		#endregion

		#region Declarations
		protected DgtGroup group;
		protected ICompositeNode groupParent;
		protected Hashtable parentMap = new Hashtable();
		protected Type groupType;
		#endregion

		#region Public

		/// <summary>
		/// Returns a description of the command.
		/// </summary>
		public override string Description
		{
			get
			{
				return "Groups static graphics into " + 
					RallaVik.Common.StringTool.SpacedTitleCase((this.groupType ?? this.group.GetType()).Name) + 
					" objects.";
			}
		}

		/// <summary>
		/// Returns whether the command implements an undo operation.
		/// </summary>
		public override bool CanUndo
		{
			get { return true; }
		}

		/// <summary>
		/// True if this object represents an action to perform a regroup.
		/// </summary>
		public bool IsRegroupAction
		{
			// A null group type means the command was built from an exemplar group rather than a
			// type to instantiate.
			get { return (null == this.groupType); }
		}

		public DgtGroup Group
		{
			get { return this.group; }
		}

		/// <summary>
		/// Performs the group action.
		/// </summary>
		/// <param name="commandTarget">The object that is the group's new parent.</param>
		/// <returns>True if the action is executed successfully, false otherwise.</returns>
		public override bool Do(object commandTarget)
		{
			bool result = false;
			if (null == this.group)
			{
				// Requires a parameterless constructor on groupType; a null group type with no
				// exemplar fails here.
				this.group = (DgtGroup)Activator.CreateInstance(this.groupType);
			}
			// The map is rebuilt on every Do so Undo returns nodes to the parents recorded by the
			// latest run.
			parentMap.Clear();
			groupParent = commandTarget as ICompositeNode;
			if (groupParent != null)
			{
				ICompositeNode parent;
				ArrayList removalList = new ArrayList();
				foreach (INode node in Nodes)
				{
					System.Console.WriteLine(node.Name);
					// A node listed twice is moved only once; without this check parentMap.Add
					// would throw on the duplicate key.
					if (!removalList.Contains(node))
					{
						parent = node.Parent;
						// A null parent is stored too, and Undo then casts and calls it, so nodes
						// should already have a parent.
						parentMap.Add(node, parent);
						if (parent != null)
						{
							int index = parent.GetChildIndex(node);
							if (index >= 0)
							{
								// The node is detached before appending, so it never belongs to
								// two parents at once.
								parent.RemoveChild(index);
							}
						}
						this.group.AppendChild(node);

						// because we're disconnecting collections, they're
						// going to change.  So we'll keep a list of the nodes
						// we've moved.
						removalList.Add(node);
					}
				}
				groupParent.AppendChild(group);                
				// If it's a regroup action, we need to reset the macromodel so
				// we don't re-group the same objects.                
				result = true;

                // Clearing the last ungrouped object stops a second regroup of the same objects.
                if (this.IsRegroupAction && null != this.group.RallaVikModel)
                {
                    this.group.RallaVikModel.LastUngroupedObject = null;
                }

                this.group.HandleGroupCompletion();
			}
			// False when the target is not an ICompositeNode; the group may already have been
			// created.
			return result;
		}

		/// <summary>
		/// Undoes the group action by returning the nodes to their original parents.
		/// </summary>
		/// <returns>True if the action is undone, false otherwise.</returns>
		public override bool Undo()
		{
			bool result = false;
			if ((null != this.group) && (null != groupParent))
			{
				// remove all child nodes from current parent
				// and put it back into original parents
				NodeCollection nodes = new NodeCollection();
				INode node;

				// Children are copied out first because RemoveAllChildren would otherwise empty
				// the list before reparenting.
				for (int i = 0; i < this.group.ChildCount; i++)
				{
					node = this.group.GetChild(i);
					if (null != node)
					{
						nodes.Add(node);
					}
				}
				int index = groupParent.GetChildIndex(group);
				if (index >= 0)
				{
					groupParent.RemoveChild(index);
				}
				group.RemoveAllChildren();

                if (null == this.groupType && null != group.RallaVikModel)
                {
                    // Restoring the group as last ungrouped object lets a later regroup redo this
                    // command.
                    group.RallaVikModel.LastUngroupedObject = group;
                }

				ICompositeNode parent;
				foreach (INode child in nodes)
				{
					if (parentMap.Contains(child))
					{
						parent = (ICompositeNode)parentMap[child];
						// Nodes are appended at the end, not reinserted at their old index, so
						// sibling order can change.
						parent.AppendChild(child);
					}
				}
				result = true;
			}
			return result;
		}
		#endregion

	}
}
