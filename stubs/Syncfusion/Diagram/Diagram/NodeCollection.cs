// Stand-in for Syncfusion Essential Diagram: NodeCollection, an ordered list of nodes that reports
// its changes (the selection list is one).
using System;
using System.Collections;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>An ordered list of nodes.</summary>
	[Serializable]
	public class NodeCollection : CollectionBase, ICloneable
	{
		[field: NonSerialized]
		public event NodeCollectionEventHandler Changed;

		public NodeCollection()
		{
		}

		public NodeCollection(NodeCollection nodes)
		{
			if (nodes != null)
			{
				foreach (INode node in nodes)
				{
					InnerList.Add(node);
				}
			}
		}

		public INode this[int index]
		{
			get { return (INode)InnerList[index]; }
			set { InnerList[index] = value; }
		}

		/// <summary>The first node, or null when the list is empty.</summary>
		public INode First
		{
			get { return Count > 0 ? this[0] : null; }
		}

		public int Add(INode node)
		{
			int index = InnerList.Add(node);
			OnChanged(new NodeCollectionEventArgs(CollectionExChangeType.Insert, node));
			return index;
		}

		/// <summary>Appends every node of <paramref name="nodes"/>; returns how many were added.</summary>
		public int Add(NodeCollection nodes, out int firstIndex)
		{
			firstIndex = InnerList.Count;
			if (nodes == null || nodes.Count == 0)
			{
				return 0;
			}
			foreach (INode node in nodes)
			{
				InnerList.Add(node);
			}
			OnChanged(new NodeCollectionEventArgs(CollectionExChangeType.Insert, new NodeCollection(nodes)));
			return nodes.Count;
		}

		/// <summary>Appends the nodes of another enumerable that are not already in the list.</summary>
		public void Concat(IEnumerable nodes)
		{
			NodeCollection added = new NodeCollection();
			foreach (INode node in nodes)
			{
				if (!InnerList.Contains(node))
				{
					InnerList.Add(node);
					added.InnerList.Add(node);
				}
			}
			if (added.Count > 0)
			{
				OnChanged(new NodeCollectionEventArgs(CollectionExChangeType.Insert, added));
			}
		}

		/// <summary>Appends without raising Changed (for the lists event arguments carry).</summary>
		internal void AddQuietly(INode node)
		{
			InnerList.Add(node);
		}

		public void Insert(int index, INode node)
		{
			InnerList.Insert(index, node);
			OnChanged(new NodeCollectionEventArgs(CollectionExChangeType.Insert, node));
		}

		public void Remove(INode node)
		{
			int index = InnerList.IndexOf(node);
			if (index >= 0)
			{
				InnerList.RemoveAt(index);
				OnChanged(new NodeCollectionEventArgs(CollectionExChangeType.Remove, node));
			}
		}

		public bool Contains(INode node)
		{
			return InnerList.Contains(node);
		}

		public int IndexOf(INode node)
		{
			return InnerList.IndexOf(node);
		}

		public INode[] ToArray()
		{
			return (INode[])InnerList.ToArray(typeof(INode));
		}

		protected override void OnClearComplete()
		{
			OnChanged(new NodeCollectionEventArgs(CollectionExChangeType.Clear, (INode)null));
		}

		protected virtual void OnChanged(NodeCollectionEventArgs e)
		{
			if (Changed != null)
			{
				Changed(this, e);
			}
		}

		public object Clone()
		{
			return new NodeCollection(this);
		}
	}
}
