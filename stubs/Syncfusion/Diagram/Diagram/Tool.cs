// Stand-in for Syncfusion Essential Diagram: Tool, the base of the interactive tools of a diagram.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>Makes a shape from the points a tool collected (world coordinates).</summary>
	public delegate Shape ShapeFactory(System.Drawing.PointF[] points);

	/// <summary>Makes a text node for a rectangle and text.</summary>
	public delegate TextBase TextFactory(System.Drawing.RectangleF rectangle, string text);

	/// <summary>
	/// A named tool registered with a controller; while active it receives the diagram's mouse
	/// events through IMouseEventReceiver and its OnMouse* virtuals.
	/// </summary>
	public abstract class Tool : IMouseEventReceiver
	{
		private string name;
		private Controller controller;
		private bool active;
		private Cursor savedCursor;

		protected Tool(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public Controller Controller
		{
			get { return controller; }
			set { controller = value; }
		}

		public View View
		{
			get { return controller == null ? null : controller.View; }
		}

		public bool Active
		{
			get { return active; }
		}

		/// <summary>Whether activating this tool deactivates the others (all tools here are exclusive).</summary>
		public virtual bool Exclusive
		{
			get { return true; }
		}

		internal void Activate()
		{
			active = true;
			OnActivate();
		}

		internal void Deactivate()
		{
			if (active)
			{
				active = false;
				OnDeactivate();
			}
		}

		protected virtual void OnActivate()
		{
		}

		protected virtual void OnDeactivate()
		{
			RestoreCursor();
		}

		/// <summary>Shows <paramref name="cursor"/> over the diagram until RestoreCursor.</summary>
		protected void ChangeCursor(Cursor cursor)
		{
			Control control = View == null ? null : View.Control;
			if (control != null)
			{
				if (savedCursor == null)
				{
					savedCursor = control.Cursor;
				}
				control.Cursor = cursor;
			}
		}

		protected void RestoreCursor()
		{
			Control control = View == null ? null : View.Control;
			if (control != null && savedCursor != null)
			{
				control.Cursor = savedCursor;
				savedCursor = null;
			}
		}

		/// <summary>Inserts a shape into the model through an undoable command.</summary>
		protected void AddShape(Shape shape)
		{
			if (shape == null || controller == null)
			{
				return;
			}
			InsertNodesCmd cmd = new InsertNodesCmd();
			cmd.Nodes.Add(shape);
			controller.ExecuteCommand(cmd);
		}

		/// <summary>Converts device points of the view to world points.</summary>
		protected System.Drawing.PointF[] DeviceToWorld(System.Drawing.Point[] points)
		{
			System.Drawing.PointF[] viewPoints, worldPoints;
			View.DeviceToView(points, out viewPoints);
			View.ViewToWorld(viewPoints, out worldPoints);
			return worldPoints;
		}

		void IMouseEventReceiver.MouseDown(MouseEventArgs e)
		{
			OnMouseDown(e);
		}

		void IMouseEventReceiver.MouseMove(MouseEventArgs e)
		{
			OnMouseMove(e);
		}

		void IMouseEventReceiver.MouseUp(MouseEventArgs e)
		{
			OnMouseUp(e);
		}

		protected virtual void OnMouseDown(MouseEventArgs e)
		{
		}

		protected virtual void OnMouseMove(MouseEventArgs e)
		{
		}

		protected virtual void OnMouseUp(MouseEventArgs e)
		{
		}

		/// <summary>A double click (polyline and polygon tools end there).</summary>
		public virtual void OnDoubleClick(EventArgs e)
		{
		}
	}
}
