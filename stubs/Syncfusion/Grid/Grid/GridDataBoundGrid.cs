// Stand-in for Syncfusion Windows Forms Grid: GridDataBoundGrid, a read-only grid that shows the rows
// of a bound list (row 0 is the column header row, column 0 the row header) and reports clicks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridDataBoundGrid : Control, ISupportInitialize
    {
        private readonly List<GridBoundColumn> boundColumns = new List<GridBoundColumn>();
        private readonly Dictionary<int, int> colWidths = new Dictionary<int, int>();
        private readonly VScrollBar scrollBar = new VScrollBar();
        private object dataSource;
        private IList list;
        private int updateLevel;
        private int currentRow = -1;

        public GridDataBoundGrid()
        {
            Model = new GridModel();
            Binder = new GridBinder(this);
            Properties = new GridProperties();
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = SystemColors.Window;
            scrollBar.Dock = DockStyle.Right;
            scrollBar.Visible = false;
            scrollBar.ValueChanged += delegate { Invalidate(); };
            Controls.Add(scrollBar);
        }

        public GridModel Model { get; }
        public GridBinder Binder { get; }
        public GridProperties Properties { get; }
        public List<GridBoundColumn> GridBoundColumns { get { return boundColumns; } }
        /// <summary>
        /// TableStyle is never applied in this stub, while in the Syncfusion grid it is the base
        /// style that every cell inherits.
        /// </summary>
        public GridStyleInfo TableStyle { get; set; }
        public AccelerateScrollingBehavior AccelerateScrolling { get; set; }
        public bool AllowDragSelectedCols { get; set; }
        public GridSelectionFlags AllowSelection { get; set; }
        public GridControllerOptions ControllerOptions { get; set; }
        /// <summary>
        /// In this stub EnableAddNew, EnableEdit, EnableRemove, AllowSelection and SortBehavior are
        /// only stored, so the grid stays read-only and unsorted. The Syncfusion grid applies these
        /// settings.
        /// </summary>
        public bool EnableAddNew { get; set; }
        public bool EnableEdit { get; set; }
        public bool EnableIntelliMouse { get; set; }
        public bool EnableRemove { get; set; }
        public SelectionMode ListBoxSelectionMode { get; set; }
        public GridShowCurrentCellBorder ShowCurrentCellBorderBehavior { get; set; }
        public bool SmartSizeBox { get; set; }
        public GridSortBehavior SortBehavior { get; set; }
        public bool ThemesEnabled { get; set; }
        public bool VerticalThumbTrack { get; set; }

        public event GridCellClickEventHandler CellClick;
        public event GridCellClickEventHandler CellDoubleClick;
        public event GridRowEventHandler RowEnter;

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                IBindingList old = list as IBindingList;
                if (old != null)
                {
                    old.ListChanged -= HandleListChanged;
                }
                dataSource = value;
                list = value is IListSource ? ((IListSource)value).GetList() : value as IList;
                IBindingList bindingList = list as IBindingList;
                if (bindingList != null)
                {
                    bindingList.ListChanged += HandleListChanged;
                }
                currentRow = -1;
                RefreshLayout();
            }
        }

        /// <summary>
        /// The style of a cell as shown: header cells have the CellType "ColumnHeaderCell".
        /// </summary>
        public GridStyleInfo this[int rowIndex, int colIndex]
        {
            get { return GetCellStyle(rowIndex, colIndex); }
        }

        /// <summary>
        /// The list row at the current cell, or -1.
        /// </summary>
        public int CurrentRowIndex
        {
            get { return currentRow; }
        }

        public int GetColWidth(int colIndex)
        {
            int width;
            if (colIndex == 0 && !Properties.RowHeaders)
            {
                return 0;
            }
            if (colWidths.TryGetValue(colIndex, out width))
            {
                return width;
            }
            return colIndex == 0 ? 20 : 80;
        }

        public void SetColWidth(int from, int to, int width)
        {
            for (int i = from; i <= to; i++)
            {
                colWidths[i] = width;
            }
            Invalidate();
        }

        public void BeginUpdate()
        {
            updateLevel++;
        }

        public void EndUpdate()
        {
            if (updateLevel > 0 && --updateLevel == 0)
            {
                RefreshLayout();
            }
        }

        public void BeginInit() { }

        public void EndInit() { }

        /// <summary>
        /// Makes a grid row the current one, raising RowEnter as a click on it does.
        /// </summary>
        public void SetCurrentRow(int rowIndex)
        {
            if (rowIndex > 0 && rowIndex <= RowCount && rowIndex != currentRow)
            {
                currentRow = rowIndex;
                Invalidate();
                if (RowEnter != null)
                {
                    RowEnter(this, new GridRowEventArgs(rowIndex));
                }
            }
        }

        internal int RowCount
        {
            get { return list == null ? 0 : list.Count; }
        }

        internal int ColCount
        {
            get { return Columns.Count; }
        }

        /// <summary>
        /// The bound columns, or a column for each property of the list's items when none are given.
        /// </summary>
        internal List<GridBoundColumn> Columns
        {
            get
            {
                if (boundColumns.Count > 0 || list == null)
                {
                    return boundColumns;
                }
                List<GridBoundColumn> columns = new List<GridBoundColumn>();
                foreach (PropertyDescriptor property in ItemProperties)
                {
                    GridBoundColumn column = new GridBoundColumn();
                    column.MappingName = column.HeaderText = property.Name;
                    columns.Add(column);
                }
                return columns;
            }
        }

        private PropertyDescriptorCollection ItemProperties
        {
            get
            {
                if (list is ITypedList)
                {
                    return ((ITypedList)list).GetItemProperties(null);
                }
                return list.Count > 0 ? TypeDescriptor.GetProperties(list[0]) : PropertyDescriptorCollection.Empty;
            }
        }

        private int RowHeight
        {
            get { return Font.Height + 6; }
        }

        private GridStyleInfo GetCellStyle(int rowIndex, int colIndex)
        {
            List<GridBoundColumn> columns = Columns;
            GridStyleInfo style;
            if (colIndex < 1 || colIndex > columns.Count)
            {
                style = new GridStyleInfo();
                style.CellType = rowIndex == 0 ? "ColumnHeaderCell" : "RowHeaderCell";
            }
            else if (rowIndex == 0)
            {
                style = new GridStyleInfo();
                style.CellType = "ColumnHeaderCell";
                style.CellValue = columns[colIndex - 1].HeaderText ?? columns[colIndex - 1].MappingName;
            }
            else
            {
                GridBoundColumn column = columns[colIndex - 1];
                style = column.StyleInfo.Clone();
                if (rowIndex <= RowCount)
                {
                    PropertyDescriptor property = ItemProperties.Find(column.MappingName, true);
                    style.CellValue = property == null ? null : property.GetValue(list[rowIndex - 1]);
                }
            }
            Model.RaiseQueryCellInfo(this, new GridQueryCellInfoEventArgs(rowIndex, colIndex, style));
            return style;
        }

        private void HandleListChanged(object sender, ListChangedEventArgs e)
        {
            if (updateLevel == 0)
            {
                RefreshLayout();
            }
        }

        private void RefreshLayout()
        {
            if (currentRow > RowCount)
            {
                currentRow = -1;
            }
            int visibleRows = Math.Max(1, ClientSize.Height / RowHeight - 1);
            scrollBar.Visible = RowCount > visibleRows;
            scrollBar.Maximum = Math.Max(0, RowCount - 1);
            scrollBar.LargeChange = visibleRows;
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RefreshLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (updateLevel > 0)
            {
                return;
            }
            Graphics g = e.Graphics;
            int rowHeight = RowHeight;
            int firstRow = scrollBar.Visible ? scrollBar.Value + 1 : 1;
            int y = 0;
            for (int row = 0; y < ClientSize.Height && (row == 0 || row <= RowCount); row = row == 0 ? firstRow : row + 1)
            {
                int x = 0;
                for (int col = 0; col <= ColCount; col++)
                {
                    int width = GetColWidth(col);
                    if (width <= 0)
                    {
                        continue;
                    }
                    Rectangle bounds = new Rectangle(x, y, width, rowHeight);
                    DrawCell(g, bounds, row, col);
                    x += width;
                }
                y += rowHeight;
            }
        }

        private void DrawCell(Graphics g, Rectangle bounds, int row, int col)
        {
            GridStyleInfo style = GetCellStyle(row, col);
            bool header = row == 0 || col == 0;
            bool current = !header && row == currentRow;
            using (Brush back = new SolidBrush(header ? SystemColors.Control : current ? SystemColors.Highlight : BackColor))
            {
                g.FillRectangle(back, bounds);
            }
            g.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            Rectangle content = Rectangle.Inflate(bounds, -2, -2);
            if (style.ImageList != null && style.ImageIndex >= 0 && style.ImageIndex < style.ImageList.Images.Count)
            {
                Image image = style.ImageList.Images[style.ImageIndex];
                int imageX = style.HorizontalAlignment == GridHorizontalAlignment.Center ? content.X + (content.Width - image.Width) / 2 : content.X;
                g.DrawImage(image, imageX, content.Y + (content.Height - image.Height) / 2, image.Width, image.Height);
                content.X += image.Width + 2;
                content.Width -= image.Width + 2;
            }
            if (style.CellType != "Image" && style.CellValue != null)
            {
                IFormattable formattable = style.CellValue as IFormattable;
                string text = formattable != null && !string.IsNullOrEmpty(style.Format) ? formattable.ToString(style.Format, null) : style.CellValue.ToString();
                TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
                if (style.HorizontalAlignment == GridHorizontalAlignment.Center) flags |= TextFormatFlags.HorizontalCenter;
                if (style.HorizontalAlignment == GridHorizontalAlignment.Right) flags |= TextFormatFlags.Right;
                TextRenderer.DrawText(g, text, Font, content, current ? SystemColors.HighlightText : ForeColor, flags);
            }
        }

        /// <summary>
        /// The grid row and column under a point, or -1 where there is none.
        /// </summary>
        public void PointToRowCol(Point point, out int rowIndex, out int colIndex)
        {
            rowIndex = point.Y / RowHeight;
            if (rowIndex > 0)
            {
                rowIndex += scrollBar.Visible ? scrollBar.Value : 0;
            }
            if (rowIndex > RowCount)
            {
                rowIndex = -1;
            }
            colIndex = -1;
            int x = 0;
            for (int col = 0; col <= ColCount; col++)
            {
                x += GetColWidth(col);
                if (point.X < x)
                {
                    colIndex = col;
                    break;
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            int row, col;
            PointToRowCol(e.Location, out row, out col);
            SetCurrentRow(row);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            RaiseCellEvent(CellClick, e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            RaiseCellEvent(CellDoubleClick, e);
        }

        private void RaiseCellEvent(GridCellClickEventHandler handler, MouseEventArgs e)
        {
            int row, col;
            PointToRowCol(e.Location, out row, out col);
            if (handler != null && row >= 0 && col >= 0)
            {
                handler(this, new GridCellClickEventArgs(row, col, e));
            }
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (scrollBar.Visible)
            {
                scrollBar.Value = Math.Max(0, Math.Min(scrollBar.Maximum - scrollBar.LargeChange + 1, scrollBar.Value - e.Delta / 40));
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
            {
                SetCurrentRow(Math.Max(1, currentRow + (e.KeyCode == Keys.Down ? 1 : -1)));
            }
        }
    }

    public class GridModel
    {
        public event GridQueryCellInfoEventHandler QueryCellInfo;

        internal void RaiseQueryCellInfo(object sender, GridQueryCellInfoEventArgs e)
        {
            if (QueryCellInfo != null)
            {
                QueryCellInfo(sender, e);
            }
        }
    }

    public class GridProperties
    {
        public bool RowHeaders { get; set; } = true;
    }

    /// <summary>
    /// Maps between grid rows and columns and the bound list: row 0 is the header, so grid row
    /// n is list position n - 1; columns count from 1.
    /// </summary>
    public class GridBinder
    {
        private readonly GridDataBoundGrid grid;

        internal GridBinder(GridDataBoundGrid grid)
        {
            this.grid = grid;
        }

        public int NameToColIndex(string name)
        {
            return grid.Columns.FindIndex(c => c.MappingName == name) + 1;
        }

        public int RowIndexToListManagerPosition(int rowIndex)
        {
            return rowIndex - 1;
        }
    }
}
