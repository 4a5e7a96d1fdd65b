// Stand-in for Syncfusion Windows Forms Tools: SplashPanel. ShowSplash shows the panel on its own in
// a borderless window at the middle of the screen for TimerInterval milliseconds; HideSplash ends it
// early and puts the panel back where it was.
using System;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Drawing;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum SplashAlignment { Centered, TopLeft, TopRight, BottomLeft, BottomRight }

    public class SplashPanel : Panel
    {
        private Form splashForm;
        private Control home;
        private Timer timer;

        public int TimerInterval { get; set; } = 5000;
        public int AnimationSpeed { get; set; }
        public bool ShowAnimation { get; set; }
        public bool SuspendAutoCloseWhenMouseOver { get; set; }
        public System.Drawing.Point DiscreetLocation { get; set; }
        public SplashAlignment DesktopAlignment { get; set; }
        public BrushInfo BackgroundColor { get; set; }

        public void ShowSplash()
        {
            if (splashForm != null)
            {
                return;
            }
            home = Parent;
            splashForm = new Form();
            splashForm.FormBorderStyle = FormBorderStyle.None;
            splashForm.StartPosition = FormStartPosition.CenterScreen;
            splashForm.ShowInTaskbar = false;
            splashForm.TopMost = true;
            splashForm.ClientSize = Size;
            Parent = splashForm;
            Location = Point.Empty;
            timer = new Timer();
            timer.Interval = TimerInterval;
            timer.Tick += delegate { HideSplash(); };
            timer.Start();
            splashForm.Show();
        }

        public void HideSplash()
        {
            if (splashForm == null)
            {
                return;
            }
            timer.Dispose();
            Parent = home;
            splashForm.Close();
            splashForm.Dispose();
            splashForm = null;
        }
    }
}
