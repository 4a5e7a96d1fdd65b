/*
 * A diagram controller that builds the editor's drawing tools and registers them with the view.
 * The constructor creates each tool that needs a custom shape or text factory and points it at one
 * of the static factory methods at the end of the class. Initialize first calls the base
 * initialization with the view and then registers those tool instances. Alongside them it
 * registers stock Syncfusion tools, grouping and ungroup tools, one DgtRectangleTypeTool for each
 * listed control type, and DgtGroupingTool instances bound to specific types. The factories turn
 * the points or bounds a tool collects into a Dgt shape, so Initialize depends on the constructor
 * having already filled the tool fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;
using RallaVik.Graphics;
using RallaVik.Graphics.Tools;

namespace RallaVik.Studio
{
    public class DgtController : DiagramController
    {
        /// <summary>
        /// These tools are kept as fields because a factory must be attached to each before
        /// Initialize registers it. Several of them share a tool class and differ only by name and
        /// factory.
        /// </summary>
        PolygonTool  polygonTool;
        RectangleTool rectangleTool;
        RoundRectTool roundRectTool;
        EllipseTool ellipseTool;
        RectangleTool shadedPanelTool;
        PolyLineTool polylineTool;
        LineTool lineTool;
        DgtTextTool textTool;
        RectangleTool editAreaTool;
        ArcTool arcTool;
        RectangleTool bitmapTool;
        TextTool textualUpdateTool;
        RectangleTool barUpdateTool;

        public DgtController()
            : base()
        {
            // Create specialized tools.
            polygonTool = new PolygonTool();
            // The tool calls this factory with the drawn points and adds the shape it returns, in
            // place of the tool's own default shape.
            polygonTool.ShapeFactory = new ShapeFactory (CreateDgtPolygon);

            rectangleTool = new RectangleTool();
            rectangleTool.ShapeFactory = new ShapeFactory (CreateDgtRectangle);

            roundRectTool = new RoundRectTool();
            roundRectTool.ShapeFactory = new ShapeFactory (CreateRoundDgtRectangle);

            ellipseTool = new EllipseTool();
            ellipseTool.ShapeFactory = new ShapeFactory (CreateDgtEllipse);

            // This tool is built with the DgtShadedPanel type name, which sets it apart from the
            // plain rectangle tool of the same class. ShadedPanelToolName returns its Name.
            shadedPanelTool = new RectangleTool (typeof(DgtShadedPanel).Name);
            shadedPanelTool.ShapeFactory = new ShapeFactory (CreateDgtShadedPanel);

            polylineTool = new PolyLineTool();
            polylineTool.ShapeFactory = new ShapeFactory (CreateDgtPolyline);

            lineTool = new LineTool();
            // The line tool reuses the polyline factory, so a drawn line becomes a DgtPolyline.
            lineTool.ShapeFactory = new ShapeFactory (CreateDgtPolyline);

            textTool = new DgtTextTool();
            // Text tools take a TextFactory, which is called with a bounding rectangle and initial
            // text rather than with a point array.
            textTool.TextFactory = new TextFactory (CreateDgtText);

            editAreaTool = new RectangleTool("EDIT AREA");
            editAreaTool.ShapeFactory = new ShapeFactory (CreateDgtEditArea);

            arcTool = new ArcTool();
            arcTool.ShapeFactory = new ShapeFactory (CreateDgtArc);

            bitmapTool = new RectangleTool (typeof(DgtBitmap).Name);
            bitmapTool.ShapeFactory = new ShapeFactory (CreateDgtBitmap);

            textualUpdateTool = new DgtTextTool (typeof(DgtTextualUpdate).Name);
            textualUpdateTool.TextFactory = new TextFactory (CreateDgtTextualUpdate);

            barUpdateTool = new RectangleTool (typeof(DgtBar).Name);
            barUpdateTool.ShapeFactory = new ShapeFactory (CreateDgtBar);
        }

        /// <summary>
        /// These properties expose the names of the shaded-panel and bitmap tools so that other
        /// code can refer to those tools by name.
        /// </summary>
        public string ShadedPanelToolName
        {
            get { return shadedPanelTool.Name; }
        }

        public string BitmapToolName
        {
            get { return bitmapTool.Name; }
        }

        /// <summary>
        /// Each call creates a separate DgtRectangleTypeTool for the given type, so every control
        /// type listed in Initialize gets its own tool.
        /// </summary>
        private void RegisterRectTool (Type type)
        {
            DgtRectangleTypeTool tool = new DgtRectangleTypeTool (type);
            RegisterTool (tool);
        }

        /// <summary>
        /// This must run after the constructor, because it registers the tool instances the
        /// constructor created. base.Initialize(view) runs before any tool is registered.
        /// </summary>
        public override void Initialize(Syncfusion.Windows.Forms.Diagram.View view)
        {
            base.Initialize(view);
            //
            // Add the default tools first.
            //

            // Move tool.
            RegisterTool(new Syncfusion.Windows.Forms.Diagram.MoveTool());

            // Resize tool.
            RegisterTool(new Syncfusion.Windows.Forms.Diagram.ResizeTool());

            // Rotating tool.
            RegisterTool(new Syncfusion.Windows.Forms.Diagram.RotateTool());

            // Line tool.
            RegisterTool(lineTool);

            // Polyline tool.
            RegisterTool(polylineTool);

            // Rect tool.
            RegisterTool(rectangleTool);

            // Round rect tool.
            RegisterTool(roundRectTool);

            // Arc tool
            RegisterTool(arcTool);

            // Polygon tool.
            RegisterTool(polygonTool);

            // Ellipse tool.
            RegisterTool(ellipseTool);

            // Curve tool.
            RegisterTool(new Syncfusion.Windows.Forms.Diagram.CurveTool());

            // Closed curve tool.
            RegisterTool(new Syncfusion.Windows.Forms.Diagram.ClosedCurveTool());

            // Port tool.
            RegisterTool(new Syncfusion.Windows.Forms.Diagram.PortTool());

            // Link tool.
            RegisterTool(new Syncfusion.Windows.Forms.Diagram.LinkTool());

            // Text tool.
            RegisterTool(this.textTool);

            // Zoom tool.
            RegisterTool(new Syncfusion.Windows.Forms.Diagram.ZoomTool());

            // Pan tool.
            RegisterTool(new Syncfusion.Windows.Forms.Diagram.PanTool());

            // Grouping tool
            RegisterTool(new DgtGroupingTool());

            // Ungroup Tool
            RegisterTool (new DgtUngroupTool());

            RegisterTool (new Syncfusion.Windows.Forms.Diagram.SelectTool());

            // Metafile tool (just do a simple tool rather than create dims in the
            // array)
            RegisterTool (new Syncfusion.Windows.Forms.Diagram.MetafileTool());

            // Bitmap tool
            RegisterTool (bitmapTool);

            // VertexEdit tool
            RegisterTool (new Syncfusion.Windows.Forms.Diagram.VertexEditTool());

            // Shaded panel tool
            RegisterTool (shadedPanelTool);

            // Circle tool.
            RegisterTool (new DgtCircleTool());

            // Shaded line tool.
            RegisterTool (new DgtShadedLineTool());

            // Textual update tool.
            RegisterTool (textualUpdateTool);

            // Bar update tool.
            RegisterTool (barUpdateTool);

            // Picture button tool.
            RegisterTool (new DgtPictureButtonTool (this));

            //
            // Create tools based on the rectangle tool.
            //

            RegisterRectTool (typeof(DgtEditArea));

            // The type passed in is the only thing that distinguishes each of these
            // rectangle-drawn tools.
            RegisterRectTool (typeof(DgtComboBox));
            RegisterRectTool (typeof(DgtDatabaseComboBox));
            RegisterRectTool(typeof(DgtTextButton));
            RegisterRectTool(typeof(DgtCheckBox));
            RegisterRectTool(typeof(DgtRadioButton));
            RegisterRectTool(typeof(DgtTextArea));
            RegisterRectTool (typeof(DgtBrowseBox));
            RegisterRectTool (typeof(DgtListBox));
            RegisterRectTool (typeof(DgtSlider));
            RegisterRectTool (typeof(DgtScrollBar));
            RegisterRectTool (typeof(DgtAlarmLine));
            RegisterRectTool (typeof(DgtDisplayArea));
            RegisterRectTool (typeof(DgtPagingDisplay));
            RegisterRectTool (typeof(DgtGroupDisplay));
            RegisterRectTool (typeof(DgtChart));
            RegisterRectTool (typeof(DgtTouchPanel));
            RegisterRectTool (typeof(DgtInsert));

            // Create non-user controllable tool types
            // derived from the DgtGroupingTool.
            RegisterTool (new DgtGroupingTool (typeof(DgtColorChange)));
            RegisterTool (new DgtGroupingTool (typeof(DgtMetaSprite)));
            RegisterTool (new DgtGroupingTool (typeof(DgtSprite)));
            RegisterTool (new DgtGroupingTool (typeof(DgtShapeChange)));
            RegisterTool (new DgtGroupingTool (typeof(DgtLinearMove)));
            RegisterTool (new DgtGroupingTool (typeof(DgtRotate)));
        }

        //
        // Tool shape factory methods
        //

        private static Shape CreateDgtPolygon(PointF[] points)
        {
            return new DgtPolygon (points);
        }

        /// <summary>
        /// Dgt.GetRectangle reduces the drawn points to a rectangle. A RoundnessFactor of 0 is the
        /// only difference from CreateRoundDgtRectangle, which uses 50 with the same fill colors
        /// and black border.
        /// </summary>
        private static Shape CreateDgtRectangle(PointF[] points)
        {
            DgtRectangle rect = new DgtRectangle(Dgt.GetRectangle(points));
            rect.RoundnessFactor = 0;
            rect.FillBackgroundColor = DgtColor.Color10;
            rect.FillForegroundColor = DgtColor.Color10;
            rect.BorderLineColor = DgtColor.Black;
            return rect;
        }

        private static Shape CreateRoundDgtRectangle(PointF[] points)
        {
            DgtRectangle rect = new DgtRectangle(Dgt.GetRectangle(points));
            rect.RoundnessFactor = 50;
            rect.FillBackgroundColor = DgtColor.Color10;
            rect.FillForegroundColor = DgtColor.Color10;
            rect.BorderLineColor = DgtColor.Black;
            return rect;
        }

        private static Shape CreateDgtEllipse(PointF[] points)
        {
            return new DgtEllipse(Dgt.GetRectangle(points));
        }

        private static Shape CreateDgtShadedPanel(PointF[] points)
        {
            return new DgtShadedPanel (Dgt.GetRectangle(points));
        }

        private static Shape CreateDgtPolyline(PointF[] points)
        {
            return new DgtPolyline (points);
        }

        /// <summary>
        /// The typed text is assigned through the Text property, whereas DgtTextualUpdate receives
        /// its text in the constructor.
        /// </summary>
        private static TextBase CreateDgtText(RectangleF rectangle, string text)
        {
            return new DgtText (rectangle) { Text = text };
        }

        private static TextBase CreateDgtTextualUpdate(RectangleF rectangle,
            string text)
        {
            return new DgtTextualUpdate (rectangle, text);
        }

        /// <summary>
        /// Unlike the other box shapes, DgtEditArea and DgtArc receive the raw points rather than a
        /// rectangle from Dgt.GetRectangle.
        /// </summary>
        private static Shape CreateDgtEditArea(PointF[] points)
        {
            return new DgtEditArea (points);
        }

        private static Shape CreateDgtArc(PointF[] points)
        {
            return new DgtArc (points);
        }

        private static Shape CreateDgtBitmap(PointF[] points)
        {
            return new DgtBitmap (Dgt.GetRectangle(points));
        }

        private static Shape CreateDgtBar(PointF[] points)
        {
            return new DgtBar (Dgt.GetRectangle(points));
        }
    }
}
