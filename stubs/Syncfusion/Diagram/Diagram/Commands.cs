// Stand-in for Syncfusion Essential Diagram: the undoable commands a controller executes.
using System;
using System.Collections;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>An undoable action on a model.</summary>
	public abstract class Command
	{
		/// <summary>Performs the action on <paramref name="commandTarget"/> (the model); true on success.</summary>
		public abstract bool Do(object commandTarget);

		public virtual bool Undo()
		{
			return false;
		}

		public virtual bool CanUndo
		{
			get { return false; }
		}

		public virtual string Description
		{
			get { return GetType().Name; }
		}
	}

	/// <summary>A command on a list of nodes.</summary>
	public abstract class MultipleNodeCmd : Command
	{
		private readonly NodeCollection nodes = new NodeCollection();

		public NodeCollection Nodes
		{
			get { return nodes; }
		}
	}

	/// <summary>Appends Nodes to the target composite; Undo takes them out again.</summary>
	public class InsertNodesCmd : MultipleNodeCmd
	{
		private ICompositeNode parent;

		public override bool Do(object commandTarget)
		{
			parent = commandTarget as ICompositeNode;
			if (parent == null || Nodes.Count == 0)
			{
				return false;
			}
			int firstIndex;
			parent.AppendChildren(Nodes, out firstIndex);
			return true;
		}

		public override bool Undo()
		{
			if (parent == null)
			{
				return false;
			}
			foreach (INode node in Nodes)
			{
				int index = parent.GetChildIndex(node);
				if (index >= 0)
				{
					parent.RemoveChild(index);
				}
			}
			return true;
		}

		public override bool CanUndo
		{
			get { return true; }
		}

		public override string Description
		{
			get { return "Insert"; }
		}
	}

	/// <summary>Removes Nodes from their parents; Undo puts them back where they were.</summary>
	public class RemoveNodesCmd : MultipleNodeCmd
	{
		private readonly ArrayList places = new ArrayList();

		public override bool Do(object commandTarget)
		{
			places.Clear();
			foreach (INode node in Nodes)
			{
				ICompositeNode parent = node.Parent;
				int index = parent == null ? -1 : parent.GetChildIndex(node);
				if (index >= 0)
				{
					places.Add(new object[] { node, parent, index });
					parent.RemoveChild(index);
				}
			}
			return places.Count > 0;
		}

		public override bool Undo()
		{
			for (int i = places.Count - 1; i >= 0; i--)
			{
				object[] place = (object[])places[i];
				((ICompositeNode)place[1]).InsertChild((INode)place[0], (int)place[2]);
			}
			return true;
		}

		public override bool CanUndo
		{
			get { return true; }
		}

		public override string Description
		{
			get { return "Delete"; }
		}
	}
}

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>Changes one shape; <paramref name="undo"/> asks for the reverse change.</summary>
	public delegate void ShapeStep(Shape shape, bool undo);

	/// <summary>
	/// Moves, sizes, rotates or flips the shapes in Nodes through a step that also knows its
	/// reverse; Undo runs the reverse steps last to first.
	/// </summary>
	public class ShapeStepCmd : MultipleNodeCmd
	{
		private readonly ShapeStep step;
		private readonly string description;

		public ShapeStepCmd(string description, ShapeStep step)
		{
			this.description = description;
			this.step = step;
		}

		/// <summary>A command that moves every node by the same offset.</summary>
		public static ShapeStepCmd Move(float dx, float dy)
		{
			return new ShapeStepCmd("Move", (s, undo) => s.Translate(undo ? -dx : dx, undo ? -dy : dy));
		}

		public override bool Do(object commandTarget)
		{
			foreach (INode node in Nodes)
			{
				if (node is Shape)
				{
					step((Shape)node, false);
				}
			}
			return Nodes.Count > 0;
		}

		public override bool Undo()
		{
			for (int i = Nodes.Count - 1; i >= 0; i--)
			{
				if (Nodes[i] is Shape)
				{
					step((Shape)Nodes[i], true);
				}
			}
			return true;
		}

		public override bool CanUndo
		{
			get { return true; }
		}

		public override string Description
		{
			get { return description; }
		}
	}
}
