// Stand-in for Syncfusion Windows Forms XPMenus: XPToolBar, a control showing one bar's items as a
// tool bar.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    public class XPToolBar : Control
    {
        private Bar bar = new Bar(null, string.Empty);
        private ToolStrip strip;

        public Bar Bar
        {
            get { return bar; }
            set { bar = value; RefreshBar(); }
        }

        public List<BarItem> Items
        {
            get { return bar.Items; }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            RefreshBar();
        }

        private void RefreshBar()
        {
            if (!Created)
            {
                return;
            }
            if (strip != null)
            {
                strip.Dispose();
            }
            strip = bar.CreateToolStrip(null);
            strip.Dock = DockStyle.Fill;
            Controls.Add(strip);
        }
    }
}
