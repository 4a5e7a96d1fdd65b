// Stand-in for Syncfusion Windows Forms: the look a control draws itself in (looks only).
namespace Syncfusion.Windows.Forms
{
    public enum VisualStyle { Default, Office2003, OfficeXP, Office2007, VS2005 }
}
