/*
 * Drags out a square bounding box for a circle. While dragging, the end point is snapped to the
 * grid, its Y is forced so the height equals the width, and a tracking rectangle is redrawn. On
 * mouse up the box is converted from device to world coordinates and passed as two corner points
 * to the shape factory. The resulting shape is inserted through an InsertNodesCmd, and the tool
 * deactivates itself afterwards, including when the command throws.
 */
namespace RallaVik.Graphics.Tools {
	using System.Windows.Forms;
	using System.Drawing;
	
	using Syncfusion.Windows.Forms.Diagram;

	using RallaVik.Common;
	
	public class DgtCircleTool : RectangleToolBase {
		/// <summary>
		/// Defaults to DefaultFactory, which builds a DgtCircle. The setter can replace it, and a
		/// null factory skips insertion.
		/// </summary>
		private ShapeFactory shapeFactory;
		public DgtCircleTool(DiagramController controller)
			: base(typeof(DgtCircleTool).Name) {
			shapeFactory = new ShapeFactory(DefaultFactory);
		} // constructor
		public DgtCircleTool(string name)
			: base(name) {
			shapeFactory = new ShapeFactory(DefaultFactory);
		} // constructor
		public DgtCircleTool()
			: base(typeof(DgtCircleTool).Name) {
			shapeFactory = new ShapeFactory(DefaultFactory);
		} // constructor
		public ShapeFactory ShapeFactory {
			set {shapeFactory = value;}
		} // ShapeFactory
		protected Shape DefaultFactory(PointF[] points) {
			return new DgtCircle(points);
		} // DefaultFactory
		protected override void OnMouseUp(MouseEventArgs e) {
			if (Active && drawing) {
				drawing = false;
				RestoreCursor();
				Point endPoint = GetEndPointForCircle(Controller.View.SnapPointToGrid(e.X, e.Y));
				System.Drawing.Rectangle viewRect = Geometry.CreateRect(this.startingPoint, endPoint);
				rect = Controller.View.ViewToWorld(Controller.View.DeviceToView(viewRect));
				OnRectangleComplete();
			} // if
		} // OnMouseUp
		protected override void OnMouseMove(MouseEventArgs e) {
			if (Active && drawing) {
				Point endPoint = GetEndPointForCircle(Controller.View.SnapPointToGrid(e.X, e.Y));
				Controller.View.Refresh();
				Controller.View.DrawTrackingRect(this.startingPoint, endPoint);
			} // if
		} // OnMouseMove
		/// <summary>
		/// Moves Y by the horizontal distance dragged, keeping the box square. Start (10,20) and
		/// point (50,90) give end (50,60). Dragging left to (0,5) gives end (0,10).
		/// </summary>
		private Point GetEndPointForCircle(Point point) {
			int y = this.startingPoint.Y + (point.X - this.startingPoint.X);
			return new Point(point.X, y);
		} // GetEndPointForCircle
		protected override void OnRectangleComplete() {
			if (shapeFactory != null) {
				// The world rectangle becomes its top-left and bottom-right corners, the point
				// array the factory expects.
				PointF[] points = new PointF[]{new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Bottom)};
				Shape shape = shapeFactory(points);
				if (shape != null) {
					InsertNodesCmd cmd = new InsertNodesCmd();
					cmd.Nodes.Add(shape);
					try {
						this.Controller.ExecuteCommand(cmd);
					} catch (System.Exception e) {
						// Deactivates before rethrowing so a failed insert does not leave the tool
						// active.
						this.Controller.DeactivateTool(this);
						throw e;
					} // try-catch
				} // if
			} // if
			this.Controller.DeactivateTool(this);
		} // OnRectangleComplete
	} // DgtCircleTool
} // Tools
