// Stand-in for Syncfusion Windows Forms XPMenus: ListBarItem (its ChildCaptions shown as menu
// entries; Click tells which one) and MdiListBarItem (an entry for each open MDI child window).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    public class ListBarItem : BarItem
    {
        public StringCollection ChildCaptions { get; } = new StringCollection();

        internal override IEnumerable<ToolStripItem> CreateMenuViews(BarManager manager, MenuNode node)
        {
            for (int i = 0; i < ChildCaptions.Count; i++)
            {
                int index = i;
                ToolStripMenuItem view = new ToolStripMenuItem(ChildCaptions[i]);
                view.Enabled = Enabled;
                view.Available = Visible;
                view.Click += delegate { OnClick(new ListBarItemClickedEventArgs(index)); };
                yield return view;
            }
        }
    }

    public class ListBarItemClickedEventArgs : EventArgs
    {
        public ListBarItemClickedEventArgs(int indexClicked)
        {
            IndexClicked = indexClicked;
        }

        public int IndexClicked { get; }
    }

    public class MdiListBarItem : BarItem
    {
        internal override IEnumerable<ToolStripItem> CreateMenuViews(BarManager manager, MenuNode node)
        {
            System.Windows.Forms.Form form = manager.Form;
            Form[] children = form == null ? new Form[0] : form.MdiChildren;
            for (int i = 0; i < children.Length; i++)
            {
                Form child = children[i];
                ToolStripMenuItem view = new ToolStripMenuItem("&" + (i + 1) + " " + child.Text);
                view.Checked = child == form.ActiveMdiChild;
                view.Click += delegate { child.Activate(); };
                yield return view;
            }
        }
    }
}
