// Stand-in for Syncfusion Essential Diagram: the concrete shapes (Rectangle, Ellipse, Polygon, PolyLine, Line).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>A rectangle.</summary>
	[Serializable]
	public class Rectangle : Shape
	{
		public Rectangle()
		{
		}

		public Rectangle(RectangleF bounds)
		{
			grfxPath.AddRectangle(bounds);
		}

		public Rectangle(float x, float y, float width, float height) : this(new RectangleF(x, y, width, height))
		{
		}

		/// <summary>The rectangle spanned by the points.</summary>
		public Rectangle(PointF[] points) : base(points)
		{
		}

		public Rectangle(Rectangle src) : base(src)
		{
		}

		protected Rectangle(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public override object Clone()
		{
			return new Rectangle(this);
		}

		protected override GraphicsPath CreateGraphicsPath(PointF[] points)
		{
			GraphicsPath path = new GraphicsPath();
			if (points != null && points.Length > 1)
			{
				path.AddRectangle(Geometry.GetBounds(points));
			}
			return path;
		}
	}

	/// <summary>An ellipse.</summary>
	[Serializable]
	public class Ellipse : Shape
	{
		public Ellipse()
		{
		}

		public Ellipse(RectangleF bounds)
		{
			grfxPath.AddEllipse(bounds);
		}

		/// <summary>The ellipse inside the rectangle spanned by the points.</summary>
		public Ellipse(PointF[] points) : base(points)
		{
		}

		public Ellipse(Ellipse src) : base(src)
		{
		}

		protected Ellipse(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public override object Clone()
		{
			return new Ellipse(this);
		}

		protected override GraphicsPath CreateGraphicsPath(PointF[] points)
		{
			GraphicsPath path = new GraphicsPath();
			if (points != null && points.Length > 1)
			{
				path.AddEllipse(Geometry.GetBounds(points));
			}
			return path;
		}
	}

	/// <summary>A closed polygon.</summary>
	[Serializable]
	public class Polygon : Shape
	{
		public Polygon()
		{
		}

		public Polygon(PointF[] points) : base(points)
		{
		}

		public Polygon(Polygon src) : base(src)
		{
		}

		protected Polygon(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public override object Clone()
		{
			return new Polygon(this);
		}

		/// <summary>The vertices in world coordinates, without the point that closes the outline.</summary>
		public override PointF[] GetPoints()
		{
			PointF[] points = base.GetPoints();
			if (points != null && points.Length > 3 && points[points.Length - 1] == points[0])
			{
				Array.Resize(ref points, points.Length - 1);
			}
			return points;
		}
	}

	/// <summary>An open line through a list of points.</summary>
	[Serializable]
	public class PolyLine : Shape
	{
		public PolyLine()
		{
		}

		public PolyLine(PointF[] points) : base(points)
		{
		}

		public PolyLine(PolyLine src) : base(src)
		{
		}

		protected PolyLine(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		protected override bool Filled
		{
			get { return false; }
		}

		public override object Clone()
		{
			return new PolyLine(this);
		}

		protected override GraphicsPath CreateGraphicsPath(PointF[] points)
		{
			GraphicsPath path = new GraphicsPath();
			if (points != null && points.Length > 1)
			{
				path.AddLines(points);
			}
			return path;
		}
	}

	/// <summary>A straight line between two points.</summary>
	[Serializable]
	public class Line : PolyLine
	{
		public Line()
		{
		}

		public Line(PointF[] points) : base(points)
		{
		}

		public Line(PointF start, PointF end) : base(new PointF[] { start, end })
		{
		}

		public Line(Line src) : base(src)
		{
		}

		protected Line(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public override object Clone()
		{
			return new Line(this);
		}
	}
}
