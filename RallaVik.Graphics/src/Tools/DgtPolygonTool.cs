/*
 * A polygon drawing tool whose shape factory turns the drawn points into a DgtPolygon, with Name
 * set to the runtime class name.
 */
namespace RallaVik.Graphics.Tools {
	using System.Windows.Forms;
	using System.Drawing;
	
	using Syncfusion.Windows.Forms.Diagram;

	using RallaVik.Common;
	
	public class DgtPolygonTool : PolygonTool {
		public DgtPolygonTool(DiagramController controller)
			: base(typeof(DgtPolygonTool).Name) {
			ShapeFactory = new ShapeFactory(DgtDefaultFactory);
			Name = this.GetType().Name;
		} // contructor
		protected Shape DgtDefaultFactory(PointF[] points) {
			return new DgtPolygon(points);
		} // DgtDefaultFactory
	} // DgtPolygonTool
} // Tools
