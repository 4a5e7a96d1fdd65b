/*
 * Makes the diagram's arc tool create DgtArc shapes by replacing its shape factory with a delegate
 * that builds a DgtArc from the drawn points.
 */
using System.Drawing;

using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics.Tools
{
	public class DgtArcTool : ArcTool
	{
		public DgtArcTool(DiagramController controller)
			: base(typeof(DgtArcTool).Name)
		{
			this.ShapeFactory = new ShapeFactory(DgtDefaultFactory);
			this.Name = this.GetType().Name;
		}

		protected Shape DgtDefaultFactory(PointF[] points)
		{
			return new DgtArc(points);
		}
	}
}
