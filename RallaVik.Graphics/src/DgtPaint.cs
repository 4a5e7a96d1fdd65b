using System.Drawing;

namespace RallaVik.Graphics
{
	/// <summary>
	/// Provides utilities for painting dynamic graphic objects.
	/// </summary>
	internal class DgtPaint
	{
		#region Shaded Panel Drawing
        /// <summary>
        /// Draws a shaded panel onto the specified graphics.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="rectangle">A RectangleF that represents the bounding box.</param>
        /// <param name="panelColor">The panel's face color.</param>
        /// <param name="isRaised">True if the panel appears raised out of the screen and false if
        /// it appears to be sunk into the screen.</param>
        /// <param name="indentSize">The width of the panel's sunken perimeter.</param>
        /// <param name="autoShade">True to automatically shade the perimeter otherwise
        /// white and gray will be used to shade the perimeter.</param>
		public static void DrawShadedPanel(System.Drawing.Graphics graphics, RectangleF rectangle, Color panelColor,
			bool isRaised, float indentSize, bool autoShade)
		{
			Color white;
			Color gray;

			// fill entire rectangle with face color
			using (SolidBrush solidBrush = new SolidBrush(panelColor)) {
				// The whole face is filled first, so the four bevel polygons below paint over its
				// edges.
				graphics.FillRectangle(solidBrush, rectangle);
			}

			// automatically adjust shading colors according to face color
			if (autoShade) {
				// With autoShade on, the highlight and shadow are derived from the face colour, so
				// coloured panels keep a matching bevel.
				white = Dgt.ScaleColorUp(panelColor);
				gray = Dgt.ScaleColorDown(panelColor);
			} else {
				white = Color.White;
				gray = Color.Gray;
			}

			SolidBrush shadeBrushTopLeft;
			SolidBrush shadeBrushBottomRight;

			// swap shading colors if object is sunk
			if (isRaised) {
				// A raised panel is lit top-left and shadowed bottom-right. A sunken one swaps the
				// two brushes.
				shadeBrushTopLeft = new SolidBrush(white);
				shadeBrushBottomRight = new SolidBrush(gray);
			} else {
				shadeBrushTopLeft = new SolidBrush(gray);
				shadeBrushBottomRight = new SolidBrush(white);
			}

			PointF[] pointArray = new PointF[4];

			float left = rectangle.Left;
			float top = rectangle.Top;
			float right = rectangle.Right;
			float bottom = rectangle.Bottom;

			// upper left shading
			pointArray[0].X = left;
			pointArray[0].Y = top;
			// Each polygon is a trapezoid between the outer edge and the rectangle inset by
			// indentSize. An indentSize above half the width or height makes the inner edges
			// cross.
			pointArray[1].X = left + indentSize;
			pointArray[1].Y = top + indentSize;
			pointArray[2].X = left + indentSize;
			pointArray[2].Y = bottom - indentSize;
			pointArray[3].X = left;
			pointArray[3].Y = bottom;
			graphics.FillPolygon(shadeBrushTopLeft, pointArray);

			// upper right shading
			pointArray[0].X = left;
			pointArray[0].Y = top;
			pointArray[1].X = right;
			pointArray[1].Y = top;
			pointArray[2].X = right - indentSize;
			pointArray[2].Y = top + indentSize;
			pointArray[3].X = left + indentSize;
			pointArray[3].Y = top + indentSize;
			// The left and top strips use the same brush, so the overlap at the top-left corner is
			// not visible.
			graphics.FillPolygon(shadeBrushTopLeft, pointArray);

			// lower right shading
			pointArray[0].X = right;
			pointArray[0].Y = top;
			pointArray[1].X = right;
			pointArray[1].Y = bottom;
			pointArray[2].X = right - indentSize;
			pointArray[2].Y = bottom - indentSize;
			pointArray[3].X = right - indentSize;
			pointArray[3].Y = top + indentSize;
			graphics.FillPolygon(shadeBrushBottomRight, pointArray);

			// lower left shading
			pointArray[0].X = left + indentSize;
			pointArray[0].Y = bottom - indentSize;
			pointArray[1].X = right - indentSize;
			pointArray[1].Y = bottom - indentSize;
			pointArray[2].X = right;
			pointArray[2].Y = bottom;
			pointArray[3].X = left;
			pointArray[3].Y = bottom;
			graphics.FillPolygon(shadeBrushBottomRight, pointArray);

			// free resources
			shadeBrushTopLeft.Dispose();
			shadeBrushBottomRight.Dispose();
		}
		#endregion
		
	}
}
