// Stand-in for Syncfusion Windows Forms XPMenus: Bar, a row of bar items shown as the window's menu
// (BarStyle.IsMainMenu) or as a tool bar.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    [Flags]
    public enum BarStyle
    {
        None = 0,
        AllowQuickCustomizing = 1,
        IsMainMenu = 2,
        UseWholeRow = 8,
        Visible = 16,
        RotateWhenVertical = 32,
        IDE = 64,
        Default = AllowQuickCustomizing | Visible | RotateWhenVertical
    }

    public class Bar
    {
        public Bar(BarManager manager, string barName)
        {
            Manager = manager;
            BarName = barName;
            Caption = barName;
        }

        public Bar(BarManager manager, string barName, BarStyle barStyle, string caption, ImageList imageList)
            : this(manager, barName)
        {
            BarStyle = barStyle;
            Caption = caption ?? barName;
        }

        public BarManager Manager { get; set; }
        public string BarName { get; set; }
        public string Caption { get; set; }
        public BarStyle BarStyle { get; set; } = BarStyle.Default;
        public int MenuItemMergeOrder { get; set; }
        public List<BarItem> Items { get; } = new List<BarItem>();

        internal bool IsMainMenu
        {
            get { return (BarStyle & BarStyle.IsMainMenu) != 0; }
        }

        internal ToolStrip CreateToolStrip(BarManager manager)
        {
            ToolStrip strip = new BarToolStrip();
            strip.Text = Caption;
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.Dock = DockStyle.None;
            strip.AutoSize = true;
            foreach (BarItem item in Items)
            {
                strip.Items.Add(item.CreateToolView(manager));
            }
            return strip;
        }
    }

    /// <summary>
    /// A tool bar: it takes an item's mnemonic only while Alt is held.
    /// </summary>
    internal class BarToolStrip : ToolStrip
    {
        protected override bool ProcessMnemonic(char charCode)
        {
            return (ModifierKeys & Keys.Alt) != 0 && base.ProcessMnemonic(charCode);
        }
    }
}
