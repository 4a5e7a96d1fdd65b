// Stand-in for Syncfusion Essential Diagram: View, which draws a model and converts between device,
// view and world coordinates; with its Grid and Ruler settings.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>
	/// Draws a model onto a Graphics: the view background, the page background, the grid, then
	/// each node, then the selection handles. Device and view coordinates are control pixels;
	/// world = Origin + view * 100 / Magnification.
	/// </summary>
	public class View
	{
		private Control control;
		private Model model;
		private Controller controller;
		private readonly Grid grid = new Grid();
		private readonly Ruler horizontalRuler = new Ruler();
		private readonly Ruler verticalRuler = new Ruler();
		private Size magnification = new Size(100, 100);
		private PointF origin = PointF.Empty;
		private Size size;

		public event ViewMagnificationEventHandler MagnificationChanged;

		public View()
		{
			grid.View = this;
			BackgroundColor = Color.DarkGray;
			HandleColor = Color.White;
			HandleAnchorColor = Color.LightGray;
			HandleDisabledColor = Color.Black;
			HandleSize = 6;
			ShowPageBounds = true;
		}

		public View(Control control) : this()
		{
			this.control = control;
		}

		/// <summary>The control the view paints on (may be null for off-screen drawing).</summary>
		public Control Control
		{
			get { return control; }
			set { control = value; }
		}

		public Model Model
		{
			get { return model; }
			set { model = value; }
		}

		public Controller Controller
		{
			get { return controller; }
			set { controller = value; }
		}

		public Grid Grid { get { return grid; } }
		public Ruler HorizontalRuler { get { return horizontalRuler; } }
		public Ruler VerticalRuler { get { return verticalRuler; } }
		public Color BackgroundColor { get; set; }
		public Color HandleColor { get; set; }
		public Color HandleAnchorColor { get; set; }
		public Color HandleDisabledColor { get; set; }
		public int HandleSize { get; set; }
		public bool MouseTrackingEnabled { get; set; }
		public int PasteOffsetX { get; set; }
		public int PasteOffsetY { get; set; }
		public Color RulerFillColor { get; set; }
		public Color RulerLineColor { get; set; }
		public int RulerSize { get; set; }
		public MeasurementsUnit RulerUnits { get; set; }
		public bool ShowPageBounds { get; set; }
		public int LeftMargin { get; set; }
		public int TopMargin { get; set; }

		/// <summary>The zoom in percent (100 = 1:1).</summary>
		public Size Magnification
		{
			get { return magnification; }
			set
			{
				if (value.Width <= 0 || value.Height <= 0 || value == magnification)
				{
					return;
				}
				Size old = magnification;
				magnification = value;
				if (MagnificationChanged != null)
				{
					MagnificationChanged(this, new ViewMagnificationEventArgs(old, value));
				}
				Draw();
			}
		}

		/// <summary>The world point shown at the top left corner.</summary>
		public PointF Origin
		{
			get { return origin; }
			set
			{
				origin = value;
				Draw();
			}
		}

		/// <summary>The size of the drawing area in device pixels.</summary>
		public Size Size
		{
			get { return control != null && size.IsEmpty ? control.ClientSize : size; }
			set { size = value; }
		}

		private float ScaleX { get { return magnification.Width / 100F; } }
		private float ScaleY { get { return magnification.Height / 100F; } }

		/// <summary>The world to device transform.</summary>
		public Matrix GetViewMatrix()
		{
			Matrix m = new Matrix();
			m.Translate(LeftMargin, TopMargin);
			m.Scale(ScaleX, ScaleY);
			m.Translate(-origin.X, -origin.Y);
			return m;
		}

		#region Coordinate conversions

		public PointF DeviceToView(Point point)
		{
			return new PointF(point.X - LeftMargin, point.Y - TopMargin);
		}

		public RectangleF DeviceToView(System.Drawing.Rectangle rect)
		{
			return new RectangleF(DeviceToView(rect.Location), rect.Size);
		}

		public void DeviceToView(Point[] points, out PointF[] viewPoints)
		{
			viewPoints = new PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				viewPoints[i] = DeviceToView(points[i]);
			}
		}

		public Point ViewToDevice(PointF point)
		{
			return new Point((int)Math.Round(point.X + LeftMargin), (int)Math.Round(point.Y + TopMargin));
		}

		public Size ViewToDevice(SizeF size)
		{
			return new Size((int)Math.Round(size.Width), (int)Math.Round(size.Height));
		}

		public System.Drawing.Rectangle ViewToDevice(RectangleF rect)
		{
			return new System.Drawing.Rectangle(ViewToDevice(rect.Location), ViewToDevice(rect.Size));
		}

		public PointF ViewToWorld(PointF point)
		{
			return new PointF(origin.X + point.X / ScaleX, origin.Y + point.Y / ScaleY);
		}

		public SizeF ViewToWorld(SizeF size)
		{
			return new SizeF(size.Width / ScaleX, size.Height / ScaleY);
		}

		public RectangleF ViewToWorld(RectangleF rect)
		{
			return new RectangleF(ViewToWorld(rect.Location), ViewToWorld(rect.Size));
		}

		public void ViewToWorld(PointF[] points, out PointF[] worldPoints)
		{
			worldPoints = new PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				worldPoints[i] = ViewToWorld(points[i]);
			}
		}

		public PointF WorldToView(PointF point)
		{
			return new PointF((point.X - origin.X) * ScaleX, (point.Y - origin.Y) * ScaleY);
		}

		public SizeF WorldToView(SizeF size)
		{
			return new SizeF(size.Width * ScaleX, size.Height * ScaleY);
		}

		public RectangleF WorldToView(RectangleF rect)
		{
			return new RectangleF(WorldToView(rect.Location), WorldToView(rect.Size));
		}

		/// <summary>The world point under a device point.</summary>
		public PointF DeviceToWorld(Point point)
		{
			return ViewToWorld(DeviceToView(point));
		}

		/// <summary>A device point moved to the nearest grid point when SnapToGrid is on.</summary>
		public Point SnapPointToGrid(int x, int y)
		{
			if (!grid.SnapToGrid || grid.HorizontalSpacing <= 0 || grid.VerticalSpacing <= 0)
			{
				return new Point(x, y);
			}
			PointF world = DeviceToWorld(new Point(x, y));
			world.X = (float)Math.Round(world.X / grid.HorizontalSpacing) * grid.HorizontalSpacing;
			world.Y = (float)Math.Round(world.Y / grid.VerticalSpacing) * grid.VerticalSpacing;
			return ViewToDevice(WorldToView(world));
		}

		public Point SnapPointToGrid(Point point)
		{
			return SnapPointToGrid(point.X, point.Y);
		}

		#endregion

		/// <summary>Adds to <paramref name="nodes"/> every selectable top level node whose bounds lie inside the view rectangle.</summary>
		public void GetNodesContainedBy(NodeCollection nodes, System.Drawing.Rectangle viewRect)
		{
			if (model == null)
			{
				return;
			}
			RectangleF world = ViewToWorld((RectangleF)viewRect);
			foreach (INode node in model.Nodes)
			{
				Shape shape = node as Shape;
				if (shape != null && shape.Visible && world.Contains(shape.Bounds))
				{
					nodes.Add(node);
				}
			}
		}

		/// <summary>The topmost visible node whose shape contains the world point.</summary>
		public INode GetNodeAtPoint(PointF world)
		{
			if (model == null)
			{
				return null;
			}
			for (int i = model.ChildCount - 1; i >= 0; i--)
			{
				Shape shape = model.GetChild(i) as Shape;
				if (shape != null && shape.Visible && shape.EditStyle.AllowSelect && shape.ContainsPoint(world))
				{
					return shape;
				}
			}
			return null;
		}

		#region Drawing

		/// <summary>Asks the control to repaint.</summary>
		public void Draw()
		{
			if (control != null)
			{
				control.Invalidate();
			}
		}

		public void Refresh()
		{
			if (control != null)
			{
				control.Refresh();
			}
		}

		/// <summary>Draws the view: background, page, grid, nodes, then the selection handles.</summary>
		public void Draw(System.Drawing.Graphics graphics)
		{
			graphics.ResetTransform();
			graphics.Clear(BackgroundColor);
			if (model == null)
			{
				return;
			}
			Global.ViewMatrix = GetViewMatrix();
			Global.MatrixStack.Clear();
			model.DrawBackground(graphics);
			DrawGrid(graphics);
			model.DrawNodes(graphics);
			graphics.Transform = Global.ViewMatrix;
			if (ShowPageBounds)
			{
				using (Pen pen = new Pen(Color.Black, 0F))
				{
					RectangleF page = model.Bounds;
					graphics.DrawRectangle(pen, page.X, page.Y, page.Width, page.Height);
				}
			}
			DrawSelectionHandles(graphics);
			graphics.ResetTransform();
		}

		private void DrawGrid(System.Drawing.Graphics graphics)
		{
			if (!grid.Visible || grid.HorizontalSpacing <= 0 || grid.VerticalSpacing <= 0)
			{
				return;
			}
			graphics.Transform = Global.ViewMatrix;
			RectangleF page = model.Bounds;
			using (Pen pen = new Pen(grid.Color, 0F))
			{
				pen.DashStyle = grid.DashStyle;
				if (grid.GridStyle == GridStyle.Line)
				{
					for (float x = page.Left; x <= page.Right; x += grid.HorizontalSpacing)
					{
						graphics.DrawLine(pen, x, page.Top, x, page.Bottom);
					}
					for (float y = page.Top; y <= page.Bottom; y += grid.VerticalSpacing)
					{
						graphics.DrawLine(pen, page.Left, y, page.Right, y);
					}
				}
				else
				{
					using (Brush brush = new SolidBrush(grid.Color))
					{
						for (float x = page.Left; x <= page.Right; x += grid.HorizontalSpacing)
						{
							for (float y = page.Top; y <= page.Bottom; y += grid.VerticalSpacing)
							{
								graphics.FillRectangle(brush, x, y, 1 / ScaleX, 1 / ScaleY);
							}
						}
					}
				}
			}
		}

		private void DrawSelectionHandles(System.Drawing.Graphics graphics)
		{
			if (controller == null || controller.SelectionList.Count == 0)
			{
				return;
			}
			graphics.ResetTransform();
			using (Brush fill = new SolidBrush(HandleColor))
			using (Pen outline = new Pen(HandleDisabledColor))
			{
				foreach (INode node in controller.SelectionList)
				{
					Shape shape = node as Shape;
					if (shape == null)
					{
						continue;
					}
					System.Drawing.Rectangle bounds = ViewToDevice(WorldToView(shape.Bounds));
					PointF[] vertices = controller.ActiveTool is VertexEditTool ? VertexEditTool.Vertices(shape) : null;
					Point[] handles = vertices == null ? GetHandlePoints(bounds) : Array.ConvertAll(vertices, v => ViewToDevice(WorldToView(v)));
					foreach (Point p in handles)
					{
						System.Drawing.Rectangle handle = new System.Drawing.Rectangle(p.X - HandleSize / 2, p.Y - HandleSize / 2, HandleSize, HandleSize);
						graphics.FillRectangle(fill, handle);
						graphics.DrawRectangle(outline, handle);
					}
				}
			}
		}

		/// <summary>The eight resize handle positions of a device rectangle, clockwise from the top left.</summary>
		public static Point[] GetHandlePoints(System.Drawing.Rectangle r)
		{
			int cx = r.Left + r.Width / 2, cy = r.Top + r.Height / 2;
			return new Point[]
			{
				new Point(r.Left, r.Top), new Point(cx, r.Top), new Point(r.Right, r.Top), new Point(r.Right, cy),
				new Point(r.Right, r.Bottom), new Point(cx, r.Bottom), new Point(r.Left, r.Bottom), new Point(r.Left, cy)
			};
		}

		/// <summary>Draws (or, drawn again, erases) a reversible outline of a device rectangle.</summary>
		public void DrawTrackingRect(System.Drawing.Rectangle rect)
		{
			if (control != null && rect.Width != 0 && rect.Height != 0)
			{
				ControlPaint.DrawReversibleFrame(control.RectangleToScreen(rect), Color.Black, FrameStyle.Dashed);
			}
		}

		public void DrawTrackingRect(Point p1, Point p2)
		{
			DrawTrackingRect(Geometry.CreateRect(p1, p2));
		}

		/// <summary>Draws (or, drawn again, erases) a reversible line between device points.</summary>
		public void DrawTrackingLine(Point p1, Point p2)
		{
			if (control != null)
			{
				ControlPaint.DrawReversibleLine(control.PointToScreen(p1), control.PointToScreen(p2), Color.Black);
			}
		}

		public void DrawTrackingLines(Point[] points)
		{
			for (int i = 1; i < points.Length; i++)
			{
				DrawTrackingLine(points[i - 1], points[i]);
			}
		}

		/// <summary>Marks the rulers at a dragged rectangle (the rulers are not shown by this stand-in).</summary>
		public void DrawMouseTracker(System.Drawing.Rectangle rect)
		{
		}

		public void EraseMouseTracker(System.Drawing.Rectangle rect)
		{
		}

		#endregion
	}

	/// <summary>The grid of a view; showing it or changing its spacing redraws the view.</summary>
	public class Grid
	{
		private bool visible;
		private float horizontalSpacing = 10F;
		private float verticalSpacing = 10F;

		public Grid()
		{
			Color = Color.Black;
			GridStyle = GridStyle.Point;
		}

		/// <summary>The view the grid belongs to.</summary>
		internal View View { get; set; }

		public bool Visible
		{
			get { return visible; }
			set { visible = value; Redraw(); }
		}

		public bool SnapToGrid { get; set; }
		public Color Color { get; set; }
		public DashStyle DashStyle { get; set; }
		public float DashOffset { get; set; }
		public GridStyle GridStyle { get; set; }

		public float HorizontalSpacing
		{
			get { return horizontalSpacing; }
			set { horizontalSpacing = value; Redraw(); }
		}

		public float VerticalSpacing
		{
			get { return verticalSpacing; }
			set { verticalSpacing = value; Redraw(); }
		}

		private void Redraw()
		{
			if (View != null)
			{
				View.Draw();
			}
		}
	}

	/// <summary>A ruler of a view.</summary>
	public class Ruler
	{
		public bool Visible { get; set; }
	}
}
