// Stand-in for Syncfusion Essential Diagram: Shape, a node with a geometry, outline and fill.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>
	/// A node drawn from a path. <see cref="grfxPath"/> is in local coordinates; the node's
	/// <see cref="Node.matrix"/> and its parents' transforms place it in the world. X, Y, Width,
	/// Height and Bounds read that geometry; setting them transforms it and raises OnMove or OnScale
	/// and then OnBoundsChanged.
	/// </summary>
	[Serializable]
	public abstract class Shape : Node, ITransform, IDraw
	{
		/// <summary>The outline of the shape in local coordinates.</summary>
		protected GraphicsPath grfxPath = new GraphicsPath();

		private LineStyle lineStyle = new LineStyle();
		private FillStyle fillStyle = new FillStyle();

		protected Shape()
		{
			lineStyle.Properties = this;
			fillStyle.Properties = this;
		}

		/// <summary>A shape whose path is made from <paramref name="points"/> (world coordinates).</summary>
		protected Shape(PointF[] points) : this()
		{
			grfxPath = CreateGraphicsPath(points) ?? new GraphicsPath();
		}

		protected Shape(Shape src) : base(src)
		{
			grfxPath = (GraphicsPath)src.grfxPath.Clone();
			lineStyle = new LineStyle(src.lineStyle);
			fillStyle = new FillStyle(src.fillStyle);
			lineStyle.Properties = this;
			fillStyle.Properties = this;
		}

		protected Shape(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			PointF[] points = (PointF[])info.GetValue("pathPoints", typeof(PointF[]));
			byte[] types = (byte[])info.GetValue("pathTypes", typeof(byte[]));
			grfxPath = points.Length > 0 ? new GraphicsPath(points, types) : new GraphicsPath();
			lineStyle = (LineStyle)info.GetValue("lineStyle", typeof(LineStyle));
			fillStyle = (FillStyle)info.GetValue("fillStyle", typeof(FillStyle));
			lineStyle.Properties = this;
			fillStyle.Properties = this;
		}

		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			bool empty = grfxPath.PointCount == 0;
			info.AddValue("pathPoints", empty ? new PointF[0] : grfxPath.PathPoints);
			info.AddValue("pathTypes", empty ? new byte[0] : grfxPath.PathTypes);
			info.AddValue("lineStyle", lineStyle);
			info.AddValue("fillStyle", fillStyle);
		}

		[Browsable(false)]
		public LineStyle LineStyle
		{
			get { return lineStyle; }
		}

		[Browsable(false)]
		public FillStyle FillStyle
		{
			get { return fillStyle; }
		}

		/// <summary>Whether Draw fills the interior (open shapes such as lines don't).</summary>
		protected virtual bool Filled
		{
			get { return true; }
		}

		/// <summary>The bounds of the shape in world coordinates.</summary>
		[Browsable(false)]
		public virtual RectangleF Bounds
		{
			get
			{
				if (grfxPath.PointCount == 0)
				{
					return RectangleF.Empty;
				}
				using (Matrix world = WorldTransform)
				{
					return grfxPath.GetBounds(world);
				}
			}
			set
			{
				RectangleF old = Bounds;
				if (old.IsEmpty && grfxPath.PointCount == 0)
				{
					// A shape without geometry yet takes the rectangle itself as its outline.
					matrix.Reset();
					grfxPath.AddRectangle(value);
					OnBoundsChanged(new BoundsEventArgs(this, old, Bounds));
					return;
				}
				if (old.Width != 0 && old.Height != 0 && (value.Width != old.Width || value.Height != old.Height))
				{
					ScaleAbout(value.Width / old.Width, value.Height / old.Height, old.X, old.Y);
					OnScale(new ScaleEventArgs(this, value.Width / old.Width, value.Height / old.Height));
				}
				if (value.X != old.X || value.Y != old.Y)
				{
					matrix.Translate(value.X - old.X, value.Y - old.Y, MatrixOrder.Append);
					OnMove(new MoveEventArgs(this, value.X - old.X, value.Y - old.Y));
				}
				OnBoundsChanged(new BoundsEventArgs(this, old, Bounds));
			}
		}

		[Browsable(false)]
		public float X
		{
			get { return Bounds.X; }
			set
			{
				RectangleF old = Bounds;
				Translate(value - old.X, 0);
			}
		}

		[Browsable(false)]
		public float Y
		{
			get { return Bounds.Y; }
			set
			{
				RectangleF old = Bounds;
				Translate(0, value - old.Y);
			}
		}

		[Browsable(false)]
		public float Width
		{
			get { return Bounds.Width; }
			set
			{
				RectangleF old = Bounds;
				if (old.Width != 0 && value != old.Width)
				{
					ScaleAbout(value / old.Width, 1, old.X, old.Y);
					OnScale(new ScaleEventArgs(this, value / old.Width, 1));
					OnBoundsChanged(new BoundsEventArgs(this, old, Bounds));
				}
			}
		}

		[Browsable(false)]
		public float Height
		{
			get { return Bounds.Height; }
			set
			{
				RectangleF old = Bounds;
				if (old.Height != 0 && value != old.Height)
				{
					ScaleAbout(1, value / old.Height, old.X, old.Y);
					OnScale(new ScaleEventArgs(this, 1, value / old.Height));
					OnBoundsChanged(new BoundsEventArgs(this, old, Bounds));
				}
			}
		}

		[Browsable(false)]
		public PointF Location
		{
			get { return Bounds.Location; }
			set { Translate(value.X - X, value.Y - Y); }
		}

		[Browsable(false)]
		public SizeF Size
		{
			get { return Bounds.Size; }
			set { Bounds = new RectangleF(Bounds.Location, value); }
		}

		private void ScaleAbout(float sx, float sy, float x, float y)
		{
			matrix.Translate(-x, -y, MatrixOrder.Append);
			matrix.Scale(sx, sy, MatrixOrder.Append);
			matrix.Translate(x, y, MatrixOrder.Append);
		}

		/// <summary>Moves the shape by an offset.</summary>
		public virtual void Translate(float dx, float dy)
		{
			if (dx == 0 && dy == 0)
			{
				return;
			}
			RectangleF old = Bounds;
			matrix.Translate(dx, dy, MatrixOrder.Append);
			OnMove(new MoveEventArgs(this, dx, dy));
			OnBoundsChanged(new BoundsEventArgs(this, old, Bounds));
		}

		/// <summary>Scales the shape about its top left corner.</summary>
		public virtual void Scale(float sx, float sy)
		{
			RectangleF old = Bounds;
			ScaleAbout(sx, sy, old.X, old.Y);
			OnScale(new ScaleEventArgs(this, sx, sy));
			OnBoundsChanged(new BoundsEventArgs(this, old, Bounds));
		}

		/// <summary>Rotates the shape about its centre.</summary>
		public virtual void Rotate(float degrees)
		{
			RectangleF old = Bounds;
			PointF center = Geometry.CenterPoint(old);
			matrix.RotateAt(degrees, center, MatrixOrder.Append);
			OnRotate(new RotateEventArgs(this, degrees));
			OnBoundsChanged(new BoundsEventArgs(this, old, Bounds));
		}

		/// <summary>Mirrors the shape about its vertical (horizontal = true) or horizontal centre line.</summary>
		public virtual void Flip(bool horizontal)
		{
			RectangleF old = Bounds;
			PointF center = Geometry.CenterPoint(old);
			ScaleAbout(horizontal ? -1 : 1, horizontal ? 1 : -1, center.X, center.Y);
			OnScale(new ScaleEventArgs(this, horizontal ? -1 : 1, horizontal ? 1 : -1));
			OnBoundsChanged(new BoundsEventArgs(this, old, Bounds));
		}

		protected virtual void OnMove(MoveEventArgs evtArgs)
		{
		}

		protected virtual void OnScale(ScaleEventArgs evtArgs)
		{
		}

		protected virtual void OnRotate(RotateEventArgs evtArgs)
		{
		}

		protected virtual void OnBoundsChanged(BoundsEventArgs evtArgs)
		{
			OnPropertyChanged(new PropertyEventArgs(this, "Bounds", evtArgs.OldBounds, evtArgs.NewBounds));
		}

		/// <summary>The vertices of the shape in world coordinates.</summary>
		public virtual PointF[] GetPoints()
		{
			if (grfxPath.PointCount == 0)
			{
				return null;
			}
			PointF[] points = grfxPath.PathPoints;
			using (Matrix world = WorldTransform)
			{
				world.TransformPoints(points);
			}
			return points;
		}

		/// <summary>Replaces the geometry with one made from <paramref name="points"/> (world coordinates).</summary>
		public virtual void SetPoints(PointF[] points)
		{
			RectangleF old = Bounds;
			PointF[] local = (PointF[])points.Clone();
			using (Matrix inverse = WorldTransform)
			{
				if (inverse.IsInvertible)
				{
					inverse.Invert();
					inverse.TransformPoints(local);
				}
			}
			grfxPath = CreateGraphicsPath(local) ?? new GraphicsPath();
			OnBoundsChanged(new BoundsEventArgs(this, old, Bounds));
		}

		/// <summary>Builds the outline for a set of points; the default joins them into a closed polygon.</summary>
		protected virtual GraphicsPath CreateGraphicsPath(PointF[] points)
		{
			GraphicsPath path = new GraphicsPath();
			if (points != null && points.Length > 1)
			{
				path.AddPolygon(points);
			}
			return path;
		}

		/// <summary>Whether a world point lies on the shape.</summary>
		public virtual bool ContainsPoint(PointF point)
		{
			using (GraphicsPath path = (GraphicsPath)grfxPath.Clone())
			using (Matrix world = WorldTransform)
			using (Pen pen = new Pen(Color.Black, Math.Max(LineStyle.LineWidth, 4F)))
			{
				path.Transform(world);
				return (Filled && path.IsVisible(point)) || path.IsOutlineVisible(point, pen);
			}
		}

		/// <summary>
		/// Draws the shape: the graphics gets the view matrix, the shape's matrix is pushed onto the
		/// matrix stack and the path is filled from FillStyle and outlined from LineStyle.
		/// </summary>
		public virtual void Draw(System.Drawing.Graphics graphics)
		{
			if (!Visible)
			{
				return;
			}
			graphics.Transform = Global.ViewMatrix;
			Matrix newMatrix = Global.MatrixStack.Push(matrix, MatrixOrder.Prepend);
			try
			{
				using (GraphicsPath path = (GraphicsPath)grfxPath.Clone())
				{
					path.Transform(newMatrix);
					DrawPath(graphics, path);
				}
			}
			finally
			{
				Global.MatrixStack.Pop();
			}
		}

		/// <summary>Fills and outlines a path already in world coordinates.</summary>
		protected virtual void DrawPath(System.Drawing.Graphics graphics, GraphicsPath path)
		{
			if (Filled && path.PointCount > 0)
			{
				using (Brush brush = FillStyle.CreateBrush(graphics, path.GetBounds()))
				{
					graphics.FillPath(brush, path);
				}
			}
			if (LineStyle.LineColor.A != 0 && path.PointCount > 0)
			{
				using (Pen pen = LineStyle.CreatePen())
				{
					graphics.DrawPath(pen, path);
				}
			}
		}
	}
}
