// Stand-in for DataDynamics ActiveReports: TextExport, writing a document's text as plain text.
using System.IO;
using System.Linq;
using System.Text;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Export.Text
{
    /// <summary>
    /// Each line of a page (text items at the same height) becomes a line of text, its items
    /// separated by tabs; pages are separated by a form feed.
    /// </summary>
    public class TextExport
    {
        public void Export(Document.Document document, string filePath)
        {
            using (StreamWriter writer = new StreamWriter(filePath, false, new UTF8Encoding(false)))
            {
                for (int index = 0; index < document.Pages.Count; index++)
                {
                    if (index > 0)
                    {
                        writer.Write('\f');
                    }
                    foreach (var line in document.Pages[index].TextLines())
                    {
                        writer.WriteLine(string.Join("\t", line.Select(item => item.Text.Replace('\n', ' '))));
                    }
                }
            }
        }
    }
}
