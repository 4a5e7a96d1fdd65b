// Stand-in for DataDynamics ActiveReports: HtmlExport, writing a document's pages as one HTML file
// with every item placed where it stands on its page.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Export.Html
{
    public class HtmlExport
    {
        public void Export(Document.Document document, string filePath)
        {
            using (StreamWriter writer = new StreamWriter(filePath, false, new UTF8Encoding(false)))
            {
                writer.WriteLine("<!DOCTYPE html>");
                writer.WriteLine("<html><head><meta charset=\"utf-8\"><title>Report</title></head>");
                writer.WriteLine("<body style=\"background:#888\">");
                foreach (Page page in document.Pages)
                {
                    writer.WriteLine("<div style=\"position:relative;background:#fff;margin:8px auto;{0}\">",
                        Box(new RectangleF(0, 0, page.Width, page.Height)));
                    foreach (PageItem item in page.Items)
                    {
                        writer.WriteLine(Element(item));
                    }
                    writer.WriteLine("</div>");
                }
                writer.WriteLine("</body></html>");
            }
        }

        private static string Element(PageItem item)
        {
            string style = "position:absolute;" + Box(item.Bounds);
            TextItem text = item as TextItem;
            LineItem line = item as LineItem;
            ShapeItem shape = item as ShapeItem;
            ImageItem image = item as ImageItem;
            if (text != null)
            {
                style += string.Format(CultureInfo.InvariantCulture, "font-family:'{0}';font-size:{1}pt;color:{2};text-align:{3};overflow:hidden;",
                    text.Font.Name, text.Font.SizeInPoints, Color(text.ForeColor),
                    text.Alignment == StringAlignment.Center ? "center" : text.Alignment == StringAlignment.Far ? "right" : "left");
                style += (text.Font.Bold ? "font-weight:bold;" : string.Empty) + (text.Font.Italic ? "font-style:italic;" : string.Empty)
                    + (text.Font.Underline ? "text-decoration:underline;" : string.Empty)
                    + (text.BackColor.A > 0 ? "background:" + Color(text.BackColor) + ";" : string.Empty)
                    + (text.Border ? "border:1px solid #000;" : string.Empty);
                return "<div style=\"" + style + "\">" + WebUtility.HtmlEncode(text.Text ?? string.Empty).Replace("\n", "<br>") + "</div>";
            }
            if (line != null)
            {
                return string.Format(CultureInfo.InvariantCulture,
                    "<svg style=\"position:absolute;left:0;top:0;overflow:visible\"><line x1=\"{0}in\" y1=\"{1}in\" x2=\"{2}in\" y2=\"{3}in\" stroke=\"{4}\" stroke-width=\"{5}pt\"/></svg>",
                    line.Bounds.Left, line.Bounds.Top, line.Bounds.Right, line.Bounds.Bottom, Color(line.Color), line.Weight);
            }
            if (shape != null)
            {
                return "<div style=\"" + style + "border:1px solid " + Color(shape.LineColor) + ";background:" + Color(shape.BackColor)
                    + (shape.Ellipse ? ";border-radius:50%" : string.Empty) + "\"></div>";
            }
            if (image != null)
            {
                MemoryStream data = new MemoryStream();
                image.Image.Save(data, ImageFormat.Png);
                return "<img style=\"" + style + "\" src=\"data:image/png;base64," + Convert.ToBase64String(data.ToArray()) + "\">";
            }
            return string.Empty;
        }

        private static string Box(RectangleF bounds)
        {
            return string.Format(CultureInfo.InvariantCulture, "left:{0}in;top:{1}in;width:{2}in;height:{3}in;",
                bounds.Left, bounds.Top, bounds.Width, bounds.Height);
        }

        private static string Color(Color color)
        {
            return color.A == 0 ? "transparent" : string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        }
    }
}
