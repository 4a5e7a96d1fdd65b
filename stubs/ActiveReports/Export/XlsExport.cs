// Stand-in for DataDynamics ActiveReports: XlsExport, writing a document's text as an Excel (.xls)
// workbook through the NPOI package.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataDynamics.ActiveReports.Document;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace DataDynamics.ActiveReports.Export.Xls
{
    /// <summary>
    /// Each line of a page becomes a row; items go into columns by where they start on the page
    /// (one column per distinct left edge of the document).
    /// </summary>
    public class XlsExport
    {
        public XlsExport()
        {
            DisplayGridLines = true;
        }

        /// <summary>
        /// Sizes each row to its tallest font.
        /// </summary>
        public bool AutoRowHeight { get; set; }

        /// <summary>
        /// Leaves out the empty rows that stand for vertical space between lines.
        /// </summary>
        public bool RemoveVerticalSpace { get; set; }

        public bool DisplayGridLines { get; set; }

        /// <summary>
        /// One worksheet per page; otherwise every page goes into one worksheet.
        /// </summary>
        public bool MultiSheet { get; set; }

        /// <summary>
        /// Merges a cell with the empty columns its item spans.
        /// </summary>
        public bool UseCellMerging { get; set; }

        public void Export(Document.Document document, string filePath)
        {
            List<float> columns = document.Pages.SelectMany(p => p.Items.OfType<TextItem>())
                .Select(t => (float)System.Math.Round(t.Bounds.Left, 2)).Distinct().OrderBy(x => x).ToList();
            HSSFWorkbook workbook = new HSSFWorkbook();
            ISheet sheet = null;
            int rowIndex = 0;
            foreach (Page page in document.Pages)
            {
                if (sheet == null || MultiSheet)
                {
                    sheet = workbook.CreateSheet("Page " + page.Number);
                    sheet.DisplayGridlines = DisplayGridLines;
                    rowIndex = 0;
                }
                float lastBottom = -1;
                foreach (List<TextItem> line in page.TextLines())
                {
                    if (!RemoveVerticalSpace && lastBottom >= 0 && line[0].Bounds.Top - lastBottom > 0.1f)
                    {
                        rowIndex++;
                    }
                    lastBottom = line.Max(t => t.Bounds.Bottom);
                    IRow row = sheet.CreateRow(rowIndex);
                    foreach (TextItem item in line)
                    {
                        int column = columns.IndexOf((float)System.Math.Round(item.Bounds.Left, 2));
                        row.CreateCell(column).SetCellValue(item.Text);
                        int lastColumn = columns.FindLastIndex(x => x < item.Bounds.Right - 0.01f);
                        if (UseCellMerging && lastColumn > column && line.All(t => t == item || t.Bounds.Left >= item.Bounds.Right || t.Bounds.Right <= item.Bounds.Left))
                        {
                            sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, column, lastColumn));
                        }
                    }
                    if (AutoRowHeight)
                    {
                        row.HeightInPoints = line.Max(t => t.Font.SizeInPoints) * 1.3f;
                    }
                    rowIndex++;
                }
            }
            if (sheet == null)
            {
                workbook.CreateSheet("Page 1");
            }
            using (FileStream file = File.Create(filePath))
            {
                workbook.Write(file);
            }
        }
    }
}
