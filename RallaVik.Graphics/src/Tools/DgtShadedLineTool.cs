/*
 * Draws a straight line that is kept horizontal or vertical, and inserts the shape that the line
 * defines into the diagram. Mouse down records a grid-snapped start point, moves draw a
 * constrained tracking line, and mouse up fixes the end point and calls OnLineComplete.
 * OnLineComplete maps the points from device to world coordinates, builds a shape through the
 * factory, inserts it with a command, and then deactivates the tool.
 */
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics.Tools
{
    public class DgtShadedLineTool : Tool, IMouseEventReceiver
    {
        protected Point startingPoint;
        protected Point endingPoint;
        protected bool drawing;
        private ShapeFactory shapeFactory;
		
        public DgtShadedLineTool() : base(typeof(DgtShadedLineTool).Name)
        {
            shapeFactory = new ShapeFactory(DefaultFactory);
        }

        public DgtShadedLineTool(string name) : base(name)
        {
            shapeFactory = new ShapeFactory(DefaultFactory);
        }

		/// <summary>
		/// Replaces the factory that creates the shape; with null, completed lines insert nothing.
		/// </summary>
		public ShapeFactory ShapeFactory
		{
			set
			{
				shapeFactory = value;
			}
		}
		
        protected override void OnActivate()
        {
            ChangeCursor(Cursors.Cross);
        }
        
        protected override void OnDeactivate()
        {
            drawing = false;
            base.OnDeactivate();
        }

        /// <summary>
        /// Only the left button sets the start point, but any button starts drawing.
        /// </summary>
        void IMouseEventReceiver.MouseDown(MouseEventArgs e)
        {
            if (Active)
            {
                if (e.Button == MouseButtons.Left)
                {
                    startingPoint = Controller.View.SnapPointToGrid(e.X, e.Y);
                }
                
                drawing = true;
            }
        }

        void IMouseEventReceiver.MouseMove(MouseEventArgs e)
        {
            if (Active && drawing)
            {
                // The constrained point is used only for the tracking line and is not kept.
                Point endingPoint = DetermineEndPoint(Controller.View.SnapPointToGrid(e.X, e.Y));
                Controller.View.Refresh();
                Controller.View.DrawTrackingLine(startingPoint, endingPoint);
            }
        }

        void IMouseEventReceiver.MouseUp(MouseEventArgs e)
        {
            if (Active && drawing)
            {
                endingPoint = DetermineEndPoint(Controller.View.SnapPointToGrid(e.X, e.Y));
				OnLineComplete();
            }
        }


        /// <summary>
        /// The axis with the greater distance wins, and a tie gives a horizontal line: from a start
        /// of (10,10), a point at (40,25) gives xDist 30 and yDist 15, so the end is (40,10).
        /// </summary>
        private Point DetermineEndPoint(Point point)
        {
            int xDist = System.Math.Abs(point.X - startingPoint.X);
            int yDist = System.Math.Abs(point.Y - startingPoint.Y);
            
            if (yDist > xDist)
            {
                return new Point(startingPoint.X, point.Y);
            }
            else
            {
                return new Point(point.X, startingPoint.Y);
            }
        }

        protected virtual void OnLineComplete()
        {
            // Zero-length lines create no shape, but the tool is still deactivated.
            if (startingPoint != endingPoint)
            {
                Point[] points = new Point[] {startingPoint, endingPoint};
				PointF[] dp, vp;
				// Points go from device to view to world coordinates before they reach the
				// factory.
				Controller.View.DeviceToView(points, out dp);
				Controller.View.ViewToWorld(dp, out vp);
				if (shapeFactory != null)
				{
					Shape shape = shapeFactory(vp);
					if (shape != null)
					{
						InsertNodesCmd cmd = new InsertNodesCmd();
						cmd.Nodes.Add(shape);
						try
						{
							Controller.ExecuteCommand(cmd);
						}
						catch (System.Exception ex)
						{
							// The tool is deactivated before the command's exception is passed on.
							Controller.DeactivateTool(this);
							throw ex;
						}
					}
				}
            }
			
            Controller.DeactivateTool(this);
        }
		
		protected Shape DefaultFactory(PointF[] pts)
		{
			return new DgtShadedLine(pts);
		}
    }
}
