// Stand-in for DataDynamics ActiveReports: one run of a report, laying its sections out into pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.Interfaces;

namespace DataDynamics.ActiveReports
{
    /// <summary>
    /// Lays a report out: report header, then per row the group headers whose field changed, the
    /// detail and, when a group ends, its footers; the report footer last. Each page starts with
    /// the page header (page 1 below the report header) and ends with the page footer at its
    /// bottom margin.
    /// </summary>
    internal class ReportRun
    {
        private readonly ActiveReport3 report;
        private readonly PageSettings settings;
        private readonly ReportScript script;
        private Page page;
        private float y;
        private bool pageHasBody;

        public ReportRun(ActiveReport3 report, ReportScript script)
        {
            this.report = report;
            this.script = script;
            settings = report.PageSettings;
        }

        /// <summary>
        /// The rows of a data source; null gives no rows.
        /// </summary>
        internal static IEnumerable Rows(object dataSource)
        {
            DataSet set = dataSource as DataSet;
            if (set != null)
            {
                dataSource = set.Tables.Count > 0 ? set.Tables[0] : null;
            }
            DataTable table = dataSource as DataTable;
            if (table != null)
            {
                return table.DefaultView;
            }
            IEnumerable rows = dataSource as IEnumerable;
            return rows ?? new object[0];
        }

        public void Execute()
        {
            report.Document.Pages.Clear();
            report.Fields.Clear();
            List<Section> groupHeaders = Sections(SectionType.GroupHeader);
            List<Section> groupFooters = Sections(SectionType.GroupFooter);
            groupFooters.Reverse();
            object[] groupKeys = new object[groupHeaders.Count];

            NewPage();
            Print(report.Sections.Find(SectionType.ReportHeader));
            if (page.Number == 1)
            {
                Draw(report.Sections.Find(SectionType.PageHeader));
            }

            // Without a data source the detail is laid out once, unbound.
            IEnumerable rows = report.DataSource == null ? new object[] { null } : Rows(report.DataSource);
            bool first = true;
            foreach (object row in rows)
            {
                if (report.Cancelled)
                {
                    break;
                }
                SetFields(row);
                int changed = groupHeaders.Count;
                for (int i = 0; i < groupHeaders.Count; i++)
                {
                    object key = FieldValue(groupHeaders[i].DataField);
                    if (first || !Equals(key, groupKeys[i]))
                    {
                        changed = Math.Min(changed, i);
                    }
                    groupKeys[i] = key;
                }
                if (!first)
                {
                    for (int i = groupHeaders.Count - 1; i >= changed; i--)
                    {
                        Print(Footer(groupFooters, i));
                    }
                }
                for (int i = changed; i < groupHeaders.Count; i++)
                {
                    Print(groupHeaders[i]);
                }
                Print(report.Sections.Find(SectionType.Detail));
                first = false;
            }
            if (!first)
            {
                for (int i = groupHeaders.Count - 1; i >= 0; i--)
                {
                    Print(Footer(groupFooters, i));
                }
            }
            Print(report.Sections.Find(SectionType.ReportFooter));
            EndPage();

            string pageCount = report.Document.Pages.Count.ToString();
            foreach (Page done in report.Document.Pages)
            {
                foreach (TextItem text in done.Items.OfType<TextItem>())
                {
                    text.Text = text.Text.Replace(ReportInfo.PageCountMarker, pageCount);
                }
            }
        }

        private List<Section> Sections(SectionType type)
        {
            return report.Sections.Where(s => s.Type == type).ToList();
        }

        private static Section Footer(List<Section> footers, int level)
        {
            return level < footers.Count ? footers[level] : null;
        }

        private void SetFields(object row)
        {
            if (row == null)
            {
                return;
            }
            foreach (PropertyDescriptor column in TypeDescriptor.GetProperties(row))
            {
                Field field = report.Fields[column.Name] ?? report.Fields.Add(column.Name);
                field.Value = column.GetValue(row);
            }
        }

        private object FieldValue(string name)
        {
            Field field = string.IsNullOrEmpty(name) ? null : report.Fields[name];
            return field == null ? null : field.Value;
        }

        private void NewPage()
        {
            page = new Page(settings.PaperWidth, settings.PaperHeight);
            page.Number = report.Document.Pages.Count + 1;
            y = settings.TopMargin;
            pageHasBody = false;
            if (page.Number > 1)
            {
                Draw(report.Sections.Find(SectionType.PageHeader));
            }
        }

        private void EndPage()
        {
            Section footer = report.Sections.Find(SectionType.PageFooter);
            if (footer != null)
            {
                y = settings.PaperHeight - settings.BottomMargin - footer.Height;
                Draw(footer);
            }
            report.Document.Pages.Add(page);
        }

        /// <summary>
        /// Draws a body section, starting a new page first when it does not fit above the page
        /// footer, and after it when it holds a page break.
        /// </summary>
        private void Print(Section section)
        {
            if (section == null || !Format(section))
            {
                return;
            }
            Section footer = report.Sections.Find(SectionType.PageFooter);
            float bottom = settings.PaperHeight - settings.BottomMargin - (footer != null ? footer.Height : 0);
            if (pageHasBody && y + section.Height > bottom)
            {
                EndPage();
                NewPage();
            }
            Place(section);
            pageHasBody = true;
            if (section.Controls.Any(c => c is PageBreak))
            {
                EndPage();
                NewPage();
            }
        }

        private void Draw(Section section)
        {
            if (section != null && Format(section))
            {
                Place(section);
            }
        }

        /// <summary>
        /// Gives the bound controls their field values, raises Format and calls the script's
        /// handler; false when the section is then hidden.
        /// </summary>
        private bool Format(Section section)
        {
            foreach (IDataFieldControl bound in section.Controls.OfType<IDataFieldControl>())
            {
                if (!string.IsNullOrEmpty(bound.DataField) && report.Fields[bound.DataField] != null)
                {
                    bound.SetFieldValue(report.Fields[bound.DataField].Value);
                }
            }
            section.OnFormat();
            if (script != null)
            {
                script.Format(section);
            }
            return section.Visible;
        }

        private void Place(Section section)
        {
            if (section.BackColor.A > 0)
            {
                ShapeItem back = new ShapeItem();
                back.Bounds = new System.Drawing.RectangleF(settings.LeftMargin, y, report.PrintWidth, section.Height);
                back.BackColor = section.BackColor;
                back.LineColor = section.BackColor;
                page.Items.Add(back);
            }
            foreach (ARControl control in section.Controls)
            {
                if (control.Visible)
                {
                    System.Drawing.RectangleF bounds = control.Bounds;
                    bounds.Offset(settings.LeftMargin, y);
                    control.Render(page, bounds, false);
                }
            }
            y += section.Height;
        }
    }
}
