// Stand-in for DataDynamics ActiveReports: Designer, the report design surface. It shows the
// report's sections as bands with their controls; controls are inserted from ToolBoxItem, selected,
// moved and formatted with ExecuteAction.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Design
{
    public partial class Designer : UserControl
    {
        private const float Ppi = 96f;
        private const int HeaderHeight = 18;
        private const int Gap = 10;
        private const float GridSize = 0.125f;

        private readonly ActiveReport3 report = new ActiveReport3();
        private readonly Selection selection = new Selection();
        private readonly Stack<string> undo = new Stack<string>();
        private readonly Stack<string> redo = new Stack<string>();
        private readonly Panel scroller = new Panel();
        private readonly Surface surface;
        private readonly System.Windows.Forms.TextBox scriptBox = new System.Windows.Forms.TextBox();
        private bool enableScripting;
        private readonly Timer repaintTimer = new Timer();
        private PropertyGrid propertyGrid;

        public Designer()
        {
            surface = new Surface(this);
            scroller.Dock = DockStyle.Fill;
            scroller.AutoScroll = true;
            scroller.BackColor = SystemColors.AppWorkspace;
            scroller.Controls.Add(surface);
            Controls.Add(scroller);
            scriptBox.Dock = DockStyle.Fill;
            scriptBox.Multiline = true;
            scriptBox.AcceptsReturn = true;
            scriptBox.AcceptsTab = true;
            scriptBox.ScrollBars = ScrollBars.Both;
            scriptBox.WordWrap = false;
            scriptBox.Font = new Font(FontFamily.GenericMonospace, 10f);
            scriptBox.Visible = false;
            scriptBox.TextChanged += HandleScriptChanged;
            Controls.Add(scriptBox);
            report.LayoutLoaded += HandleLayoutLoaded;
            // Properties edited in a property grid elsewhere show without a change event.
            repaintTimer.Interval = 300;
            repaintTimer.Tick += (s, e) => { if (Visible) surface.Invalidate(); };
            repaintTimer.Start();
            ShowDataSourceIcon = true;
            Relayout();
        }

        public ActiveReport3 Report
        {
            get { return report; }
        }

        public bool IsDirty
        {
            get { return report.IsDirty; }
            set { report.IsDirty = value; }
        }

        public Selection Selection
        {
            get { return selection; }
        }

        /// <summary>
        /// Stops controls from being moved with the mouse.
        /// </summary>
        public bool LockControls { get; set; }

        public bool DrawGrid { get; set; }

        /// <summary>
        /// Snaps moved and inserted controls to the grid (an eighth of an inch).
        /// </summary>
        public bool SnapGrid { get; set; }

        /// <summary>
        /// Shows the report's script as text to edit in place of the bands.
        /// </summary>
        public bool EnableScripting
        {
            get { return enableScripting; }
            set
            {
                enableScripting = value;
                scriptBox.Text = report.Script;
                scriptBox.Visible = value;
                scroller.Visible = !value;
            }
        }

        public bool ReportTabsVisible { get; set; }

        /// <summary>
        /// Shows the data source icon in the detail section's header.
        /// </summary>
        public bool ShowDataSourceIcon { get; set; }

        public IToolboxService Toolbox { get; set; }

        /// <summary>
        /// The grid that shows the selection, if any.
        /// </summary>
        public PropertyGrid PropertyGrid
        {
            get { return propertyGrid; }
            set
            {
                propertyGrid = value;
                ShowSelectionInGrid();
            }
        }

        /// <summary>
        /// The type name of the control the next click in a section inserts, e.g. "TextBox";
        /// null or "Pointer" selects instead.
        /// </summary>
        public string ToolBoxItem { get; set; }

        public event SelectionChangedEventHandler SelectionChanged;
        public event LayoutChangedEventHandler LayoutChanged;
        public event DataSourceIconClickEventHandler DataSourceIconClick;
        public event EventHandler StatusChanged;

        public void SaveReport(Stream stream)
        {
            report.SaveLayout(stream);
        }

        /// <summary>
        /// Writes the layout to a file; the report then counts as saved.
        /// </summary>
        public void SaveReport(string fileName)
        {
            using (FileStream file = File.Create(fileName))
            {
                report.SaveLayout(file);
            }
            IsDirty = false;
            OnStatusChanged();
        }

        internal void SelectObject(object item)
        {
            selection.Items.Clear();
            if (item != null)
            {
                selection.Items.Add(item);
            }
            OnSelectionChanged();
        }

        private void HandleScriptChanged(object sender, EventArgs e)
        {
            if (scriptBox.Text != report.Script)
            {
                report.Script = scriptBox.Text;
                IsDirty = true;
                OnStatusChanged();
            }
        }

        private void HandleLayoutLoaded(object sender, EventArgs e)
        {
            scriptBox.Text = report.Script;
            undo.Clear();
            redo.Clear();
            selection.Items.Clear();
            Relayout();
            OnLayoutChanged(LayoutChangeType.New);
            OnSelectionChanged();
        }

        private void OnSelectionChanged()
        {
            surface.Invalidate();
            ShowSelectionInGrid();
            if (SelectionChanged != null)
            {
                SelectionChanged();
            }
            OnStatusChanged();
        }

        private void ShowSelectionInGrid()
        {
            if (propertyGrid != null)
            {
                propertyGrid.SelectedObjects = selection.Items.ToArray();
            }
        }

        private void OnLayoutChanged(LayoutChangeType type)
        {
            if (LayoutChanged != null)
            {
                LayoutChanged(this, new LayoutChangedArgs(type));
            }
        }

        private void OnStatusChanged()
        {
            if (StatusChanged != null)
            {
                StatusChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Remembers the layout before a change so that EditUndo can bring it back.
        /// </summary>
        private string Snapshot()
        {
            MemoryStream stream = new MemoryStream();
            report.SaveLayout(stream);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private void Record(string before)
        {
            undo.Push(before);
            redo.Clear();
        }

        /// <summary>
        /// Brings back a remembered layout; controls of the same name stay the same objects, so
        /// what the host keeps in their Tag survives. The script is not part of undo and stays.
        /// </summary>
        private void Restore(string layout)
        {
            string script = report.Script;
            Dictionary<string, ARControl> controls = new Dictionary<string, ARControl>();
            foreach (ARControl control in report.Sections.SelectMany(s => s.Controls))
            {
                controls[control.Name] = control;
            }
            ReportLayout.Read(report, new MemoryStream(Encoding.UTF8.GetBytes(layout)), controls);
            report.Script = script;
            selection.Items.RemoveAll(item => item is ARControl ? ((ARControl)item).Parent == null : item is Section && !report.Sections.Contains((Section)item));
            Changed(LayoutChangeType.SectionChange);
            OnSelectionChanged();
        }

        private void Changed(LayoutChangeType type)
        {
            IsDirty = true;
            Relayout();
            OnLayoutChanged(type);
            OnStatusChanged();
        }

        private void Relayout()
        {
            int height = Gap;
            foreach (Section section in report.Sections)
            {
                height += HeaderHeight + (int)(section.Height * Ppi);
            }
            surface.Size = new Size((int)(report.PrintWidth * Ppi) + 2 * Gap, height + Gap);
            surface.Invalidate();
        }

        private string UniqueName(string baseName)
        {
            HashSet<string> names = new HashSet<string>(report.Sections.Select(s => s.Name)
                .Concat(report.Sections.SelectMany(s => s.Controls).Select(c => c.Name)));
            int number = 1;
            while (names.Contains(baseName + number))
            {
                number++;
            }
            return baseName + number;
        }

        private float Snap(float inches)
        {
            return SnapGrid ? (float)Math.Round(inches / GridSize) * GridSize : inches;
        }

        /// <summary>
        /// The bands: each section's header strip and, below it, its area.
        /// </summary>
        private IEnumerable<KeyValuePair<Section, Rectangle>> Bands()
        {
            int y = Gap;
            foreach (Section section in report.Sections)
            {
                Rectangle area = new Rectangle(Gap, y + HeaderHeight, (int)(report.PrintWidth * Ppi), (int)(section.Height * Ppi));
                yield return new KeyValuePair<Section, Rectangle>(section, area);
                y = area.Bottom;
            }
        }

        private static Rectangle IconBounds(Rectangle area)
        {
            return new Rectangle(area.Right - 16, area.Top - HeaderHeight + 2, 14, 14);
        }

        private void Insert(Section section, PointF at)
        {
            string before = Snapshot();
            ARControl control = ReportLayout.CreateControl(ToolBoxItem);
            control.Name = UniqueName(ToolBoxItem);
            control.Left = Snap(at.X);
            control.Top = Snap(at.Y);
            section.Controls.Add(control);
            ToolBoxItem = null;
            Record(before);
            Changed(LayoutChangeType.New);
            SelectObject(control);
        }

        /// <summary>
        /// Paints the bands and handles the mouse: a click selects or, with a tool chosen,
        /// inserts; dragging moves the selected controls or a band's bottom edge.
        /// </summary>
        private class Surface : Control
        {
            private readonly Designer designer;
            private Point dragStart;
            private string before;
            private Dictionary<ARControl, PointF> startPositions;
            private Section resizing;
            private float resizeStartHeight;
            private bool moved;

            public Surface(Designer designer)
            {
                this.designer = designer;
                DoubleBuffered = true;
                BackColor = Color.White;
                SetStyle(ControlStyles.Selectable, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                foreach (KeyValuePair<Section, Rectangle> band in designer.Bands())
                {
                    Section section = band.Key;
                    Rectangle area = band.Value;
                    Rectangle header = new Rectangle(area.X, area.Y - HeaderHeight, area.Width, HeaderHeight);
                    g.FillRectangle(designer.selection.Items.Contains(section) ? SystemBrushes.Highlight : SystemBrushes.Control, header);
                    g.DrawString(section.Name, Font, designer.selection.Items.Contains(section) ? SystemBrushes.HighlightText : SystemBrushes.ControlText, header.X + 2, header.Y + 2);
                    if (designer.ShowDataSourceIcon && section.Type == SectionType.Detail)
                    {
                        Rectangle icon = IconBounds(area);
                        g.FillEllipse(Brushes.Goldenrod, icon.X, icon.Y, icon.Width, 5);
                        g.FillRectangle(Brushes.Goldenrod, icon.X, icon.Y + 2, icon.Width, icon.Height - 4);
                        g.DrawRectangle(Pens.SaddleBrown, icon);
                    }
                    if (designer.DrawGrid)
                    {
                        for (float x = 0; x < area.Width; x += Ppi / 4)
                        {
                            for (float y = 0; y < area.Height; y += Ppi / 4)
                            {
                                g.FillRectangle(Brushes.LightGray, area.X + x, area.Y + y, 1, 1);
                            }
                        }
                    }
                    Page page = new Page(designer.report.PrintWidth, section.Height);
                    foreach (ARControl control in section.Controls)
                    {
                        control.Render(page, control.Bounds, true);
                    }
                    GraphicsState state = g.Save();
                    g.SetClip(area);
                    g.TranslateTransform(area.X, area.Y);
                    page.Draw(g, Ppi);
                    g.Restore(state);
                    foreach (ARControl control in section.Controls)
                    {
                        Rectangle box = ToPixels(area, control.Bounds);
                        using (Pen pen = new Pen(designer.selection.Items.Contains(control) ? Color.Blue : Color.LightGray))
                        {
                            pen.DashStyle = designer.selection.Items.Contains(control) ? DashStyle.Dash : DashStyle.Dot;
                            g.DrawRectangle(pen, box.X, box.Y, Math.Max(box.Width, 2), Math.Max(box.Height, 2));
                        }
                    }
                    g.DrawLine(Pens.Gray, area.Left, area.Bottom - 1, area.Right, area.Bottom - 1);
                }
            }

            private static Rectangle ToPixels(Rectangle area, RectangleF inches)
            {
                return new Rectangle(area.X + (int)(inches.X * Ppi), area.Y + (int)(inches.Y * Ppi), (int)(inches.Width * Ppi), (int)(inches.Height * Ppi));
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                Focus();
                moved = false;
                foreach (KeyValuePair<Section, Rectangle> band in designer.Bands())
                {
                    Section section = band.Key;
                    Rectangle area = band.Value;
                    if (e.Y < area.Top - HeaderHeight || e.Y > area.Bottom + 2)
                    {
                        continue;
                    }
                    if (designer.ShowDataSourceIcon && section.Type == SectionType.Detail && IconBounds(area).Contains(e.Location))
                    {
                        if (designer.DataSourceIconClick != null)
                        {
                            designer.DataSourceIconClick(designer, new DataSourceIconClickEventArgs());
                        }
                        return;
                    }
                    if (Math.Abs(e.Y - area.Bottom) <= 2)
                    {
                        before = designer.Snapshot();
                        resizing = section;
                        resizeStartHeight = section.Height;
                        dragStart = e.Location;
                        return;
                    }
                    if (e.Y < area.Top)
                    {
                        designer.SelectObject(section);
                        return;
                    }
                    PointF at = new PointF((e.X - area.X) / Ppi, (e.Y - area.Y) / Ppi);
                    if (!string.IsNullOrEmpty(designer.ToolBoxItem) && designer.ToolBoxItem != "Pointer")
                    {
                        designer.Insert(section, at);
                        return;
                    }
                    ARControl hit = section.Controls.LastOrDefault(c => ToPixels(area, c.Bounds).Contains(e.Location)
                        || (c.Height == 0 && Math.Abs(e.Y - ToPixels(area, c.Bounds).Y) <= 2 && e.X >= area.X + c.Left * Ppi && e.X <= area.X + (c.Left + c.Width) * Ppi));
                    if (hit == null)
                    {
                        designer.SelectObject(section);
                        return;
                    }
                    if ((ModifierKeys & (Keys.Control | Keys.Shift)) != 0)
                    {
                        if (!designer.selection.Items.Remove(hit))
                        {
                            designer.selection.Items.Add(hit);
                        }
                        designer.OnSelectionChanged();
                    }
                    else if (!designer.selection.Items.Contains(hit))
                    {
                        designer.SelectObject(hit);
                    }
                    if (!designer.LockControls)
                    {
                        before = designer.Snapshot();
                        dragStart = e.Location;
                        startPositions = designer.selection.Items.OfType<ARControl>().ToDictionary(c => c, c => new PointF(c.Left, c.Top));
                    }
                    return;
                }
                designer.SelectObject(designer.report);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                float dx = (e.X - dragStart.X) / Ppi;
                float dy = (e.Y - dragStart.Y) / Ppi;
                if (resizing != null)
                {
                    resizing.Height = Math.Max(0, designer.Snap(resizeStartHeight + dy));
                    moved = true;
                    designer.Relayout();
                }
                else if (startPositions != null && (e.Button & MouseButtons.Left) != 0 && (dx != 0 || dy != 0))
                {
                    foreach (KeyValuePair<ARControl, PointF> start in startPositions)
                    {
                        start.Key.Left = Math.Max(0, designer.Snap(start.Value.X + dx));
                        start.Key.Top = Math.Max(0, designer.Snap(start.Value.Y + dy));
                    }
                    moved = true;
                    Invalidate();
                }
                else
                {
                    Cursor = designer.Bands().Any(b => Math.Abs(e.Y - b.Value.Bottom) <= 2 && e.X >= b.Value.Left && e.X <= b.Value.Right)
                        ? Cursors.SizeNS : Cursors.Default;
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                if (moved)
                {
                    designer.Record(before);
                    designer.Changed(resizing != null ? LayoutChangeType.SectionChange : LayoutChangeType.ControlChange);
                }
                resizing = null;
                startPositions = null;
                moved = false;
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                base.OnKeyDown(e);
                if (e.KeyCode == Keys.Delete)
                {
                    designer.ExecuteAction(DesignerAction.EditDelete);
                }
            }
        }
    }
}
