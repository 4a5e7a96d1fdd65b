// Stand-in for Syncfusion Essential Diagram: the event arguments nodes, collections and views raise.
using System;
using System.Drawing;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>A property of a node changed.</summary>
	public class PropertyEventArgs : EventArgs
	{
		private readonly object node;
		private readonly string propertyName;
		private readonly object oldValue;
		private readonly object newValue;

		public PropertyEventArgs(object node, string propertyName, object oldValue, object newValue)
		{
			this.node = node;
			this.propertyName = propertyName;
			this.oldValue = oldValue;
			this.newValue = newValue;
		}

		public PropertyEventArgs(object node, string propertyName) : this(node, propertyName, null, null)
		{
		}

		public object Node { get { return node; } }
		public string PropertyName { get { return propertyName; } }
		public object OldValue { get { return oldValue; } }
		public object NewValue { get { return newValue; } }
	}

	public delegate void PropertyEventHandler(object sender, PropertyEventArgs e);

	/// <summary>The bounds of a node changed.</summary>
	public class BoundsEventArgs : EventArgs
	{
		public BoundsEventArgs(INode node, RectangleF oldBounds, RectangleF newBounds)
		{
			Node = node;
			OldBounds = oldBounds;
			NewBounds = newBounds;
		}

		public INode Node { get; private set; }
		public RectangleF OldBounds { get; private set; }
		public RectangleF NewBounds { get; private set; }
	}

	/// <summary>A node was moved by an offset.</summary>
	public class MoveEventArgs : EventArgs
	{
		public MoveEventArgs(INode node, float dx, float dy)
		{
			Node = node;
			OffsetX = dx;
			OffsetY = dy;
		}

		public INode Node { get; private set; }
		public float OffsetX { get; private set; }
		public float OffsetY { get; private set; }
	}

	/// <summary>A node was scaled.</summary>
	public class ScaleEventArgs : EventArgs
	{
		public ScaleEventArgs(INode node, float sx, float sy)
		{
			Node = node;
			ScaleX = sx;
			ScaleY = sy;
		}

		public INode Node { get; private set; }
		public float ScaleX { get; private set; }
		public float ScaleY { get; private set; }
	}

	/// <summary>A node was rotated.</summary>
	public class RotateEventArgs : EventArgs
	{
		public RotateEventArgs(INode node, float degrees)
		{
			Node = node;
			Degrees = degrees;
		}

		public INode Node { get; private set; }
		public float Degrees { get; private set; }
	}

	/// <summary>Kinds of change to a node collection.</summary>
	public enum CollectionExChangeType
	{
		Insert,
		Remove,
		Clear,
		Set,
		Add = Insert
	}

	/// <summary>Nodes were inserted into or removed from a composite.</summary>
	public class NodeCollectionEventArgs : EventArgs
	{
		private readonly NodeCollection nodes;

		public NodeCollectionEventArgs(CollectionExChangeType changeType, NodeCollection nodes)
		{
			ChangeType = changeType;
			this.nodes = nodes;
		}

		public NodeCollectionEventArgs(CollectionExChangeType changeType, INode node)
			: this(changeType, new NodeCollection())
		{
			if (node != null)
			{
				nodes.AddQuietly(node);
			}
		}

		public CollectionExChangeType ChangeType { get; private set; }
		public NodeCollection Nodes { get { return nodes; } }
		public INode Node { get { return nodes.Count > 0 ? nodes[0] : null; } }
	}

	public delegate void NodeCollectionEventHandler(object sender, NodeCollectionEventArgs e);

	/// <summary>The magnification of a view changed.</summary>
	public class ViewMagnificationEventArgs : EventArgs
	{
		public ViewMagnificationEventArgs(Size oldMagnification, Size newMagnification)
		{
			OldMagnification = oldMagnification;
			NewMagnification = newMagnification;
		}

		public Size OldMagnification { get; private set; }
		public Size NewMagnification { get; private set; }
	}

	public delegate void ViewMagnificationEventHandler(object sender, ViewMagnificationEventArgs e);
}
