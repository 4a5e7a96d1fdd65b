// Stand-in for Syncfusion Windows Forms XPMenus: BarItem, a command shown as a menu entry or a tool
// bar button by the bar manager that holds it. Each change shows at once in every place it is shown.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    public class BarItem : Component
    {
        private string text;
        private string tooltip;
        private bool enabled = true;
        private bool visible = true;
        private bool isChecked;
        private Shortcut shortcut;
        private int imageIndex = -1;
        private ImageExt image;
        private ImageList imageList;
        private readonly List<ToolStripItem> views = new List<ToolStripItem>();

        public BarItem() { }

        public BarItem(string text)
        {
            this.text = text;
        }

        public string ID { get; set; }
        public int CategoryIndex { get; set; }
        /// <summary>
        /// Never applied to the views in this stub; Syncfusion draws the item's text in this font.
        /// </summary>
        public Font CustomTextFont { get; set; }
        public int MergeOrder { get; set; }
        public PaintStyle PaintStyle { get; set; }
        public string ShortcutText { get; set; }
        public object Tag { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; UpdateViews(); }
        }

        public string Tooltip
        {
            get { return tooltip; }
            set { tooltip = value; UpdateViews(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; UpdateViews(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; UpdateViews(); }
        }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; UpdateViews(); }
        }

        public Shortcut Shortcut
        {
            get { return shortcut; }
            set { shortcut = value; UpdateViews(); }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; UpdateViews(); }
        }

        public ImageExt Image
        {
            get { return image; }
            set { image = value; UpdateViews(); }
        }

        public ImageList ImageList
        {
            get { return imageList; }
            set { imageList = value; UpdateViews(); }
        }

        public event EventHandler Click;

        public void PerformClick()
        {
            OnClick(EventArgs.Empty);
        }

        protected virtual void OnClick(EventArgs e)
        {
            if (Click != null)
            {
                Click(this, e);
            }
        }

        /// <summary>
        /// The entries this item shows in a menu; the manager gives the image list and the form.
        /// </summary>
        internal virtual IEnumerable<ToolStripItem> CreateMenuViews(BarManager manager, MenuNode node)
        {
            ToolStripMenuItem view = new ToolStripMenuItem();
            view.Click += delegate { PerformClick(); };
            yield return AddView(view, manager);
        }

        /// <summary>
        /// The control this item shows on a tool bar.
        /// </summary>
        internal virtual ToolStripItem CreateToolView(BarManager manager)
        {
            ToolStripButton view = new ToolStripButton();
            view.Click += delegate { PerformClick(); };
            return AddView(view, manager);
        }

        internal ToolStripItem AddView(ToolStripItem view, BarManager manager)
        {
            view.Tag = manager;
            views.RemoveAll(v => v.IsDisposed);
            views.Add(view);
            UpdateView(view);
            return view;
        }

        private void UpdateViews()
        {
            foreach (ToolStripItem view in views.ToArray())
            {
                if (!view.IsDisposed)
                {
                    UpdateView(view);
                }
            }
        }

        protected virtual void UpdateView(ToolStripItem view)
        {
            view.Text = text;
            view.ToolTipText = tooltip;
            view.Enabled = enabled;
            view.Available = visible;
            BarManager manager = view.Tag as BarManager;
            ImageList images = imageList ?? (manager == null ? null : manager.ImageList);
            view.Image = image != null ? image.Image
                : images != null && imageIndex >= 0 && imageIndex < images.Images.Count ? images.Images[imageIndex] : null;
            ToolStripMenuItem menuItem = view as ToolStripMenuItem;
            if (menuItem != null)
            {
                menuItem.Checked = isChecked;
                menuItem.ShortcutKeys = shortcut == Shortcut.None || !ToolStripManager.IsValidShortcut((Keys)shortcut) ? Keys.None : (Keys)shortcut;
                menuItem.ShortcutKeyDisplayString = ShortcutText;
            }
            ToolStripButton button = view as ToolStripButton;
            if (button != null)
            {
                button.Checked = isChecked;
                button.DisplayStyle = view.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            }
        }
    }
}
