/*
 * Line drawing tool whose shape factory turns the points the user draws into a DgtPolyline.
 */
using System.Drawing;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics.Tools
{
    public class DgtLineTool : LineTool
    {
        public DgtLineTool(DiagramController controller) : base(nameof(DgtLineTool))
        {
            ShapeFactory = new ShapeFactory(DgtDefaultFactory);
            Name = GetType().Name;
        }

        protected Shape DgtDefaultFactory(PointF[] points) => new DgtPolyline(points);
    }
}
