// Stand-in for Syncfusion Windows Forms XPMenus: the bar managers. A BarManager shows its main bar
// as the form's menu and its other visible bars as tool bars. A MainFrameBarManager also shows, while
// an MDI child of a registered type is active, the bars of that child's ChildFrameBarManager: the
// child's menus merged into the main menu and its tool bars beside the main ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Syncfusion.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    public class BarManager : Component, ISupportInitialize
    {
        private MenuStrip menuStrip;
        private FlowLayoutPanel toolBarPanel;

        public BarManager() { }

        public BarManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public StringCollection Categories { get; } = new StringCollection();
        public ImageList ImageList { get; set; }
        public ImageList LargeImageList { get; set; }
        public System.Windows.Forms.Form Form { get; set; }
        public string FormName { get; set; }
        public string CurrentBaseFormType { get; set; }
        public MemoryStream BarPositionInfo { get; set; }
        public bool ResetCustomization { get; set; }
        public Font Font { get; set; }
        public VisualStyle Style { get; set; }

        public void BeginInit() { }

        public virtual void EndInit() { }

        /// <summary>
        /// The menu strip the bars are shown in, once shown.
        /// </summary>
        public MenuStrip MainMenuStrip
        {
            get { return menuStrip; }
        }

        public void RemoveReferencesToBarItem(BarItem item)
        {
            Items.Remove(item);
            foreach (Bar bar in Bars)
            {
                bar.Items.Remove(item);
            }
            foreach (BarItem each in Items)
            {
                ParentBarItem parent = each as ParentBarItem;
                if (parent != null)
                {
                    parent.Items.Remove(item);
                }
            }
            RefreshBars();
        }

        /// <summary>
        /// Stores each bar's style (whether it shows) under the form's name.
        /// </summary>
        public void SaveBarState(AppStateSerializer serializer)
        {
            Hashtable state = new Hashtable();
            foreach (Bar bar in Bars)
            {
                state[bar.BarName] = bar.BarStyle;
            }
            serializer.SerializeObject(StateKey, state, true);
        }

        public void LoadBarState(AppStateSerializer serializer)
        {
            Hashtable state = serializer.DeserializeObject(StateKey) as Hashtable;
            if (state != null)
            {
                foreach (Bar bar in Bars)
                {
                    if (state.ContainsKey(bar.BarName))
                    {
                        bar.BarStyle = (BarStyle)state[bar.BarName];
                    }
                }
                RefreshBars();
            }
        }

        private string StateKey
        {
            get { return "BarManager." + (FormName ?? (Form == null ? string.Empty : Form.Name)); }
        }

        /// <summary>
        /// The bars shown with this manager's own: those of the active child window.
        /// </summary>
        internal virtual BarManager MergedManager
        {
            get { return null; }
        }

        /// <summary>
        /// Puts the menu strip and the tool bar row on the form, above the controls docked so far.
        /// </summary>
        internal void ShowBars()
        {
            if (menuStrip != null || Form == null)
            {
                return;
            }
            toolBarPanel = new FlowLayoutPanel();
            toolBarPanel.Dock = DockStyle.Top;
            toolBarPanel.AutoSize = true;
            toolBarPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            menuStrip = new BarMenuStrip();
            menuStrip.Dock = DockStyle.Top;
            Form.Controls.Add(toolBarPanel);
            Form.Controls.Add(menuStrip);
            Form.MainMenuStrip = menuStrip;
            RefreshBars();
        }

        /// <summary>
        /// Rebuilds the shown menu and tool bars from the bars and items as they are now.
        /// </summary>
        internal void RefreshBars()
        {
            if (menuStrip == null)
            {
                return;
            }
            BarManager merged = MergedManager;
            List<MenuNode> menu = new List<MenuNode>();
            List<Bar> toolBars = new List<Bar>();
            foreach (BarManager manager in merged == null ? new[] { this } : new[] { this, merged })
            {
                foreach (Bar bar in manager.Bars)
                {
                    if (bar.IsMainMenu)
                    {
                        MenuNode.Merge(menu, MenuNode.NodesOf(bar.Items, null));
                    }
                    else if ((bar.BarStyle & BarStyle.Visible) != 0)
                    {
                        toolBars.Add(bar);
                    }
                }
            }
            menuStrip.SuspendLayout();
            MenuNode.Fill(menuStrip.Items, menu, this);
            menuStrip.ResumeLayout();
            toolBarPanel.SuspendLayout();
            while (toolBarPanel.Controls.Count > 0)
            {
                toolBarPanel.Controls[0].Dispose();
            }
            foreach (Bar bar in toolBars)
            {
                toolBarPanel.Controls.Add(bar.CreateToolStrip(bar.Manager ?? this));
            }
            toolBarPanel.Visible = toolBars.Count > 0;
            toolBarPanel.ResumeLayout();
        }
    }

    /// <summary>
    /// The menu bar: it takes an item's mnemonic only while Alt is held or one of its menus is open,
    /// so that plain letters reach the focused control.
    /// </summary>
    internal class BarMenuStrip : MenuStrip
    {
        protected override bool ProcessMnemonic(char charCode)
        {
            bool active = (ModifierKeys & Keys.Alt) != 0;
            foreach (ToolStripItem item in Items)
            {
                active |= item.Pressed;
            }
            return active && base.ProcessMnemonic(charCode);
        }
    }

    public class MainFrameBarManager : BarManager
    {
        private readonly List<Type> mdiChildTypes = new List<Type>();
        private BarManager merged;

        public MainFrameBarManager(System.Windows.Forms.Form form)
        {
            Form = form;
            form.MdiChildActivate += HandleMdiChildActivate;
        }

        public MainFrameBarManager(IContainer container, System.Windows.Forms.Form form) : this(form)
        {
            container.Add(this);
        }

        /// <summary>
        /// MDI children of these types (or derived ones) have their bars merged while active.
        /// </summary>
        public void RegisterMdiChildTypes(params Type[] types)
        {
            mdiChildTypes.AddRange(types);
        }

        public override void EndInit()
        {
            ShowBars();
        }

        internal override BarManager MergedManager
        {
            get { return merged; }
        }

        private void HandleMdiChildActivate(object sender, EventArgs e)
        {
            System.Windows.Forms.Form child = Form.ActiveMdiChild;
            BarManager childManager = null;
            if (child != null && !child.IsDisposed && mdiChildTypes.Exists(t => t.IsInstanceOfType(child)))
            {
                childManager = ChildFrameBarManager.Find(child);
            }
            if (childManager != merged)
            {
                merged = childManager;
                if (child != null)
                {
                    child.FormClosed -= HandleChildClosed;
                    child.FormClosed += HandleChildClosed;
                }
                RefreshBars();
            }
        }

        private void HandleChildClosed(object sender, FormClosedEventArgs e)
        {
            if (merged != null && merged.Form == sender)
            {
                merged = null;
                RefreshBars();
            }
        }
    }

    public class ChildFrameBarManager : BarManager
    {
        private static readonly Dictionary<System.Windows.Forms.Form, ChildFrameBarManager> managers = new Dictionary<System.Windows.Forms.Form, ChildFrameBarManager>();

        public ChildFrameBarManager(System.Windows.Forms.Form form)
        {
            Form = form;
            managers[form] = this;
            form.Disposed += delegate { managers.Remove(form); };
            // A child shown on its own, not in an MDI parent, shows its bars itself.
            form.Load += delegate { if (form.MdiParent == null) ShowBars(); };
        }

        public ChildFrameBarManager(IContainer container, System.Windows.Forms.Form form) : this(form)
        {
            container.Add(this);
        }

        internal static ChildFrameBarManager Find(System.Windows.Forms.Form form)
        {
            ChildFrameBarManager manager;
            return managers.TryGetValue(form, out manager) ? manager : null;
        }
    }
}
