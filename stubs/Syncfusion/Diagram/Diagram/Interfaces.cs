// Stand-in for Syncfusion Essential Diagram: the node, composite, property, mouse, transform and
// draw interfaces the diagram model is built from.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>A named element of a diagram tree.</summary>
	public interface INode
	{
		string Name { get; set; }
		string FullName { get; }
		ICompositeNode Parent { get; set; }
		INode Root { get; }
	}

	/// <summary>A node holding child nodes.</summary>
	public interface ICompositeNode : INode
	{
		int ChildCount { get; }
		INode GetChild(int index);
		int GetChildIndex(INode child);
		INode GetChildByName(string name);
		bool AppendChild(INode child);
		int AppendChildren(NodeCollection nodes, out int firstIndex);
		bool InsertChild(INode child, int index);
		void RemoveChild(int index);
		void RemoveAllChildren();
		NodeCollection Nodes { get; }
	}

	/// <summary>A container whose children are kept in drawing (z) order.</summary>
	public interface IZOrderContainer
	{
		int GetZOrder(INode node);
		void BringToFront(INode node);
		void SendToBack(INode node);
		void BringForward(INode node);
		void SendBackward(INode node);
	}

	/// <summary>A holder of named property values, such as the node a style belongs to.</summary>
	public interface IPropertyContainer
	{
		object GetPropertyValue(string propertyName);
		void SetPropertyValue(string propertyName, object value);
	}

	/// <summary>Receives the mouse events of the diagram control (tools implement it).</summary>
	public interface IMouseEventReceiver
	{
		void MouseDown(MouseEventArgs e);
		void MouseMove(MouseEventArgs e);
		void MouseUp(MouseEventArgs e);
	}

	/// <summary>A node that can be moved, scaled and rotated.</summary>
	public interface ITransform
	{
		Matrix LocalTransform { get; }
		Matrix WorldTransform { get; }
		void Translate(float dx, float dy);
		void Scale(float sx, float sy);
		void Rotate(float degrees);
	}

	/// <summary>A node that draws itself.</summary>
	public interface IDraw
	{
		void Draw(System.Drawing.Graphics graphics);
	}
}
