// Stand-in for Syncfusion Windows Forms Tools: EditableList, a list box whose selected entry is edited
// in place in a text box (Editing, or a double click); Enter or leaving the box writes it back.
using System;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class EditableList : Panel
    {
        private readonly ListBox listBox = new ListBox();
        private readonly TextBox textBox = new TextBox();
        private readonly Button button = new Button();
        private bool editing;

        public EditableList()
        {
            listBox.DoubleClick += delegate { Editing = true; };
            listBox.DrawItem += HandleDrawItem;
            textBox.KeyDown += (sender, e) => { if (e.KeyCode == Keys.Return) { e.Handled = true; Editing = false; } };
            textBox.Leave += delegate { Editing = false; };
        }

        public ListBox ListBox
        {
            get { return listBox; }
        }

        public TextBox TextBox
        {
            get { return textBox; }
        }

        public Button Button
        {
            get { return button; }
        }

        /// <summary>
        /// Ignored in this stub, so the button never shows; Syncfusion's EditableList shows it
        /// beside the text box while editing.
        /// </summary>
        public bool WantButton { get; set; }

        public bool Editing
        {
            get { return editing; }
            set
            {
                int index = listBox.SelectedIndex;
                if (value && !editing && index >= 0)
                {
                    editing = true;
                    textBox.Bounds = listBox.RectangleToScreen(listBox.GetItemRectangle(index));
                    textBox.Location = PointToClient(textBox.Location);
                    textBox.Text = listBox.Items[index].ToString();
                    textBox.Visible = true;
                    textBox.BringToFront();
                    textBox.Focus();
                }
                else if (!value && editing)
                {
                    editing = false;
                    if (index >= 0)
                    {
                        listBox.Items[index] = textBox.Text;
                    }
                    textBox.Visible = false;
                }
            }
        }

        private void HandleDrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                TextRenderer.DrawText(e.Graphics, listBox.Items[e.Index].ToString(), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
            e.DrawFocusRectangle();
        }
    }
}
