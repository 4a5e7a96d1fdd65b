// Stand-in for Syncfusion Windows Forms Grid: the option enums the grid's callers set.
using System;

namespace Syncfusion.Windows.Forms.Grid
{
    [Flags]
    public enum GridSelectionFlags { None = 0, Row = 1, Column = 2, Table = 4, Cell = 8, Multiple = 16, Shift = 32, Keyboard = 64, AlphaBlend = 128 }

    [Flags]
    public enum GridControllerOptions { None = 0, ClickCells = 1, DragSelectRowOrColumn = 2, OleDataSource = 4, OleDropTarget = 8, ResizeCells = 16, DragColumnHeader = 32 }

    public enum GridShowCurrentCellBorder { AlwaysVisible, HideAlways, WhenGridActive }

    public enum GridSortBehavior { None, SingleClick, DoubleClick }

    public enum GridHorizontalAlignment { Left, Center, Right }
}
