// Stand-in for Syncfusion Windows Forms HTMLUI: HTMLUIControl, here an empty, hidden panel; the one
// form that has it loads no document into it.
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.HTMLUI
{
    public class HTMLUIControl : Panel, ISupportInitialize
    {
        /// <summary>
        /// It shows no document of its own, so it stays hidden instead of covering the controls under it.
        /// </summary>
        public HTMLUIControl()
        {
            Visible = false;
        }

        public bool EnableMultithreading { get; set; }

        public bool IsOriginalTextCached { get; set; }

        public string StartupDocument { get; set; }

        public string StartupFolder { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
