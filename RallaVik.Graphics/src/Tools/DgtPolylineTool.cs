using System.Drawing;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics.Tools
{
	/// <summary>
	/// Polyline tool that creates <see cref="DgtPolyline"/> shapes.
	/// All other functionality is inherited from PolyLineTool.
	/// </summary>
	/// <see cref="PolyLineTool"/>
	public class DgtPolylineTool : PolyLineTool
	{
		#region Constructors

		public DgtPolylineTool(DiagramController controller) : base(typeof(DgtPolylineTool).Name)
		{
			// Makes the inherited polyline tool produce DgtPolyline shapes instead of its default
			// shape.
			ShapeFactory = new ShapeFactory(DgtDefaultFactory);
			// Resets the name to the runtime type, so subclasses report their own name.
			Name = GetType().Name;
		}

		#endregion

		#region Protected

		/// <summary>
		/// Shape factory method.
		/// </summary>
		/// <param name="points">The points of the polyline.</param>
		/// <returns>returns DgtPolyLine object</returns>
		protected Shape DgtDefaultFactory(System.Drawing.PointF[] points)
		{
			// The points array is passed through as given by the base tool.
			return new DgtPolyline(points);
		}

		#endregion
	}
}
