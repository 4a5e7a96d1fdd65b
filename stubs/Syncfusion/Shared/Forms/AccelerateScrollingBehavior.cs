// Stand-in for Syncfusion Windows Forms: the grid's scrolling option.
namespace Syncfusion.Windows.Forms
{
    public enum AccelerateScrollingBehavior { None, EnableRepeatRowCellValuesAtScrollPosition }
}
