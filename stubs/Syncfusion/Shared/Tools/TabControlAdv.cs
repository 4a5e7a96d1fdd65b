// Stand-in for Syncfusion Windows Forms Tools: TabControlAdv and TabPageAdv (Windows Forms tabs).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class TabControlAdv : TabControl, ISupportInitialize
    {
        public bool FocusOnTabClick { get; set; } = true;
        public bool VSLikeScrollButton { get; set; }
        /// <summary>
        /// Ignored here; Syncfusion draws tabs with this renderer type.
        /// </summary>
        public Type TabStyle { get; set; }

        public new TabPageAdv SelectedTab
        {
            get { return base.SelectedTab as TabPageAdv; }
            set { base.SelectedTab = value; }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class TabPageAdv : TabPage
    {
        public TabPageAdv() { }

        public TabPageAdv(string text) : base(text) { }

        public bool ThemesEnabled { get; set; }
    }

    /// <summary>A tab look (looks only).</summary>
    public class TabRenderer2D { }
}
