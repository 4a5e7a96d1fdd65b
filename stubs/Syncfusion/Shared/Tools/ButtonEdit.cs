// Stand-in for Syncfusion Windows Forms Tools: ButtonEdit, a text box with buttons beside it;
// a click on one raises ButtonClicked.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class ButtonEdit : Panel, ISupportInitialize
    {
        private readonly TextBox textBox = new TextBox();

        public ButtonEdit()
        {
            textBox.Dock = DockStyle.Fill;
            textBox.TextChanged += delegate { OnTextChanged(EventArgs.Empty); };
            textBox.Validating += delegate(object sender, CancelEventArgs e) { OnValidating(e); };
            Controls.Add(textBox);
            ControlAdded += HandleControlAdded;
        }

        public TextBox TextBox
        {
            get { return textBox; }
        }

        /// <summary>
        /// Buttons in this list are not shown in this stub, and only buttons added to Controls
        /// raise ButtonClicked. Syncfusion's ButtonEdit shows the buttons of this collection.
        /// </summary>
        public List<ButtonEditChildButton> Buttons { get; } = new List<ButtonEditChildButton>();
        public bool UseVisualStyle { get; set; }

        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        public int SelectionStart
        {
            get { return textBox.SelectionStart; }
            set { textBox.SelectionStart = value; }
        }

        public int SelectionLength
        {
            get { return textBox.SelectionLength; }
            set { textBox.SelectionLength = value; }
        }

        public event ButtonClickedEventHandler ButtonClicked;

        private void HandleControlAdded(object sender, ControlEventArgs e)
        {
            ButtonEditChildButton button = e.Control as ButtonEditChildButton;
            if (button != null)
            {
                button.Dock = DockStyle.Right;
                button.Width = button.PreferredWidth;
                button.Click += delegate
                {
                    if (ButtonClicked != null)
                    {
                        ButtonClicked(this, new ButtonClickedEventArgs(button));
                    }
                };
                textBox.BringToFront();
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public enum ButtonTypes { Normal, Browse, DropDown, Left, Right, Up, Down }

    public class ButtonEditChildButton : Button
    {
        private ButtonTypes buttonType;

        public int PreferredWidth { get; set; } = 20;
        public Color ComboEditBackColor { get; set; }

        public ButtonTypes ButtonType
        {
            get { return buttonType; }
            set
            {
                buttonType = value;
                Text = value == ButtonTypes.Browse ? "..." : value == ButtonTypes.DropDown ? "v" : string.Empty;
            }
        }
    }

    public class ButtonClickedEventArgs : EventArgs
    {
        public ButtonClickedEventArgs(ButtonEditChildButton button)
        {
            Button = button;
        }

        public ButtonEditChildButton Button { get; }
    }

    public delegate void ButtonClickedEventHandler(object sender, ButtonClickedEventArgs args);
}
