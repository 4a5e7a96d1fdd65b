/*
 * A polyline tool that stops after a single segment and turns it into a DgtShadedLine created
 * through the model's shape factory.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;

namespace RallaVik.Graphics.Tools
{
  public class DgtShadedLineTool: PolyLineTool
  {
    protected override void EndDrawing(int index, bool used)
    {
      PointBuffer[index] = MoveDrawnPointToNormal(PointBuffer[index]);
      PointF[] points = RemoveRedundantVertexes(GetValidPoints(index + 1));

      // A shape is made only when the cleaned points number exactly two and differ from each
      // other. Any other drawing is dropped, and the tool is reset in every case.
      if (points.Length == 2)
      {
        if (points[0] != points[1])
          CreateShape(points);
      }

      Reset();
      Drawn = false;     
    }   

    protected override void CreateShape(PointF[] points)
    {
      Shape polyline = View.Model.Factory.CreateShape 
        (typeof(DgtShadedLine));

      // Nothing is added when the factory returns null or a shape of another type.
      if (polyline == null || !(polyline is DgtShadedLine))
        return;

      ((DgtShadedLine) polyline).Points = points;
      AddShape (polyline);
    }
  }
}
