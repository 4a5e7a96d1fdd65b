// Stand-in for Syncfusion Essential Diagram: the drawing and editing tools (rectangle, ellipse, line,
// polyline, polygon, arc, text, ungroup, select, rotate, vertex edit and the tools that are only
// registered).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>Drags out a rectangle, then calls OnRectangleComplete with <see cref="rect"/> in world coordinates.</summary>
	public abstract class RectangleToolBase : Tool
	{
		protected bool drawing;
		protected Point startingPoint;
		protected Point endingPoint;
		protected RectangleF rect;

		protected RectangleToolBase(string name) : base(name)
		{
		}

		protected override void OnActivate()
		{
			ChangeCursor(Cursors.Cross);
		}

		protected override void OnDeactivate()
		{
			drawing = false;
			base.OnDeactivate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (Active && e.Button == MouseButtons.Left)
			{
				startingPoint = Controller.View.SnapPointToGrid(e.X, e.Y);
				endingPoint = startingPoint;
				drawing = true;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (Active && drawing)
			{
				Controller.View.DrawTrackingRect(startingPoint, endingPoint);
				endingPoint = Controller.View.SnapPointToGrid(e.X, e.Y);
				Controller.View.DrawTrackingRect(startingPoint, endingPoint);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (Active && drawing)
			{
				drawing = false;
				Controller.View.DrawTrackingRect(startingPoint, endingPoint);
				RestoreCursor();
				endingPoint = Controller.View.SnapPointToGrid(e.X, e.Y);
				System.Drawing.Rectangle viewRect = Geometry.CreateRect(startingPoint, endingPoint);
				rect = Controller.View.ViewToWorld(Controller.View.DeviceToView(viewRect));
				OnRectangleComplete();
			}
		}

		protected virtual void OnRectangleComplete()
		{
		}
	}

	/// <summary>Draws a shape made by ShapeFactory in the dragged rectangle (a plain rectangle by default).</summary>
	public class RectangleTool : RectangleToolBase
	{
		private ShapeFactory shapeFactory;

		public RectangleTool() : this("RectangleTool")
		{
		}

		public RectangleTool(string name) : base(name)
		{
			shapeFactory = new ShapeFactory(DefaultFactory);
		}

		public ShapeFactory ShapeFactory
		{
			get { return shapeFactory; }
			set { shapeFactory = value; }
		}

		protected virtual Shape DefaultFactory(PointF[] points)
		{
			return new Rectangle(points);
		}

		protected override void OnRectangleComplete()
		{
			if (shapeFactory != null && rect.Width > 0 && rect.Height > 0)
			{
				try
				{
					AddShape(shapeFactory(new PointF[] { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Bottom) }));
				}
				finally
				{
					Controller.DeactivateTool(this);
				}
				return;
			}
			Controller.DeactivateTool(this);
		}
	}

	/// <summary>
	/// In this stub RoundRectTool draws a plain Rectangle through RectangleTool's default factory,
	/// while the library's tool of this name draws a rectangle with rounded corners.
	/// </summary>
	public class RoundRectTool : RectangleTool
	{
		public RoundRectTool() : base("RoundRectTool")
		{
		}

		public RoundRectTool(string name) : base(name)
		{
		}
	}

	public class EllipseTool : RectangleTool
	{
		public EllipseTool() : base("EllipseTool")
		{
		}

		public EllipseTool(string name) : base(name)
		{
		}

		protected override Shape DefaultFactory(PointF[] points)
		{
			return new Ellipse(points);
		}
	}

	/// <summary>Collects points by clicks; a double click (or right click) ends and calls CreateShape.</summary>
	public class PolyLineTool : Tool
	{
		private ShapeFactory shapeFactory;
		protected readonly List<Point> points = new List<Point>();

		public PolyLineTool() : this("PolyLineTool")
		{
		}

		public PolyLineTool(string name) : base(name)
		{
			shapeFactory = new ShapeFactory(DefaultFactory);
		}

		public ShapeFactory ShapeFactory
		{
			get { return shapeFactory; }
			set { shapeFactory = value; }
		}

		/// <summary>The fewest points the shape needs.</summary>
		protected virtual int MinimumPoints
		{
			get { return 2; }
		}

		protected virtual Shape DefaultFactory(PointF[] pts)
		{
			return new PolyLine(pts);
		}

		protected override void OnActivate()
		{
			points.Clear();
			ChangeCursor(Cursors.Cross);
		}

		protected override void OnDeactivate()
		{
			points.Clear();
			base.OnDeactivate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!Active)
			{
				return;
			}
			if (e.Button == MouseButtons.Right || e.Clicks > 1)
			{
				Finish();
				return;
			}
			Point p = Controller.View.SnapPointToGrid(e.X, e.Y);
			if (points.Count > 0)
			{
				Controller.View.DrawTrackingLine(points[points.Count - 1], p);
			}
			points.Add(p);
		}

		public override void OnDoubleClick(EventArgs e)
		{
			if (Active)
			{
				Finish();
			}
		}

		/// <summary>Ends the shape with the points so far.</summary>
		protected void Finish()
		{
			List<Point> distinct = new List<Point>();
			foreach (Point p in points)
			{
				if (distinct.Count == 0 || distinct[distinct.Count - 1] != p)
				{
					distinct.Add(p);
				}
			}
			points.Clear();
			try
			{
				if (distinct.Count >= MinimumPoints)
				{
					CreateShape(DeviceToWorld(distinct.ToArray()));
				}
			}
			finally
			{
				Controller.DeactivateTool(this);
				Controller.View.Draw();
			}
		}

		protected virtual void CreateShape(PointF[] pts)
		{
			if (shapeFactory != null)
			{
				AddShape(shapeFactory(pts));
			}
		}
	}

	public class PolygonTool : PolyLineTool
	{
		public PolygonTool() : base("PolygonTool")
		{
		}

		public PolygonTool(string name) : base(name)
		{
		}

		protected override int MinimumPoints
		{
			get { return 3; }
		}

		protected override Shape DefaultFactory(PointF[] pts)
		{
			return new Polygon(pts);
		}
	}

	/// <summary>Drags a straight line from the press to the release point.</summary>
	public class LineTool : Tool
	{
		private ShapeFactory shapeFactory;
		protected bool drawing;
		protected Point startingPoint;
		protected Point endingPoint;

		public LineTool() : this("LineTool")
		{
		}

		public LineTool(string name) : base(name)
		{
			shapeFactory = new ShapeFactory(DefaultFactory);
		}

		public ShapeFactory ShapeFactory
		{
			get { return shapeFactory; }
			set { shapeFactory = value; }
		}

		protected virtual Shape DefaultFactory(PointF[] pts)
		{
			return new Line(pts);
		}

		protected override void OnActivate()
		{
			ChangeCursor(Cursors.Cross);
		}

		protected override void OnDeactivate()
		{
			drawing = false;
			base.OnDeactivate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (Active && e.Button == MouseButtons.Left)
			{
				startingPoint = endingPoint = Controller.View.SnapPointToGrid(e.X, e.Y);
				drawing = true;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (Active && drawing)
			{
				Controller.View.DrawTrackingLine(startingPoint, endingPoint);
				endingPoint = Controller.View.SnapPointToGrid(e.X, e.Y);
				Controller.View.DrawTrackingLine(startingPoint, endingPoint);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (Active && drawing)
			{
				drawing = false;
				Controller.View.DrawTrackingLine(startingPoint, endingPoint);
				endingPoint = Controller.View.SnapPointToGrid(e.X, e.Y);
				try
				{
					if (startingPoint != endingPoint && shapeFactory != null)
					{
						AddShape(shapeFactory(DeviceToWorld(new Point[] { startingPoint, endingPoint })));
					}
				}
				finally
				{
					Controller.DeactivateTool(this);
				}
			}
		}
	}

	/// <summary>Drags an arc between two points (the factory builds it, see Geometry.ArcFromPoints).</summary>
	public class ArcTool : LineTool
	{
		public ArcTool() : base("ArcTool")
		{
		}

		public ArcTool(string name) : base(name)
		{
		}

		/// <summary>
		/// The default factory here makes a whole ellipse over the two points, while the library's
		/// ArcTool draws an arc.
		/// </summary>
		protected override Shape DefaultFactory(PointF[] pts)
		{
			return new Ellipse(pts);
		}
	}

	/// <summary>
	/// In this stub it draws the same straight two-point line as LineTool, while the library's tool
	/// draws a line made of horizontal and vertical segments.
	/// </summary>
	public class OrthogonalLineTool : LineTool
	{
		public OrthogonalLineTool() : base("OrthogonalLineTool")
		{
		}
	}

	/// <summary>
	/// Clicks a text node into place through TextFactory and edits its text in a text box over
	/// the diagram; EndEdit(true) keeps the typed text.
	/// </summary>
	public class TextTool : Tool
	{
		protected TextFactory textFactory;
		private TextBox editBox;
		private TextBase activeText;

		public TextTool() : this("TextTool")
		{
		}

		public TextTool(string name) : base(name)
		{
			textFactory = new TextFactory(DefaultFactory);
		}

		public TextFactory TextFactory
		{
			get { return textFactory; }
			set { textFactory = value; }
		}

		public TextBase ActiveText
		{
			get { return activeText; }
		}

		public bool IsEditingText
		{
			get { return editBox != null; }
		}

		protected virtual TextBase DefaultFactory(RectangleF rectangle, string text)
		{
			return new TextNode(text, rectangle);
		}

		protected override void OnActivate()
		{
			ChangeCursor(Cursors.IBeam);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!Active || e.Button != MouseButtons.Left || IsEditingText || textFactory == null)
			{
				return;
			}
			Point p = Controller.View.SnapPointToGrid(e.X, e.Y);
			PointF world = DeviceToWorld(new Point[] { p })[0];
			TextBase text = textFactory(new RectangleF(world.X, world.Y, 100, 20), string.Empty);
			if (text == null)
			{
				Controller.DeactivateTool(this);
				return;
			}
			AddShape(text);
			BeginEdit(text);
		}

		/// <summary>Opens the in-place text box over <paramref name="text"/>.</summary>
		public void BeginEdit(TextBase text)
		{
			Control control = View == null ? null : View.Control;
			activeText = text;
			if (control == null)
			{
				return;
			}
			editBox = new TextBox();
			editBox.Multiline = true;
			editBox.Text = text.Text;
			editBox.Bounds = View.ViewToDevice(View.WorldToView(text.Bounds));
			editBox.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Escape)
				{
					EndEdit(false);
				}
				else if (e.KeyCode == Keys.Enter && !e.Shift)
				{
					e.SuppressKeyPress = true;
					EndEdit(true);
				}
			};
			editBox.LostFocus += delegate { if (editBox != null) EndEdit(true); };
			control.Controls.Add(editBox);
			editBox.Focus();
		}

		/// <summary>Closes the text box; with <paramref name="saveChanges"/> the text node takes its text.</summary>
		public virtual void EndEdit(bool saveChanges)
		{
			TextBox box = editBox;
			editBox = null;
			if (box == null)
			{
				return;
			}
			if (saveChanges && activeText != null)
			{
				activeText.Text = box.Text;
			}
			if (box.Parent != null)
			{
				box.Parent.Controls.Remove(box);
			}
			box.Dispose();
			activeText = null;
			if (View != null)
			{
				View.Draw();
			}
		}
	}

	/// <summary>On activation replaces the selected group by its children.</summary>
	public class UngroupTool : Tool
	{
		public UngroupTool() : this("UngroupTool")
		{
		}

		public UngroupTool(string name) : base(name)
		{
		}

		protected override void OnActivate()
		{
			if (Controller == null)
			{
				return;
			}
			Group group = Controller.SelectionList.Count == 1 ? Controller.SelectionList[0] as Group : null;
			ICompositeNode parent = group == null ? null : group.Parent;
			if (parent != null)
			{
				NodeCollection children = new NodeCollection();
				for (int i = 0; i < group.ChildCount; i++)
				{
					children.Add(group.GetChild(i));
				}
				System.Drawing.Drawing2D.Matrix groupMatrix = group.LocalTransform;
				group.RemoveAllChildren();
				parent.RemoveChild(parent.GetChildIndex(group));
				int first;
				foreach (INode child in children)
				{
					Node node = child as Node;
					if (node != null)
					{
						System.Drawing.Drawing2D.Matrix m = node.LocalTransform.Clone();
						m.Multiply(groupMatrix, System.Drawing.Drawing2D.MatrixOrder.Append);
						node.LocalTransform = m;
					}
				}
				parent.AppendChildren(children, out first);
				Controller.SelectionList.Clear();
				Controller.SelectionList.Concat(children);
				Controller.ClearHistory();
			}
			Controller.DeactivateTool(this);
		}
	}

	/// <summary>
	/// Selects the node under a click (Shift adds) and drags the selection; a drag from a
	/// selection handle resizes that shape and a drag from empty space selects the shapes inside
	/// the dragged band. Moves and resizes go into the controller's history.
	/// </summary>
	public class SelectTool : Tool
	{
		private enum Mode { None, Move, Resize, Band }

		private Mode mode;
		private PointF startWorld;
		private PointF lastWorld;
		private Point startDevice;
		private Point lastDevice;
		private Shape resized;
		private int handle;
		private RectangleF oldBounds;

		public SelectTool() : base("SelectTool")
		{
		}

		/// <summary>The selected shape and handle index (see View.GetHandlePoints) under a device point, if any.</summary>
		private Shape HandleAt(Point p, out int index)
		{
			foreach (INode node in Controller.SelectionList)
			{
				Shape shape = node as Shape;
				if (shape == null || !shape.EditStyle.AllowResize)
				{
					continue;
				}
				Point[] handles = View.GetHandlePoints(View.ViewToDevice(View.WorldToView(shape.Bounds)));
				for (index = 0; index < handles.Length; index++)
				{
					if (Math.Abs(handles[index].X - p.X) <= View.HandleSize && Math.Abs(handles[index].Y - p.Y) <= View.HandleSize)
					{
						return shape;
					}
				}
			}
			index = -1;
			return null;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || View == null)
			{
				return;
			}
			startDevice = lastDevice = e.Location;
			startWorld = lastWorld = View.DeviceToWorld(e.Location);
			resized = HandleAt(e.Location, out handle);
			if (resized != null)
			{
				oldBounds = resized.Bounds;
				mode = Mode.Resize;
				return;
			}
			INode hit = View.GetNodeAtPoint(startWorld);
			if ((Control.ModifierKeys & Keys.Shift) == 0 && (hit == null || !Controller.SelectionList.Contains(hit)))
			{
				Controller.SelectionList.Clear();
			}
			if (hit != null && !Controller.SelectionList.Contains(hit))
			{
				Controller.SelectionList.Add(hit);
			}
			mode = hit != null ? Mode.Move : Mode.Band;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			PointF world = View == null ? PointF.Empty : View.DeviceToWorld(e.Location);
			switch (mode)
			{
			case Mode.Move:
				foreach (INode node in Controller.SelectionList)
				{
					Shape shape = node as Shape;
					if (shape != null && shape.EditStyle.AllowMove)
					{
						shape.Translate(world.X - lastWorld.X, world.Y - lastWorld.Y);
					}
				}
				View.Draw();
				break;
			case Mode.Resize:
				resized.Bounds = ResizedBounds(world);
				View.Draw();
				break;
			case Mode.Band:
				View.DrawTrackingRect(startDevice, lastDevice);
				View.DrawTrackingRect(startDevice, e.Location);
				break;
			}
			lastWorld = world;
			lastDevice = e.Location;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (mode == Mode.None || View == null)
			{
				return;
			}
			OnMouseMove(e);
			Mode ended = mode;
			mode = Mode.None;
			PointF world = View.DeviceToWorld(e.Location);
			if (ended == Mode.Move && (world.X != startWorld.X || world.Y != startWorld.Y))
			{
				// Put the shapes back and move them again through a command, for undo.
				ShapeStepCmd cmd = ShapeStepCmd.Move(world.X - startWorld.X, world.Y - startWorld.Y);
				foreach (INode node in Controller.SelectionList)
				{
					Shape shape = node as Shape;
					if (shape != null && shape.EditStyle.AllowMove)
					{
						shape.Translate(startWorld.X - world.X, startWorld.Y - world.Y);
						cmd.Nodes.Add(shape);
					}
				}
				Controller.ExecuteCommand(cmd);
			}
			else if (ended == Mode.Resize)
			{
				RectangleF before = oldBounds, after = resized.Bounds;
				resized.Bounds = before;
				ShapeStepCmd cmd = new ShapeStepCmd("Resize", (s, undo) => s.Bounds = undo ? before : after);
				cmd.Nodes.Add(resized);
				Controller.ExecuteCommand(cmd);
			}
			else if (ended == Mode.Band)
			{
				View.DrawTrackingRect(startDevice, e.Location);
				NodeCollection inside = new NodeCollection();
				View.GetNodesContainedBy(inside, System.Drawing.Rectangle.Round(View.DeviceToView(Geometry.CreateRect(startDevice, e.Location))));
				Controller.SelectionList.Concat(inside);
			}
		}

		/// <summary>The old bounds with the edges of the dragged handle moved to <paramref name="world"/>.</summary>
		private RectangleF ResizedBounds(PointF world)
		{
			float left = oldBounds.Left, top = oldBounds.Top, right = oldBounds.Right, bottom = oldBounds.Bottom;
			float dx = world.X - startWorld.X, dy = world.Y - startWorld.Y;
			if (handle == 0 || handle == 6 || handle == 7) left = Math.Min(left + dx, right - 1);
			if (handle >= 2 && handle <= 4) right = Math.Max(right + dx, left + 1);
			if (handle <= 2) top = Math.Min(top + dy, bottom - 1);
			if (handle >= 4 && handle <= 6) bottom = Math.Max(bottom + dy, top + 1);
			return RectangleF.FromLTRB(left, top, right, bottom);
		}
	}

	/// <summary>A click zooms in by a quarter about the click point; Shift+click or the right button zooms out.</summary>
	public class ZoomTool : Tool
	{
		public ZoomTool() : base("ZoomTool")
		{
		}

		protected override void OnActivate()
		{
			ChangeCursor(Cursors.Cross);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!Active || View == null)
			{
				return;
			}
			bool zoomOut = e.Button == MouseButtons.Right || (Control.ModifierKeys & Keys.Shift) != 0;
			PointF world = View.DeviceToWorld(e.Location);
			int percent = View.Magnification.Width;
			percent = zoomOut ? Math.Max(10, percent * 4 / 5) : percent * 5 / 4;
			View.Magnification = new Size(percent, percent);
			// Keep the clicked world point under the mouse.
			PointF now = View.DeviceToWorld(e.Location);
			View.Origin = new PointF(View.Origin.X + world.X - now.X, View.Origin.Y + world.Y - now.Y);
		}
	}

	/// <summary>Dragging moves the view over the model.</summary>
	public class PanTool : Tool
	{
		private bool panning;
		private Point last;

		public PanTool() : base("PanTool")
		{
		}

		protected override void OnActivate()
		{
			ChangeCursor(Cursors.Hand);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			panning = Active && e.Button == MouseButtons.Left;
			last = e.Location;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (panning)
			{
				SizeF offset = View.ViewToWorld(new SizeF(e.X - last.X, e.Y - last.Y));
				View.Origin = new PointF(View.Origin.X - offset.Width, View.Origin.Y - offset.Height);
				last = e.Location;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			OnMouseMove(e);
			panning = false;
		}
	}

	public class MoveTool : Tool { public MoveTool() : base("MoveTool") { } }
	public class ResizeTool : Tool { public ResizeTool() : base("ResizeTool") { } }
	public class CurveTool : Tool { public CurveTool() : base("CurveTool") { } }
	public class ClosedCurveTool : Tool { public ClosedCurveTool() : base("ClosedCurveTool") { } }
	public class PortTool : Tool { public PortTool() : base("PortTool") { } }
	public class LinkTool : Tool { public LinkTool() : base("LinkTool") { } }
	public class MetafileTool : Tool { public MetafileTool() : base("MetafileTool") { } }

	/// <summary>
	/// Turns the selected shapes as Rotate Right and Left do (each about its centre) by the angle
	/// the pointer sweeps about the selection's centre while dragged; the turn goes into the
	/// controller's history and the tool then hands the mouse back.
	/// </summary>
	public class RotateTool : Tool
	{
		private readonly Hashtable before = new Hashtable();
		private PointF center;
		private float startAngle;
		private float angle;

		public RotateTool() : base("RotateTool")
		{
		}

		protected override void OnActivate()
		{
			ChangeCursor(Cursors.Cross);
		}

		protected override void OnDeactivate()
		{
			before.Clear();
			base.OnDeactivate();
		}

		/// <summary>The direction from the centre to a device point, in degrees clockwise.</summary>
		private float AngleAt(Point p)
		{
			PointF world = View.DeviceToWorld(p);
			return (float)(Math.Atan2(world.Y - center.Y, world.X - center.X) * 180 / Math.PI);
		}

		/// <summary>Undoes a turn by <paramref name="degrees"/>, putting the shape back where it was.</summary>
		private static void TurnBack(Shape shape, float degrees, RectangleF bounds)
		{
			shape.Rotate(-degrees);
			shape.Translate(bounds.X - shape.Bounds.X, bounds.Y - shape.Bounds.Y);
		}

		/// <summary>Turns the shapes from their first place by <paramref name="degrees"/>.</summary>
		private void Turn(float degrees)
		{
			foreach (DictionaryEntry entry in before)
			{
				if (angle != 0)
				{
					TurnBack((Shape)entry.Key, angle, (RectangleF)entry.Value);
				}
				if (degrees != 0)
				{
					((Shape)entry.Key).Rotate(degrees);
				}
			}
			angle = degrees;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!Active || e.Button != MouseButtons.Left)
			{
				return;
			}
			before.Clear();
			foreach (INode node in Controller.SelectionList)
			{
				Shape shape = node as Shape;
				if (shape != null && shape.EditStyle.AllowRotate)
				{
					before[shape] = shape.Bounds;
				}
			}
			center = Geometry.CenterPoint(Geometry.GetAggregateBounds(before.Keys));
			startAngle = AngleAt(e.Location);
			angle = 0;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (Active && before.Count > 0)
			{
				Turn(AngleAt(e.Location) - startAngle);
				View.Draw();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!Active)
			{
				return;
			}
			OnMouseMove(e);
			float turned = angle;
			Hashtable places = (Hashtable)before.Clone();
			Turn(0);
			if (turned != 0)
			{
				ShapeStepCmd cmd = new ShapeStepCmd("Rotate", (s, undo) =>
				{
					if (undo)
					{
						TurnBack(s, turned, (RectangleF)places[s]);
					}
					else
					{
						s.Rotate(turned);
					}
				});
				cmd.Nodes.Concat(places.Keys);
				Controller.ExecuteCommand(cmd);
			}
			Controller.DeactivateTool(this);
		}
	}

	/// <summary>
	/// Drags a vertex of a selected line, polyline or polygon (View shows the vertices as handles
	/// while the tool is active); the edit goes into the controller's history and the tool then
	/// hands the mouse back.
	/// </summary>
	public class VertexEditTool : Tool
	{
		private Shape edited;
		private int vertex;
		private PointF[] before;

		public VertexEditTool() : base("VertexEditTool")
		{
		}

		/// <summary>The vertices of a shape whose vertices can be edited (world coordinates), else null.</summary>
		internal static PointF[] Vertices(Shape shape)
		{
			return (shape is PolyLine || shape is Polygon) && shape.EditStyle.AllowVertexEdit ? shape.GetPoints() : null;
		}

		protected override void OnActivate()
		{
			ChangeCursor(Cursors.Cross);
			View.Draw();
		}

		protected override void OnDeactivate()
		{
			edited = null;
			base.OnDeactivate();
			View.Draw();
		}

		private PointF WorldAt(MouseEventArgs e)
		{
			return View.DeviceToWorld(View.SnapPointToGrid(e.X, e.Y));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!Active || e.Button != MouseButtons.Left)
			{
				return;
			}
			foreach (INode node in Controller.SelectionList)
			{
				PointF[] points = Vertices(node as Shape);
				for (int i = 0; points != null && i < points.Length; i++)
				{
					Point p = View.ViewToDevice(View.WorldToView(points[i]));
					if (Math.Abs(p.X - e.X) <= View.HandleSize && Math.Abs(p.Y - e.Y) <= View.HandleSize)
					{
						edited = (Shape)node;
						vertex = i;
						before = points;
						return;
					}
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (Active && edited != null)
			{
				PointF[] points = (PointF[])before.Clone();
				points[vertex] = WorldAt(e);
				edited.SetPoints(points);
				View.Draw();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!Active)
			{
				return;
			}
			if (edited != null)
			{
				// Put the shape back and edit it again through a command, for undo.
				PointF[] old = before, moved = (PointF[])before.Clone();
				moved[vertex] = WorldAt(e);
				edited.SetPoints(old);
				if (moved[vertex] != old[vertex])
				{
					ShapeStepCmd cmd = new ShapeStepCmd("Edit Vertices", (s, undo) => s.SetPoints(undo ? old : moved));
					cmd.Nodes.Add(edited);
					Controller.ExecuteCommand(cmd);
				}
			}
			Controller.DeactivateTool(this);
		}
	}
}
