// Stand-in for Syncfusion Essential Diagram: Group, a shape made of child nodes.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>
	/// A composite node. Children are kept in drawing order; appending or inserting sets their
	/// Parent and raises OnChildrenChangeComplete. Children that are not Nodes (plain INodes) are
	/// kept but not drawn. The group's matrix applies to all its children.
	/// </summary>
	[Serializable]
	public class Group : Shape, ICompositeNode, IZOrderContainer
	{
		/// <summary>The child nodes in drawing order.</summary>
		protected NodeCollection children = new NodeCollection();

		public Group()
		{
		}

		/// <summary>Copies the group and clones each of its Node children.</summary>
		public Group(Group src) : base(src)
		{
			foreach (INode child in src.children)
			{
				ICloneable cloneable = child as ICloneable;
				INode copy = cloneable != null ? cloneable.Clone() as INode : null;
				if (copy != null)
				{
					copy.Parent = this;
					children.Add(copy);
				}
			}
		}

		protected Group(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			INode[] nodes = (INode[])info.GetValue("children", typeof(INode[]));
			foreach (INode node in nodes)
			{
				node.Parent = this;
				children.Add(node);
			}
		}

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			ArrayList serializable = new ArrayList();
			foreach (INode node in children)
			{
				if (node.GetType().IsSerializable)
				{
					serializable.Add(node);
				}
			}
			info.AddValue("children", (INode[])serializable.ToArray(typeof(INode)));
		}

		public override object Clone()
		{
			return new Group(this);
		}

		[Browsable(false)]
		public int ChildCount
		{
			get { return children.Count; }
		}

		[Browsable(false)]
		public NodeCollection Nodes
		{
			get { return children; }
		}

		public INode GetChild(int index)
		{
			return children[index];
		}

		public int GetChildIndex(INode child)
		{
			return children.IndexOf(child);
		}

		public INode GetChildByName(string name)
		{
			foreach (INode child in children)
			{
				if (child.Name == name)
				{
					return child;
				}
			}
			return null;
		}

		public bool AppendChild(INode child)
		{
			return InsertChild(child, children.Count);
		}

		/// <summary>Appends the nodes; <paramref name="firstIndex"/> is the index of the first one.</summary>
		public int AppendChildren(NodeCollection nodes, out int firstIndex)
		{
			firstIndex = children.Count;
			NodeCollection added = new NodeCollection();
			foreach (INode node in nodes)
			{
				if (Adopt(node))
				{
					children.Add(node);
					added.Add(node);
				}
			}
			if (added.Count > 0)
			{
				OnChildrenChangeComplete(new NodeCollectionEventArgs(CollectionExChangeType.Insert, added));
			}
			return added.Count;
		}

		public bool InsertChild(INode child, int index)
		{
			if (child == null || !Adopt(child))
			{
				return false;
			}
			children.Insert(Math.Max(0, Math.Min(index, children.Count)), child);
			OnChildrenChangeComplete(new NodeCollectionEventArgs(CollectionExChangeType.Insert, child));
			return true;
		}

		/// <summary>Gives the node a unique name among the children and makes this group its parent.</summary>
		private bool Adopt(INode node)
		{
			string name;
			if (GenerateUniqueNodeName(node, out name))
			{
				node.Name = name;
			}
			node.Parent = this;
			return true;
		}

		public void RemoveChild(int index)
		{
			INode child = children[index];
			children.RemoveAt(index);
			if (child.Parent == this)
			{
				child.Parent = null;
			}
			OnChildrenChangeComplete(new NodeCollectionEventArgs(CollectionExChangeType.Remove, child));
		}

		public void RemoveAllChildren()
		{
			foreach (INode child in children)
			{
				if (child.Parent == this)
				{
					child.Parent = null;
				}
			}
			NodeCollection removed = new NodeCollection(children);
			children.Clear();
			OnChildrenChangeComplete(new NodeCollectionEventArgs(CollectionExChangeType.Clear, removed));
		}

		/// <summary>Removes every child.</summary>
		public virtual void Clear()
		{
			RemoveAllChildren();
		}

		/// <summary>
		/// Picks the name a new child gets; returns true when <paramref name="nodeName"/> differs
		/// from the node's own name. The default appends a number to the type name until unique.
		/// </summary>
		protected virtual bool GenerateUniqueNodeName(INode obj, out string nodeName)
		{
			string baseName = string.IsNullOrEmpty(obj.Name) ? obj.GetType().Name : obj.Name;
			nodeName = baseName;
			int suffix = children.Count;
			while (GetChildByName(nodeName) != null || string.IsNullOrEmpty(obj.Name) && nodeName == baseName)
			{
				nodeName = baseName + suffix++;
			}
			return nodeName != obj.Name;
		}

		/// <summary>Called after children were inserted or removed.</summary>
		protected virtual void OnChildrenChangeComplete(NodeCollectionEventArgs e)
		{
			OnPropertyChanged(new PropertyEventArgs(this, "Nodes", null, e.Nodes));
		}

		/// <summary>The union of the children's bounds.</summary>
		public override RectangleF Bounds
		{
			get { return Geometry.GetAggregateBounds(children); }
			set { base.Bounds = value; }
		}

		public override bool ContainsPoint(PointF point)
		{
			foreach (INode child in children)
			{
				Shape shape = child as Shape;
				if (shape != null && shape.Visible && shape.ContainsPoint(point))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Pushes the group's matrix and draws each visible child that can draw.</summary>
		public override void Draw(System.Drawing.Graphics graphics)
		{
			if (!Visible)
			{
				return;
			}
			Global.MatrixStack.Push(matrix, MatrixOrder.Prepend);
			try
			{
				foreach (INode child in children)
				{
					IDraw drawable = child as IDraw;
					if (drawable != null)
					{
						drawable.Draw(graphics);
					}
				}
			}
			finally
			{
				Global.MatrixStack.Pop();
			}
		}

		/// <summary>The drawing position of a child (0 is drawn first), or -1.</summary>
		public int GetZOrder(INode node)
		{
			return children.IndexOf(node);
		}

		public void BringToFront(INode node)
		{
			MoveChild(node, children.Count - 1);
		}

		public void SendToBack(INode node)
		{
			MoveChild(node, 0);
		}

		public void BringForward(INode node)
		{
			MoveChild(node, children.IndexOf(node) + 1);
		}

		public void SendBackward(INode node)
		{
			MoveChild(node, children.IndexOf(node) - 1);
		}

		private void MoveChild(INode node, int newIndex)
		{
			int index = children.IndexOf(node);
			if (index < 0)
			{
				return;
			}
			newIndex = Math.Max(0, Math.Min(newIndex, children.Count - 1));
			if (newIndex != index)
			{
				children.RemoveAt(index);
				children.Insert(newIndex, node);
				OnPropertyChanged(new PropertyEventArgs(this, "ZOrder", index, newIndex));
			}
		}
	}

	/// <summary>Thrown when no unique name can be found for a node.</summary>
	public class DuplicateNodeNameException : Exception
	{
		public DuplicateNodeNameException(string nodeName) : base("A node named '" + nodeName + "' already exists.")
		{
			NodeName = nodeName;
		}

		public string NodeName { get; private set; }
	}
}
