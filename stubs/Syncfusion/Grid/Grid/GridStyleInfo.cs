// Stand-in for Syncfusion Windows Forms Grid: the style of one cell (its type, value and image).
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridStyleInfo
    {
        public string CellType { get; set; }
        public object CellValue { get; set; }
        public ImageList ImageList { get; set; }
        public int ImageIndex { get; set; } = -1;
        public string Format { get; set; }
        public GridHorizontalAlignment HorizontalAlignment { get; set; }
        public bool AutoSize { get; set; }
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Cells in this stub are always drawn on one line, so WrapText has no effect. The
        /// Syncfusion grid wraps cell text when it is set.
        /// </summary>
        public bool WrapText { get; set; }
        public StringTrimming Trimming { get; set; }

        public void ResetImageList()
        {
            ImageList = null;
        }

        internal GridStyleInfo Clone()
        {
            return (GridStyleInfo)MemberwiseClone();
        }
    }

    public class GridBoundColumn
    {
        public string HeaderText { get; set; }
        public string MappingName { get; set; }
        public bool ReadOnly { get; set; }
        public GridStyleInfo StyleInfo { get; } = new GridStyleInfo();
    }

    public class GridQueryCellInfoEventArgs : System.EventArgs
    {
        public GridQueryCellInfoEventArgs(int rowIndex, int colIndex, GridStyleInfo style)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            Style = style;
        }

        public int RowIndex { get; }
        public int ColIndex { get; }
        public GridStyleInfo Style { get; }
    }

    public delegate void GridQueryCellInfoEventHandler(object sender, GridQueryCellInfoEventArgs e);

    public class GridCellClickEventArgs : System.EventArgs
    {
        public GridCellClickEventArgs(int rowIndex, int colIndex, MouseEventArgs mouseEventArgs)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            MouseEventArgs = mouseEventArgs;
        }

        public int RowIndex { get; }
        public int ColIndex { get; }
        public MouseEventArgs MouseEventArgs { get; }
    }

    public delegate void GridCellClickEventHandler(object sender, GridCellClickEventArgs e);

    public class GridRowEventArgs : System.EventArgs
    {
        public GridRowEventArgs(int rowIndex)
        {
            RowIndex = rowIndex;
        }

        public int RowIndex { get; }
    }

    public delegate void GridRowEventHandler(object sender, GridRowEventArgs e);
}
