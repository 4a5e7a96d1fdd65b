// Stand-in for DataDynamics ActiveReports: ActiveReport3, a report layout that runs against a
// data source into a Document of pages.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// A report: its sections and their controls, page settings, fields and the document a run
    /// lays out.
    /// </summary>
    public class ActiveReport3
    {
        private readonly SectionCollection sections = new SectionCollection();
        private readonly FieldCollection fields = new FieldCollection();
        private readonly Document.Document document = new Document.Document();
        private readonly PageSettings pageSettings = new PageSettings();
        private readonly Dictionary<string, object> namedItems = new Dictionary<string, object>();
        private readonly StringBuilder code = new StringBuilder();
        private bool cancelled;

        /// <summary>
        /// A new report has a page header, a detail and a page footer.
        /// </summary>
        public ActiveReport3()
        {
            PrintWidth = 6.5f;
            Script = string.Empty;
            sections.Add(new Section(SectionType.PageHeader, "PageHeader"));
            sections.Add(new Section(SectionType.Detail, "Detail"));
            sections.Add(new Section(SectionType.PageFooter, "PageFooter"));
        }

        [Browsable(false)]
        public SectionCollection Sections
        {
            get { return sections; }
        }

        [Browsable(false)]
        public FieldCollection Fields
        {
            get { return fields; }
        }

        /// <summary>
        /// The rows: a DataView, DataTable, DataSet (its first table) or any list; null runs the
        /// detail once.
        /// </summary>
        [Browsable(false)]
        public object DataSource { get; set; }

        [Browsable(false)]
        public Document.Document Document
        {
            get { return document; }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public PageSettings PageSettings
        {
            get { return pageSettings; }
        }

        /// <summary>
        /// The width of the sections, in inches.
        /// </summary>
        public float PrintWidth { get; set; }

        [Browsable(false)]
        public bool IsDirty { get; set; }

        /// <summary>
        /// The report's script in C#: members of one class that sees the named items and the
        /// common code; its SectionName_Format() methods run when their section formats.
        /// </summary>
        [Browsable(false)]
        public string Script { get; set; }

        /// <summary>
        /// Raised when LoadLayout has replaced the sections.
        /// </summary>
        internal event EventHandler LayoutLoaded;

        /// <summary>
        /// Lays the report out into Document: the data source is read row by row, the fields and
        /// bound controls get each row's values and every section's Format is raised before it is
        /// drawn. The run is synchronous, so the document is complete on return. A script that
        /// does not compile throws before anything is laid out.
        /// </summary>
        public void Run(bool syncDocument)
        {
            cancelled = false;
            new ReportRun(this, ReportScript.Compile(this, code.ToString(), namedItems)).Execute();
        }

        /// <summary>
        /// Stops a run after the row being laid out.
        /// </summary>
        public void Cancel()
        {
            cancelled = true;
        }

        internal bool Cancelled
        {
            get { return cancelled; }
        }

        /// <summary>
        /// Makes an object known to report script under a name.
        /// </summary>
        public void AddNamedItem(string name, object item)
        {
            namedItems[name] = item;
        }

        /// <summary>
        /// Adds code to report script; see <see cref="AddNamedItem"/>.
        /// </summary>
        public void AddCode(string source)
        {
            code.Append(source);
        }

        /// <summary>
        /// Writes the layout as XML; the first line is the XML declaration.
        /// </summary>
        public void SaveLayout(Stream stream)
        {
            ReportLayout.Write(this, stream);
        }

        public void LoadLayout(Stream stream)
        {
            ReportLayout.Read(this, stream, null);
            IsDirty = false;
            if (LayoutLoaded != null)
            {
                LayoutLoaded(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// Paper size and margins, in inches.
    /// </summary>
    public class PageSettings
    {
        public PageSettings()
        {
            PaperWidth = 8.5f;
            PaperHeight = 11f;
            LeftMargin = RightMargin = TopMargin = BottomMargin = 1f;
        }

        public float PaperWidth { get; set; }
        public float PaperHeight { get; set; }
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }

        public override string ToString()
        {
            return PaperWidth + " x " + PaperHeight;
        }
    }
}
