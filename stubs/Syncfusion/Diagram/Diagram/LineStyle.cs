// Stand-in for Syncfusion Essential Diagram: LineStyle, the pen settings of a shape.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>The outline settings of a shape; CreatePen makes the pen its Draw uses.</summary>
	[Serializable]
	public class LineStyle
	{
		public LineStyle()
		{
			LineColor = Color.Black;
			LineWidth = 1F;
			DashStyle = DashStyle.Solid;
			MiterLimit = 10F;
		}

		public LineStyle(LineStyle other)
		{
			LineColor = other.LineColor;
			LineWidth = other.LineWidth;
			DashStyle = other.DashStyle;
			DashCap = other.DashCap;
			DashOffset = other.DashOffset;
			StartCap = other.StartCap;
			EndCap = other.EndCap;
			LineJoin = other.LineJoin;
			MiterLimit = other.MiterLimit;
		}

		public Color LineColor { get; set; }
		public float LineWidth { get; set; }
		public DashStyle DashStyle { get; set; }
		public DashCap DashCap { get; set; }
		public float DashOffset { get; set; }
		public LineCap StartCap { get; set; }
		public LineCap EndCap { get; set; }
		public LineJoin LineJoin { get; set; }
		public float MiterLimit { get; set; }
		[NonSerialized]
		private IPropertyContainer properties;
		public IPropertyContainer Properties { get { return properties; } set { properties = value; } }

		/// <summary>A pen of the line colour, width and dash style (a width of 0 gives a one pixel pen).</summary>
		public Pen CreatePen()
		{
			Pen pen = new Pen(LineColor, LineWidth);
			pen.DashStyle = DashStyle == DashStyle.Custom ? DashStyle.Solid : DashStyle;
			pen.DashCap = DashCap;
			pen.DashOffset = DashOffset;
			pen.StartCap = StartCap;
			pen.EndCap = EndCap;
			pen.LineJoin = LineJoin;
			pen.MiterLimit = MiterLimit;
			return pen;
		}
	}
}
