using System;
using System.Drawing;
using System.Windows.Forms;

namespace RallaVik.Script
{
    /// <summary>
    /// The modeless Find and Find and Replace window of a MetascriptEditControl; the replace row
    /// and buttons show only for Find and Replace. Results are told in its status line.
    /// </summary>
    internal class FindReplaceForm : Form
    {
        /// <summary>
        /// Shared with the button handlers; Open uses it to find the owner window for Show.
        /// </summary>
        private MetascriptEditControl editControl;
        internal TextBox findTextBox = new TextBox();
        internal TextBox replaceTextBox = new TextBox();
        internal CheckBox matchCaseCheckBox = new CheckBox();
        internal Button findNextButton = new Button();
        internal Button replaceButton = new Button();
        internal Button replaceAllButton = new Button();
        internal Label statusLabel = new Label();
        private Label replaceLabel = new Label();

        public FindReplaceForm(MetascriptEditControl editControl)
        {
            this.editControl = editControl;
            Label findLabel = new Label();
            findLabel.Text = "Find what:";
            findLabel.SetBounds(8, 11, 80, 20);
            findTextBox.SetBounds(90, 8, 200, 20);
            replaceLabel.Text = "Replace with:";
            replaceLabel.SetBounds(8, 39, 80, 20);
            replaceTextBox.SetBounds(90, 36, 200, 20);
            matchCaseCheckBox.Text = "Match case";
            matchCaseCheckBox.SetBounds(8, 64, 120, 20);
            statusLabel.SetBounds(8, 90, 282, 20);
            findNextButton.Text = "Find Next";
            findNextButton.SetBounds(300, 6, 90, 24);
            // Success clears the status line, so a stale "Not found." never survives a later hit.
            findNextButton.Click += delegate { Report(editControl.FindNext(findTextBox.Text, matchCaseCheckBox.Checked) ? string.Empty : "Not found."); };
            replaceButton.Text = "Replace";
            replaceButton.SetBounds(300, 34, 90, 24);
            replaceButton.Click += delegate { Report(editControl.Replace(findTextBox.Text, replaceTextBox.Text, matchCaseCheckBox.Checked) ? string.Empty : "Not found."); };
            replaceAllButton.Text = "Replace All";
            replaceAllButton.SetBounds(300, 62, 90, 24);
            // ReplaceAll returns a count, so the status reads, for example, "3 replaced." and
            // never "Not found.".
            replaceAllButton.Click += delegate { Report(editControl.ReplaceAll(findTextBox.Text, replaceTextBox.Text, matchCaseCheckBox.Checked) + " replaced."); };
            Controls.AddRange(new Control[] { findLabel, findTextBox, replaceLabel, replaceTextBox, matchCaseCheckBox,
                statusLabel, findNextButton, replaceButton, replaceAllButton });
            // Enter in the form runs Find Next.
            AcceptButton = findNextButton;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 116);
        }

        private void Report(string status)
        {
            statusLabel.Text = status;
        }

        /// <summary>
        /// Shows the window for Find, or for Find and Replace, starting from the given text.
        /// </summary>
        public void Open(bool replace, string find)
        {
            // The window is reused for both modes, so every replace-only control is shown or
            // hidden on each call.
            Text = replace ? "Find and Replace" : "Find";
            replaceLabel.Visible = replace;
            replaceTextBox.Visible = replace;
            replaceButton.Visible = replace;
            replaceAllButton.Visible = replace;
            // Only non-empty, single-line text replaces the box; otherwise the previous search
            // text stays.
            if (find.Length > 0 && find.IndexOf('\n') < 0)
                findTextBox.Text = find;
            statusLabel.Text = string.Empty;
            // Show runs only while hidden; a later Open just brings the open window forward with
            // Activate.
            if (!Visible)
                Show(editControl.FindForm());
            Activate();
        }
    }
}
