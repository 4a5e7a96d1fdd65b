// Stand-in for Syncfusion Windows Forms Tools: DockingManager. Each control enabled for docking is
// shown in a captioned panel (its dock label, a close button) in a dock area at the right edge of the
// host control; the visible panels share the area's height. DockVisibilityChanged is raised on every
// change of a panel's visibility, NewDockStateEndLoad once when the host form has loaded.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class DockingManager : Component, ISupportInitialize
    {
        private readonly List<DockPanel> panels = new List<DockPanel>();
        private readonly Dictionary<Control, string> labels = new Dictionary<Control, string>();
        private Panel dockArea;
        private Control hostControl;

        public DockingManager() { }

        public DockingManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public CaptionButtonsCollection CaptionButtons { get; } = new CaptionButtonsCollection();
        public MemoryStream DockLayoutStream { get; set; }
        public bool ForwardMenuShortcuts { get; set; }
        /// <summary>
        /// Only stored in this stub; in Syncfusion, true makes the manager save and restore the
        /// dock layout.
        /// </summary>
        public bool PersistState { get; set; }
        public bool ThemesEnabled { get; set; }

        public event DockVisibilityChangedEventHandler DockVisibilityChanged;
        public event EventHandler NewDockStateEndLoad;

        public Control HostControl
        {
            get { return hostControl; }
            set
            {
                hostControl = value;
                Form form = value as Form;
                if (form != null)
                {
                    form.Load += delegate { if (NewDockStateEndLoad != null) NewDockStateEndLoad(this, EventArgs.Empty); };
                }
            }
        }

        public void BeginInit() { }

        public void EndInit() { }

        public void SetEnableDocking(Control control, bool enable)
        {
            DockPanel panel = Find(control);
            if (enable && panel == null)
            {
                panel = new DockPanel(this, control);
                panels.Add(panel);
                DockArea.Controls.Add(panel);
                LayoutDockArea();
            }
            else if (!enable && panel != null)
            {
                panels.Remove(panel);
                panel.Controls.Remove(control);
                panel.Dispose();
                LayoutDockArea();
            }
        }

        public void SetDockLabel(Control control, string label)
        {
            labels[control] = label;
            DockPanel panel = Find(control);
            if (panel != null)
            {
                panel.Caption.Text = label;
            }
        }

        /// <summary>
        /// Both arguments are ignored in this stub; Syncfusion's DockingManager shows the given
        /// caption buttons on that control's dock panel.
        /// </summary>
        public void SetCustomCaptionButtons(Control control, CaptionButtonsCollection buttons) { }

        /// <summary>
        /// Whether the control's dock panel shows; false for a control not enabled for docking.
        /// </summary>
        public bool GetDockVisibility(Control control)
        {
            DockPanel panel = Find(control);
            return panel != null && panel.Shown;
        }

        public void SetDockVisibility(Control control, bool visible)
        {
            DockPanel panel = Find(control);
            if (panel != null && panel.Shown != visible)
            {
                panel.Shown = visible;
                panel.Visible = visible;
                LayoutDockArea();
                if (DockVisibilityChanged != null)
                {
                    DockVisibilityChanged(this, new DockVisibilityChangedEventArgs(control));
                }
            }
        }

        private DockPanel Find(Control control)
        {
            return panels.Find(p => p.Client == control);
        }

        /// <summary>
        /// The area at the right edge of the host, docked inside the host's tool bars and outside
        /// its fill-docked client (an MDI client).
        /// </summary>
        private Panel DockArea
        {
            get
            {
                if (dockArea == null)
                {
                    dockArea = new Panel();
                    dockArea.Dock = DockStyle.Right;
                    dockArea.Width = 210;
                    Splitter splitter = new Splitter();
                    splitter.Dock = DockStyle.Right;
                    hostControl.Controls.Add(splitter);
                    hostControl.Controls.Add(dockArea);
                    hostControl.Controls.SetChildIndex(dockArea, 0);
                    hostControl.Controls.SetChildIndex(splitter, 0);
                    foreach (Control child in hostControl.Controls)
                    {
                        if (child.Dock == DockStyle.Fill)
                        {
                            child.BringToFront();
                        }
                    }
                    dockArea.Resize += delegate { LayoutDockArea(); };
                    dockArea.Tag = splitter;
                }
                return dockArea;
            }
        }

        private void LayoutDockArea()
        {
            List<DockPanel> shown = panels.FindAll(p => p.Shown);
            dockArea.Visible = shown.Count > 0;
            ((Control)dockArea.Tag).Visible = shown.Count > 0;
            int y = 0;
            for (int i = 0; i < shown.Count; i++)
            {
                int height = (dockArea.ClientSize.Height - y) / (shown.Count - i);
                shown[i].SetBounds(0, y, dockArea.ClientSize.Width, height);
                shown[i].Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
                y += height;
            }
        }

        private class DockPanel : Panel
        {
            public readonly Control Client;
            public readonly Label Caption = new Label();
            public bool Shown = true;

            public DockPanel(DockingManager manager, Control client)
            {
                Client = client;
                BorderStyle = BorderStyle.FixedSingle;
                Button close = new Button();
                close.Text = "x";
                close.FlatStyle = FlatStyle.Flat;
                close.Dock = DockStyle.Right;
                close.Width = 18;
                close.Click += delegate { manager.SetDockVisibility(client, false); };
                Caption.Dock = DockStyle.Top;
                Caption.Height = 18;
                Caption.BackColor = SystemColors.ActiveCaption;
                Caption.ForeColor = SystemColors.ActiveCaptionText;
                string label;
                Caption.Text = manager.labels.TryGetValue(client, out label) ? label : client.Text;
                Caption.Controls.Add(close);
                client.Dock = DockStyle.Fill;
                Controls.Add(client);
                Controls.Add(Caption);
            }
        }
    }

    public class DockVisibilityChangedEventArgs : EventArgs
    {
        public DockVisibilityChangedEventArgs(Control control)
        {
            Control = control;
        }

        public Control Control { get; }
    }

    public delegate void DockVisibilityChangedEventHandler(object sender, DockVisibilityChangedEventArgs arg);

    public enum CaptionButtonType { Close, Pin, Menu, Maximize, Restore }

    /// <summary>A button on a dock panel's caption (looks only: every panel has a close button).</summary>
    public class CaptionButton
    {
        public CaptionButton(CaptionButtonType type, string name)
        {
            Type = type;
            Name = name;
        }

        public CaptionButtonType Type { get; }
        public string Name { get; }
    }

    public class CaptionButtonsCollection : List<CaptionButton>
    {
        public void MergeWith(CaptionButtonsCollection buttons, bool replace)
        {
            foreach (CaptionButton button in buttons)
            {
                if (replace || !Exists(b => b.Type == button.Type))
                {
                    RemoveAll(b => b.Type == button.Type);
                    Add(button);
                }
            }
        }
    }
}
