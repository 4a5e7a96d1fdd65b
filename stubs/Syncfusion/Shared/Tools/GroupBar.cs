// Stand-in for Syncfusion Windows Forms Tools: GroupBar, a stack of captioned bars of which the
// selected one shows its client control below its caption; a click on a caption selects it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class GroupBar : Control
    {
        private const int CaptionHeight = 22;
        private int selectedItem;

        public GroupBar()
        {
            GroupBarItems = new ItemCollection<GroupBarItem>(RefreshItems);
        }

        public ItemCollection<GroupBarItem> GroupBarItems { get; }
        public bool ThemesEnabled { get; set; }

        public event EventHandler GroupBarItemSelected;

        public int SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                RefreshItems();
                if (GroupBarItemSelected != null)
                {
                    GroupBarItemSelected(this, EventArgs.Empty);
                }
            }
        }

        private void RefreshItems()
        {
            Controls.Clear();
            for (int i = 0; i < GroupBarItems.Count; i++)
            {
                GroupBarItem item = GroupBarItems[i];
                int index = i;
                item.Caption.Text = item.Text;
                item.Caption.Click -= item.CaptionClick;
                item.CaptionClick = delegate { SelectedItem = index; };
                item.Caption.Click += item.CaptionClick;
                Controls.Add(item.Caption);
                if (i == selectedItem && item.Client != null)
                {
                    Controls.Add(item.Client);
                }
            }
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int count = GroupBarItems.Count;
            int clientHeight = Math.Max(0, ClientSize.Height - count * CaptionHeight);
            int y = 0;
            for (int i = 0; i < count; i++)
            {
                GroupBarItem item = GroupBarItems[i];
                item.Caption.SetBounds(0, y, ClientSize.Width, CaptionHeight);
                y += CaptionHeight;
                if (i == selectedItem && item.Client != null)
                {
                    item.Client.SetBounds(0, y, ClientSize.Width, clientHeight);
                    y += clientHeight;
                }
            }
        }
    }

    public class GroupBarItem
    {
        internal readonly Button Caption = new Button();
        internal EventHandler CaptionClick;

        public string Text
        {
            get { return Caption.Text; }
            set { Caption.Text = value; }
        }
        public Control Client { get; set; }
    }

    /// <summary>
    /// The items of a GroupBar or GroupView: Add gives the new item's index; every change refreshes
    /// the owner.
    /// </summary>
    public class ItemCollection<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();
        private readonly Action changed;

        internal ItemCollection(Action changed)
        {
            this.changed = changed;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public int Add(T item)
        {
            items.Add(item);
            changed();
            return items.Count - 1;
        }

        public void Remove(T item)
        {
            items.Remove(item);
            changed();
        }

        public void Clear()
        {
            items.Clear();
            changed();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
