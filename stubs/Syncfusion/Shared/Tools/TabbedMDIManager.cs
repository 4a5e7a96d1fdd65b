// Stand-in for Syncfusion Windows Forms Tools: TabbedMDIManager. The MDI children of the attached
// form are shown maximized, with a tab for each above them; clicking a tab activates its window. The
// tabs follow the children opening, closing and changing their Text; after a close the child left active is
// activated.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class TabbedMDIManager
    {
        private Form mdiParent;
        private readonly ToolStrip tabs = new ToolStrip();

        public Form[] MdiChildren
        {
            get { return mdiParent == null ? new Form[0] : mdiParent.MdiChildren; }
        }

        public void AttachToMdiContainer(Form form)
        {
            mdiParent = form;
            tabs.Dock = DockStyle.Top;
            tabs.GripStyle = ToolStripGripStyle.Hidden;
            tabs.Visible = false;
            form.Controls.Add(tabs);
            form.Controls.SetChildIndex(tabs, 0);
            foreach (Control child in form.Controls)
            {
                if (child is MdiClient)
                {
                    child.BringToFront();
                    child.ControlAdded += (sender, e) => e.Control.TextChanged += delegate { RefreshTabs(); };
                    child.ControlRemoved += delegate
                    {
                        RefreshTabs();
                        // Mono makes the next child active after a close without raising MdiChildActivate:
                        // once the close is done, activate it as a click on its tab does.
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            if (!form.IsDisposed && form.ActiveMdiChild != null)
                            {
                                form.ActiveMdiChild.Activate();
                            }
                        });
                    };
                }
            }
            form.MdiChildActivate += delegate { RefreshTabs(); };
        }

        private void RefreshTabs()
        {
            Form active = mdiParent.ActiveMdiChild;
            if (active != null && active.WindowState != FormWindowState.Maximized)
            {
                active.WindowState = FormWindowState.Maximized;
            }
            while (tabs.Items.Count > 0)
            {
                tabs.Items[0].Dispose();
            }
            foreach (Form child in mdiParent.MdiChildren)
            {
                if (child.IsDisposed || !child.Visible)
                {
                    continue;
                }
                Form each = child;
                ToolStripButton tab = new ToolStripButton(child.Text);
                tab.Checked = child == active;
                tab.Click += delegate { each.Activate(); };
                tabs.Items.Add(tab);
            }
            tabs.Visible = tabs.Items.Count > 0;
        }
    }
}
