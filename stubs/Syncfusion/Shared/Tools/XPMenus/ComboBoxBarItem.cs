// Stand-in for Syncfusion Windows Forms XPMenus: ComboBoxBarItem, a combo box on a bar. Setting
// TextBoxValue, or the user choosing or typing a value, raises PropertyChanged("TextBoxValue").
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.ComponentModel;

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    public class ComboBoxBarItem : BarItem, ISupportInitialize
    {
        private string textBoxValue = string.Empty;

        public StringCollection ChoiceList { get; } = new StringCollection();
        public bool Editable { get; set; } = true;
        public int MaxDropDownItems { get; set; } = 8;
        public int MinWidth { get; set; } = 75;

        public string TextBoxValue
        {
            get { return textBoxValue; }
            set
            {
                string old = textBoxValue;
                textBoxValue = value ?? string.Empty;
                foreach (ToolStripComboBox box in boxes)
                {
                    if (!box.IsDisposed && box.Text != textBoxValue)
                    {
                        box.Text = textBoxValue;
                    }
                }
                if (old != textBoxValue && PropertyChanged != null)
                {
                    PropertyChanged(this, new SyncfusionPropertyChangedEventArgs("TextBoxValue", old, textBoxValue));
                }
            }
        }

        public event SyncfusionPropertyChangedEventHandler PropertyChanged;

        private readonly List<ToolStripComboBox> boxes = new List<ToolStripComboBox>();

        internal override IEnumerable<ToolStripItem> CreateMenuViews(BarManager manager, MenuNode node)
        {
            yield return CreateToolView(manager);
        }

        internal override ToolStripItem CreateToolView(BarManager manager)
        {
            ToolStripComboBox box = new ToolStripComboBox();
            box.DropDownStyle = Editable ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            box.MaxDropDownItems = MaxDropDownItems;
            box.AutoSize = false;
            box.Width = MinWidth;
            foreach (string choice in ChoiceList)
            {
                box.Items.Add(choice);
            }
            box.Text = textBoxValue;
            box.SelectedIndexChanged += delegate { TextBoxValue = box.Text; };
            box.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Return) { TextBoxValue = box.Text; OnClick(EventArgs.Empty); } };
            box.Leave += delegate { TextBoxValue = box.Text; };
            boxes.RemoveAll(b => b.IsDisposed);
            boxes.Add(box);
            AddView(box, manager);
            return box;
        }

        protected override void UpdateView(ToolStripItem view)
        {
            view.ToolTipText = Tooltip;
            view.Enabled = Enabled;
            view.Available = Visible;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
