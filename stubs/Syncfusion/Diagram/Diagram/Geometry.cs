// Stand-in for Syncfusion Essential Diagram: Geometry, rectangle and arc helpers.
using System;
using System.Collections;
using System.Drawing;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>Rectangle, point and arc helpers.</summary>
	public static class Geometry
	{
		/// <summary>The union of the bounds of the shapes among <paramref name="nodes"/>.</summary>
		public static RectangleF GetAggregateBounds(IEnumerable nodes)
		{
			bool first = true;
			RectangleF result = RectangleF.Empty;
			foreach (object node in nodes)
			{
				Shape shape = node as Shape;
				if (shape == null)
				{
					continue;
				}
				RectangleF bounds = shape.Bounds;
				result = first ? bounds : RectangleF.Union(result, bounds);
				first = false;
			}
			return result;
		}

		/// <summary>The normalised rectangle between two corners.</summary>
		public static System.Drawing.Rectangle CreateRect(Point p1, Point p2)
		{
			return System.Drawing.Rectangle.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
		}

		public static RectangleF CreateRect(PointF p1, PointF p2)
		{
			return RectangleF.FromLTRB(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
		}

		/// <summary>The smallest rectangle holding every point.</summary>
		public static RectangleF GetBounds(PointF[] points)
		{
			float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
			foreach (PointF p in points)
			{
				left = Math.Min(left, p.X);
				top = Math.Min(top, p.Y);
				right = Math.Max(right, p.X);
				bottom = Math.Max(bottom, p.Y);
			}
			return RectangleF.FromLTRB(left, top, right, bottom);
		}

		public static PointF CenterPoint(RectangleF rect)
		{
			return new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
		}

		/// <summary>
		/// The quarter ellipse from <paramref name="start"/> to <paramref name="end"/>: the ellipse
		/// is centred at (start.X, end.Y), so the arc leaves start vertically and reaches end
		/// horizontally. Angles are in degrees, clockwise from the x axis as GDI+ draws them.
		/// </summary>
		public static void ArcFromPoints(PointF start, PointF end, out RectangleF bounds, out float startAngle, out float sweepAngle)
		{
			float rx = Math.Abs(end.X - start.X);
			float ry = Math.Abs(end.Y - start.Y);
			PointF center = new PointF(start.X, end.Y);
			bounds = new RectangleF(center.X - rx, center.Y - ry, 2 * rx, 2 * ry);
			if (rx == 0 || ry == 0)
			{
				startAngle = 0;
				sweepAngle = 0;
				return;
			}
			startAngle = start.Y >= center.Y ? 90F : 270F;
			float endAngle = end.X >= center.X ? 0F : 180F;
			sweepAngle = endAngle - startAngle;
			if (sweepAngle > 180)
			{
				sweepAngle -= 360;
			}
			else if (sweepAngle <= -180)
			{
				sweepAngle += 360;
			}
		}
	}
}
