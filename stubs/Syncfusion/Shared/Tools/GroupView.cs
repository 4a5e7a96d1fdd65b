// Stand-in for Syncfusion Windows Forms Tools: GroupView, a list of items drawn as buttons; a press
// on one selects it (SelectedItem) before the press reaches the control's other handlers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class GroupView : Control
    {
        private const int ItemHeight = 24;
        private int selectedItem = -1;

        public GroupView()
        {
            GroupViewItems = new ItemCollection<GroupViewItem>(RefreshItems);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = SystemColors.Window;
        }

        public ItemCollection<GroupViewItem> GroupViewItems { get; }
        public bool ButtonView { get; set; }
        public bool FlatLook { get; set; }
        public bool ThemesEnabled { get; set; }

        public event EventHandler GroupViewItemSelected;

        public int SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                Invalidate();
                if (GroupViewItemSelected != null)
                {
                    GroupViewItemSelected(this, EventArgs.Empty);
                }
            }
        }

        private void RefreshItems()
        {
            foreach (GroupViewItem item in GroupViewItems)
            {
                item.GroupView = this;
            }
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            int index = e.Y / ItemHeight;
            if (index < GroupViewItems.Count)
            {
                SelectedItem = index;
            }
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < GroupViewItems.Count; i++)
            {
                Rectangle bounds = new Rectangle(2, i * ItemHeight + 1, ClientSize.Width - 4, ItemHeight - 2);
                if (i == selectedItem)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, bounds);
                }
                ControlPaint.DrawBorder(e.Graphics, bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
                TextRenderer.DrawText(e.Graphics, GroupViewItems[i].Text, Font, bounds,
                    i == selectedItem ? SystemColors.HighlightText : ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }
    }

    public class GroupViewItem
    {
        public GroupViewItem() { }

        /// <summary>
        /// The imageIndex is ignored in this stub; Syncfusion's GroupViewItem shows that image from
        /// the view's image list.
        /// </summary>
        public GroupViewItem(string text, int imageIndex)
        {
            Text = text;
        }

        private string text;

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (GroupView != null)
                {
                    GroupView.Invalidate();
                }
            }
        }

        public object Tag { get; set; }
        public GroupView GroupView { get; internal set; }
    }
}
