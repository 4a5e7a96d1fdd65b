// Stand-in for DataDynamics ActiveReports: RtfExport, writing a document's text as rich text.
using System.IO;
using System.Linq;
using System.Text;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Export.Rtf
{
    /// <summary>
    /// Each line of a page becomes a paragraph, its items at tab stops where they stand on the
    /// page, in their font size and weight; pages end with a page break.
    /// </summary>
    public class RtfExport
    {
        public void Export(Document.Document document, string filePath)
        {
            StringBuilder rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}");
            for (int index = 0; index < document.Pages.Count; index++)
            {
                if (index > 0)
                {
                    rtf.Append(@"\page");
                }
                foreach (var line in document.Pages[index].TextLines())
                {
                    rtf.Append(@"\pard");
                    float margin = line[0].Bounds.Left;
                    foreach (TextItem item in line.Skip(1))
                    {
                        rtf.Append(@"\tx").Append((int)(item.Bounds.Left * 1440));
                    }
                    rtf.Append(@"\li").Append((int)(margin * 1440)).Append(' ');
                    bool firstItem = true;
                    foreach (TextItem item in line)
                    {
                        rtf.Append(firstItem ? string.Empty : @"\tab ");
                        rtf.Append(@"{\fs").Append((int)(item.Font.SizeInPoints * 2)).Append(item.Font.Bold ? @"\b" : string.Empty)
                            .Append(item.Font.Italic ? @"\i" : string.Empty).Append(' ').Append(RichTextBox.Escape(item.Text ?? string.Empty)).Append('}');
                        firstItem = false;
                    }
                    rtf.Append(@"\par").AppendLine();
                }
            }
            rtf.Append('}');
            File.WriteAllText(filePath, rtf.ToString(), Encoding.ASCII);
        }
    }
}
