// Stand-in for Syncfusion Windows Forms XPMenus: ParentBarItem, a menu of bar items (a drop-down on
// a tool bar). Popup is raised just before it opens; SeparatorIndices put a line before those items.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    public class ParentBarItem : BarItem
    {
        public ParentBarItem() { }

        public ParentBarItem(string text) : base(text) { }

        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<int> SeparatorIndices { get; } = new List<int>();
        public VisualStyle Style { get; set; }

        public event EventHandler Popup;

        protected internal virtual void OnPopup(EventArgs e)
        {
            if (Popup != null)
            {
                Popup(this, e);
            }
        }

        internal override IEnumerable<ToolStripItem> CreateMenuViews(BarManager manager, MenuNode node)
        {
            ToolStripMenuItem view = new ToolStripMenuItem();
            AddView(view, manager);
            MenuNode.Fill(view.DropDownItems, node.Children, manager);
            view.DropDownOpening += delegate
            {
                foreach (ParentBarItem source in node.Sources)
                {
                    source.OnPopup(EventArgs.Empty);
                }
                MenuNode.Fill(view.DropDownItems, node.Children, manager);
            };
            yield return view;
        }

        internal override ToolStripItem CreateToolView(BarManager manager)
        {
            ToolStripDropDownButton view = new ToolStripDropDownButton();
            MenuNode node = new MenuNode(this, false);
            AddView(view, manager);
            MenuNode.Fill(view.DropDownItems, node.Children, manager);
            view.DropDownOpening += delegate
            {
                OnPopup(EventArgs.Empty);
                MenuNode.Fill(view.DropDownItems, node.Children, manager);
            };
            return view;
        }
    }

    /// <summary>
    /// One entry of a shown menu. A sub-menu can gather the items of several ParentBarItems of the
    /// same text (a child window's menu merged into the main window's).
    /// </summary>
    internal class MenuNode
    {
        public readonly BarItem Item;
        public readonly bool BeginGroup;
        public readonly List<ParentBarItem> Sources;

        public MenuNode(BarItem item, bool beginGroup)
        {
            Item = item;
            BeginGroup = beginGroup;
            ParentBarItem parent = item as ParentBarItem;
            Sources = parent == null ? null : new List<ParentBarItem> { parent };
        }

        public List<MenuNode> Children
        {
            get
            {
                List<MenuNode> children = new List<MenuNode>();
                foreach (ParentBarItem source in Sources)
                {
                    Merge(children, NodesOf(source.Items, source.SeparatorIndices));
                }
                return children;
            }
        }

        public static List<MenuNode> NodesOf(IList<BarItem> items, IList<int> separatorIndices)
        {
            List<MenuNode> nodes = new List<MenuNode>();
            for (int i = 0; i < items.Count; i++)
            {
                nodes.Add(new MenuNode(items[i], separatorIndices != null && separatorIndices.Contains(i)));
            }
            return nodes;
        }

        /// <summary>
        /// Sub-menus with the same text are joined; any other entry goes after the last entry whose
        /// MergeOrder is not above its own.
        /// </summary>
        public static void Merge(List<MenuNode> into, List<MenuNode> from)
        {
            foreach (MenuNode node in from)
            {
                MenuNode same = node.Sources == null ? null : into.Find(n => n.Sources != null && Key(n.Item) == Key(node.Item));
                if (same != null)
                {
                    same.Sources.AddRange(node.Sources);
                }
                else
                {
                    into.Insert(into.FindLastIndex(n => n.Item.MergeOrder <= node.Item.MergeOrder) + 1, node);
                }
            }
        }

        private static string Key(BarItem item)
        {
            return (item.Text ?? string.Empty).Replace("&", string.Empty).Trim().ToLowerInvariant();
        }

        public static void Fill(ToolStripItemCollection collection, List<MenuNode> nodes, BarManager manager)
        {
            List<ToolStripItem> old = new List<ToolStripItem>();
            foreach (ToolStripItem item in collection)
            {
                old.Add(item);
            }
            collection.Clear();
            old.ForEach(item => item.Dispose());
            foreach (MenuNode node in nodes)
            {
                if (node.BeginGroup && collection.Count > 0)
                {
                    collection.Add(new ToolStripSeparator());
                }
                foreach (ToolStripItem view in node.Item.CreateMenuViews(manager, node))
                {
                    collection.Add(view);
                }
            }
        }
    }
}
