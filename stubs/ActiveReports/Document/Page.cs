// Stand-in for DataDynamics ActiveReports: a laid-out page, a list of positioned items in inches.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace DataDynamics.ActiveReports.Document
{
    /// <summary>
    /// One page of a document. Items are placed in inches from the page's top left corner.
    /// </summary>
    public class Page
    {
        private readonly List<PageItem> items = new List<PageItem>();

        public Page(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; private set; }
        public float Height { get; private set; }

        /// <summary>
        /// The page's number in its document, from 1.
        /// </summary>
        public int Number { get; internal set; }

        public IList<PageItem> Items
        {
            get { return items; }
        }

        /// <summary>
        /// The text items grouped into lines: items whose tops are within a tenth of an inch share
        /// a line; lines go top to bottom and items in a line left to right.
        /// </summary>
        public List<List<TextItem>> TextLines()
        {
            List<List<TextItem>> lines = new List<List<TextItem>>();
            foreach (TextItem item in items.OfType<TextItem>().OrderBy(t => t.Bounds.Top).ThenBy(t => t.Bounds.Left))
            {
                List<TextItem> line = lines.Count > 0 ? lines[lines.Count - 1] : null;
                if (line == null || item.Bounds.Top - line[0].Bounds.Top > 0.1f)
                {
                    line = new List<TextItem>();
                    lines.Add(line);
                }
                line.Add(item);
            }
            foreach (List<TextItem> line in lines)
            {
                line.Sort((a, b) => a.Bounds.Left.CompareTo(b.Bounds.Left));
            }
            return lines;
        }

        /// <summary>
        /// Draws the page's items in pixels, at the given number of pixels per inch.
        /// </summary>
        public void Draw(Graphics g, float pixelsPerInch)
        {
            foreach (PageItem item in items)
            {
                item.Draw(g, pixelsPerInch);
            }
        }
    }

    /// <summary>
    /// Something drawn on a page.
    /// </summary>
    public abstract class PageItem
    {
        public RectangleF Bounds { get; set; }

        internal abstract void Draw(Graphics g, float ppi);

        protected RectangleF Pixels(float ppi)
        {
            return new RectangleF(Bounds.X * ppi, Bounds.Y * ppi, Bounds.Width * ppi, Bounds.Height * ppi);
        }

        internal PageItem Offset(float x, float y)
        {
            PageItem copy = (PageItem)MemberwiseClone();
            copy.Bounds = new RectangleF(Bounds.X + x, Bounds.Y + y, Bounds.Width, Bounds.Height);
            return copy;
        }
    }

    public class TextItem : PageItem
    {
        public string Text { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public StringAlignment Alignment { get; set; }
        public bool Border { get; set; }

        internal override void Draw(Graphics g, float ppi)
        {
            RectangleF bounds = Pixels(ppi);
            if (BackColor.A > 0)
            {
                using (Brush back = new SolidBrush(BackColor))
                {
                    g.FillRectangle(back, bounds);
                }
            }
            using (Font font = new Font(Font.FontFamily, Font.SizeInPoints * ppi / 72f, Font.Style, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = Alignment;
                g.DrawString(Text ?? string.Empty, font, brush, bounds, format);
            }
            if (Border)
            {
                g.DrawRectangle(Pens.Black, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
        }
    }

    /// <summary>
    /// A line from the top left to the bottom right corner of its bounds.
    /// </summary>
    public class LineItem : PageItem
    {
        public Color Color { get; set; }
        public float Weight { get; set; }

        internal override void Draw(Graphics g, float ppi)
        {
            RectangleF bounds = Pixels(ppi);
            using (Pen pen = new Pen(Color, Weight * ppi / 72f))
            {
                g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
            }
        }
    }

    /// <summary>
    /// A rectangle or an ellipse filling its bounds.
    /// </summary>
    public class ShapeItem : PageItem
    {
        public bool Ellipse { get; set; }
        public Color LineColor { get; set; }
        public Color BackColor { get; set; }

        internal override void Draw(Graphics g, float ppi)
        {
            RectangleF bounds = Pixels(ppi);
            using (Brush back = new SolidBrush(BackColor))
            using (Pen pen = new Pen(LineColor))
            {
                if (Ellipse)
                {
                    g.FillEllipse(back, bounds);
                    g.DrawEllipse(pen, bounds);
                }
                else
                {
                    g.FillRectangle(back, bounds);
                    g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                }
            }
        }
    }

    public class ImageItem : PageItem
    {
        public Image Image { get; set; }

        internal override void Draw(Graphics g, float ppi)
        {
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(Image, Pixels(ppi));
        }
    }
}
