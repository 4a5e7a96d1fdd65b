// Stand-in for DataDynamics ActiveReports: Viewer, showing a document's pages one at a time with a
// tool bar to page through them.
using System;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Viewer
{
    public class Viewer : UserControl
    {
        private readonly ToolStrip toolbar = new ToolStrip();
        private readonly ToolStripLabel pageLabel = new ToolStripLabel();
        private readonly Panel scroller = new Panel();
        private readonly PagePanel pagePanel = new PagePanel();
        private readonly ReportViewerSettings reportViewer = new ReportViewerSettings();
        private readonly TableOfContents tableOfContents = new TableOfContents();
        private Document.Document document;

        public Viewer()
        {
            toolbar.Items.Add(new ToolStripButton("Previous", null, (s, e) => ShowPage(reportViewer.CurrentPage - 1)));
            toolbar.Items.Add(new ToolStripButton("Next", null, (s, e) => ShowPage(reportViewer.CurrentPage + 1)));
            toolbar.Items.Add(pageLabel);
            scroller.Dock = DockStyle.Fill;
            scroller.AutoScroll = true;
            scroller.BackColor = SystemColors.AppWorkspace;
            pagePanel.BackColor = Color.White;
            scroller.Controls.Add(pagePanel);
            scroller.Resize += (s, e) => ShowPage(reportViewer.CurrentPage);
            Controls.Add(scroller);
            Controls.Add(toolbar);
            UpdatePageLabel();
        }

        /// <summary>
        /// The document shown; the viewer repaints as its pages arrive.
        /// </summary>
        public Document.Document Document
        {
            get { return document; }
            set
            {
                if (document != null)
                {
                    document.Pages.PagesChanged -= HandlePagesChanged;
                }
                document = value;
                if (document != null)
                {
                    document.Pages.PagesChanged += HandlePagesChanged;
                }
                ShowPage(0);
            }
        }

        public ReportViewerSettings ReportViewer
        {
            get { return reportViewer; }
        }

        public TableOfContents TableOfContents
        {
            get { return tableOfContents; }
        }

        public ToolStrip Toolbar
        {
            get { return toolbar; }
        }

        private void HandlePagesChanged(object sender, EventArgs e)
        {
            ShowPage(reportViewer.CurrentPage);
            pagePanel.Update();
        }

        /// <summary>
        /// Shows the page of that index (kept within the document), scaled to the viewer's width.
        /// </summary>
        private void ShowPage(int index)
        {
            int count = document == null ? 0 : document.Pages.Count;
            reportViewer.CurrentPage = Math.Max(0, Math.Min(index, count - 1));
            pagePanel.Page = count > 0 ? document.Pages[reportViewer.CurrentPage] : null;
            if (pagePanel.Page != null)
            {
                pagePanel.Scale = Math.Max(0.2f, (scroller.ClientSize.Width - 40) / (pagePanel.Page.Width * 96f));
                pagePanel.Size = new Size((int)(pagePanel.Page.Width * 96 * pagePanel.Scale), (int)(pagePanel.Page.Height * 96 * pagePanel.Scale));
                pagePanel.Location = new Point(20 + scroller.AutoScrollPosition.X, 20 + scroller.AutoScrollPosition.Y);
            }
            pagePanel.Visible = pagePanel.Page != null;
            pagePanel.Invalidate();
            UpdatePageLabel();
        }

        private void UpdatePageLabel()
        {
            int count = document == null ? 0 : document.Pages.Count;
            pageLabel.Text = count == 0 ? "No pages" : "Page " + (reportViewer.CurrentPage + 1) + " of " + count;
        }

        private class PagePanel : Panel
        {
            public PagePanel()
            {
                DoubleBuffered = true;
            }

            public Page Page { get; set; }
            public new float Scale { get; set; }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (Page != null)
                {
                    Page.Draw(e.Graphics, Scale * 96f);
                }
            }
        }
    }

    /// <summary>
    /// The page shown (from 0) and the layout of the multiple page view.
    /// </summary>
    public class ReportViewerSettings
    {
        public int CurrentPage { get; set; }
        public int MultiplePageCols { get; set; }
        public int MultiplePageRows { get; set; }
    }

    /// <summary>
    /// The table of contents pane's look; the stand-in's documents have no contents entries.
    /// </summary>
    public class TableOfContents
    {
        public string Text { get; set; }
        public int Width { get; set; }
    }
}
