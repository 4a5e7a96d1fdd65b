// Stand-in for DataDynamics ActiveReports: the controls without text: Picture, Line, Shape,
// PageBreak and SubReport.
using System.ComponentModel;
using System.Drawing;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
    public class Picture : ARControl
    {
        public Image Image { get; set; }

        internal override void Render(Page page, RectangleF bounds, bool design)
        {
            if (Image != null)
            {
                ImageItem item = new ImageItem();
                item.Bounds = bounds;
                item.Image = Image;
                page.Items.Add(item);
            }
            else if (design)
            {
                Placeholder(page, bounds, "Picture");
            }
        }

        internal static void Placeholder(Page page, RectangleF bounds, string text)
        {
            ShapeItem box = new ShapeItem();
            box.Bounds = bounds;
            box.LineColor = Color.Gray;
            box.BackColor = Color.Transparent;
            page.Items.Add(box);
            TextItem item = new TextItem();
            item.Bounds = bounds;
            item.Text = text;
            item.Font = SystemFonts.DefaultFont;
            item.ForeColor = Color.Gray;
            page.Items.Add(item);
        }
    }

    /// <summary>
    /// A line from the control's top left to its bottom right corner.
    /// </summary>
    public class Line : ARControl
    {
        public Line()
        {
            Height = 0f;
            LineColor = Color.Black;
            LineWeight = 1f;
        }

        public Color LineColor { get; set; }

        /// <summary>
        /// The line's width in points.
        /// </summary>
        public float LineWeight { get; set; }

        internal override void Render(Page page, RectangleF bounds, bool design)
        {
            LineItem item = new LineItem();
            item.Bounds = bounds;
            item.Color = LineColor;
            item.Weight = LineWeight;
            page.Items.Add(item);
        }
    }

    public enum ShapeType
    {
        Rectangle,
        Ellipse,
    }

    public class Shape : ARControl
    {
        public Shape()
        {
            LineColor = Color.Black;
        }

        public ShapeType Style { get; set; }
        public Color LineColor { get; set; }

        internal override void Render(Page page, RectangleF bounds, bool design)
        {
            ShapeItem item = new ShapeItem();
            item.Bounds = bounds;
            item.Ellipse = Style == ShapeType.Ellipse;
            item.LineColor = LineColor;
            item.BackColor = BackColor;
            page.Items.Add(item);
        }
    }

    /// <summary>
    /// Starts a new page after the section that holds it.
    /// </summary>
    public class PageBreak : ARControl
    {
        public PageBreak()
        {
            Height = 0f;
        }

        internal override void Render(Page page, RectangleF bounds, bool design)
        {
            if (design)
            {
                LineItem item = new LineItem();
                item.Bounds = new RectangleF(bounds.X, bounds.Y, bounds.Width, 0);
                item.Color = Color.Gray;
                item.Weight = 2f;
                page.Items.Add(item);
            }
        }
    }

    /// <summary>
    /// Runs another report and shows its first page inside the control.
    /// </summary>
    public class SubReport : ARControl
    {
        [Browsable(false)]
        public ActiveReport3 Report { get; set; }

        internal override void Render(Page page, RectangleF bounds, bool design)
        {
            if (design || Report == null)
            {
                Picture.Placeholder(page, bounds, "SubReport");
                return;
            }
            Report.Run(false);
            if (Report.Document.Pages.Count > 0)
            {
                Page inner = Report.Document.Pages[0];
                PageSettings settings = Report.PageSettings;
                foreach (PageItem item in inner.Items)
                {
                    PageItem moved = item.Offset(bounds.X - settings.LeftMargin, bounds.Y - settings.TopMargin);
                    if (bounds.Contains(moved.Bounds.Location))
                    {
                        page.Items.Add(moved);
                    }
                }
            }
        }
    }
}
