// Stand-in for DataDynamics ActiveReports: PdfExport, writing a document's pages as PDF through
// the PDFsharp package.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DataDynamics.ActiveReports.Document;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Snippets.Font;

namespace DataDynamics.ActiveReports.Export.Pdf
{
    public enum ImageQuality
    {
        Lowest,
        Medium,
        Highest,
    }

    public class PdfExport
    {
        public PdfExport()
        {
            ImageQuality = ImageQuality.Medium;
        }

        /// <summary>
        /// Highest keeps images lossless (PNG); the others store them as JPEG.
        /// </summary>
        public ImageQuality ImageQuality { get; set; }

        public void Export(Document.Document document, string filePath)
        {
            // PDFsharp's own fonts, so no system font is needed.
            if (GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new FailsafeFontResolver();
            }
            using (PdfDocument pdf = new PdfDocument())
            {
                foreach (Page page in document.Pages)
                {
                    PdfPage pdfPage = pdf.AddPage();
                    pdfPage.Width = XUnit.FromInch(page.Width);
                    pdfPage.Height = XUnit.FromInch(page.Height);
                    using (XGraphics g = XGraphics.FromPdfPage(pdfPage))
                    {
                        foreach (PageItem item in page.Items)
                        {
                            Draw(g, item);
                        }
                    }
                }
                pdf.Save(filePath);
            }
        }

        private void Draw(XGraphics g, PageItem item)
        {
            XRect bounds = new XRect(item.Bounds.X * 72, item.Bounds.Y * 72, item.Bounds.Width * 72, item.Bounds.Height * 72);
            TextItem text = item as TextItem;
            LineItem line = item as LineItem;
            ShapeItem shape = item as ShapeItem;
            ImageItem image = item as ImageItem;
            if (text != null)
            {
                if (text.BackColor.A > 0)
                {
                    g.DrawRectangle(new XSolidBrush(XColor.FromArgb(text.BackColor.ToArgb())), bounds);
                }
                XFont font = new XFont(text.Font.Name, text.Font.SizeInPoints, (XFontStyleEx)(int)text.Font.Style);
                XTextFormatter formatter = new XTextFormatter(g);
                formatter.Alignment = text.Alignment == StringAlignment.Center ? XParagraphAlignment.Center
                    : text.Alignment == StringAlignment.Far ? XParagraphAlignment.Right : XParagraphAlignment.Left;
                formatter.DrawString(text.Text ?? string.Empty, font, new XSolidBrush(XColor.FromArgb(text.ForeColor.ToArgb())), bounds);
                if (text.Border)
                {
                    g.DrawRectangle(XPens.Black, bounds);
                }
            }
            else if (line != null)
            {
                g.DrawLine(new XPen(XColor.FromArgb(line.Color.ToArgb()), line.Weight), bounds.TopLeft, bounds.BottomRight);
            }
            else if (shape != null)
            {
                XPen pen = new XPen(XColor.FromArgb(shape.LineColor.ToArgb()), 0.5);
                XBrush brush = new XSolidBrush(XColor.FromArgb(shape.BackColor.ToArgb()));
                if (shape.Ellipse)
                {
                    g.DrawEllipse(pen, brush, bounds);
                }
                else
                {
                    g.DrawRectangle(pen, brush, bounds);
                }
            }
            else if (image != null)
            {
                MemoryStream data = new MemoryStream();
                if (ImageQuality == ImageQuality.Highest)
                {
                    image.Image.Save(data, ImageFormat.Png);
                }
                else
                {
                    ImageCodecInfo jpeg = System.Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Jpeg.Guid);
                    EncoderParameters quality = new EncoderParameters(1);
                    quality.Param[0] = new EncoderParameter(Encoder.Quality, ImageQuality == ImageQuality.Lowest ? 30L : 75L);
                    new Bitmap(image.Image).Save(data, jpeg, quality);
                }
                data.Position = 0;
                using (XImage xImage = XImage.FromStream(data))
                {
                    g.DrawImage(xImage, bounds);
                }
            }
        }
    }
}
