// Stand-in for Syncfusion Windows Forms: the status bar settings of an EditControl (designer-only
// look properties).
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Edit
{
    public class StatusBarSettings
    {
        private StatusBarPanelSettings statusPanel = new StatusBarPanelSettings();
        private StatusBarPanelSettings textPanel = new StatusBarPanelSettings();

        public StatusBarPanelSettings StatusPanel { get { return statusPanel; } }
        public StatusBarPanelSettings TextPanel { get { return textPanel; } }
    }

    public class StatusBarPanelSettings
    {
        public int MinWidth { get; set; }
        public StatusBarPanelAutoSize AutoSize { get; set; }
    }
}
