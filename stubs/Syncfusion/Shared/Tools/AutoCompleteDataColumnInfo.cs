// Stand-in for Syncfusion Windows Forms Tools: AutoCompleteDataColumnInfo, the look of one column
// of an AutoComplete list (designer settings only; the stand-in's list has one column).
namespace Syncfusion.Windows.Forms.Tools
{
    public class AutoCompleteDataColumnInfo
    {
        public AutoCompleteDataColumnInfo(string columnName, int width, bool visible)
        {
            ColumnHeaderText = columnName;
            Visible = visible;
        }

        public string ColumnHeaderText { get; set; }
        public bool ImageColumn { get; set; }
        public bool MatchingColumn { get; set; }
        public bool Visible { get; set; }
    }
}
