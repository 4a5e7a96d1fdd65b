// Stand-in for Syncfusion Windows Forms Tools: AutoComplete, which remembers the entries typed into
// its text boxes, one list per category kept in the AppStateSerializer store, and suggests the
// matching ones in a list under the text box while typing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syncfusion.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Tools
{
    public enum AutoCompleteModes
    {
        AutoSuggest
    }

    public delegate void AutoCompleteItemEventHandler(object sender, AutoCompleteItemEventArgs args);

    public class AutoCompleteItemEventArgs : EventArgs
    {
    }

    public class AutoComplete : Component, ISupportInitialize
    {
        private readonly List<Control> controls = new List<Control>();
        private Form parentForm;
        private ListBox suggestions;
        private Control suggestingFor;
        private bool picking;

        public string AccessibleDescription { get; set; }
        public string AccessibleName { get; set; }
        public AccessibleRole AccessibleRole { get; set; }
        public bool AdjustHeightToItemCount { get; set; }
        /// <summary>
        /// AllowListDelete, ShowCloseButton and ShowGripper are only stored in this stub.
        /// Syncfusion's popup uses them to let entries be deleted and to show a close button and
        /// gripper.
        /// </summary>
        public bool AllowListDelete { get; set; }
        public bool AutoAddItem { get; set; }
        public bool AutoSerialize { get; set; }
        public bool CaseSensitive { get; set; }
        public bool IgnoreCase { get; set; }
        public int PreferredHeight { get; set; }
        public int SelectedIndex { get; set; }
        public string SelectedValue { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool ShowGripper { get; set; }

        /// <summary>
        /// The entries of one category are shared by every AutoComplete of that category.
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// Column settings are ignored in this stub, which shows one plain string per entry.
        /// Syncfusion's drop-down can show several columns.
        /// </summary>
        public List<AutoCompleteDataColumnInfo> Columns { get; } = new List<AutoCompleteDataColumnInfo>();

        /// <summary>
        /// The remembered entries, most recent first; null until loaded or set.
        /// </summary>
        public List<string> TableData { get; private set; }

        /// <summary>
        /// When the parent form closes, the text of each text box is remembered.
        /// </summary>
        public Form ParentForm
        {
            get { return parentForm; }
            set
            {
                parentForm = value;
                parentForm.FormClosed += HandleParentFormClosed;
            }
        }

        /// <summary>
        /// An entry was moved to with the arrow keys; the text box shows it.
        /// </summary>
        public event AutoCompleteItemEventHandler AutoCompleteItemBrowsed;

        /// <summary>
        /// An entry was picked with Enter or a click; the text box shows it.
        /// </summary>
        public event AutoCompleteItemEventHandler AutoCompleteItemSelected;

        public event PopupClosedEventHandler DropDownClosed;

        private string StateKey
        {
            get { return "AutoComplete." + CategoryName; }
        }

        public void SetAutoComplete(Control control, AutoCompleteModes mode)
        {
            controls.Add(control);
            control.TextChanged += HandleTextChanged;
            control.KeyDown += HandleKeyDown;
            control.Leave += delegate { CloseSuggestions(PopupCloseType.Canceled); };
        }

        public void LoadCurrentState()
        {
            TableData = AppStateSerializer.GetSingleton().DeserializeObject(StateKey) as List<string>;
        }

        public void SetTableData()
        {
            TableData = new List<string>();
        }

        public bool IsDropDownShowing()
        {
            return suggestions != null && suggestions.Visible;
        }

        private void HandleTextChanged(object sender, EventArgs e)
        {
            if (picking)
                return;
            Control control = (Control)sender;
            StringComparison comparison = IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            List<string> matches = new List<string>();
            if (TableData != null && control.Text.Length > 0)
                matches = TableData.FindAll(entry => entry.StartsWith(control.Text, comparison));
            if (matches.Count == 0)
            {
                CloseSuggestions(PopupCloseType.Canceled);
                return;
            }
            ShowSuggestions(control, matches);
        }

        private void ShowSuggestions(Control control, List<string> matches)
        {
            Form form = control.FindForm();
            if (suggestions == null)
            {
                suggestions = new ListBox();
                suggestions.IntegralHeight = false;
                suggestions.MouseClick += delegate { Pick(PopupCloseType.Done); };
            }
            if (suggestions.Parent != form)
                form.Controls.Add(suggestions);
            suggestingFor = control;
            suggestions.Items.Clear();
            suggestions.Items.AddRange(matches.ToArray());
            Point below = form.PointToClient(control.PointToScreen(new Point(0, control.Height)));
            int height = Math.Min(PreferredHeight > 0 ? PreferredHeight : 200, suggestions.ItemHeight * matches.Count + 4);
            suggestions.Bounds = new Rectangle(below, new Size(control.Width, height));
            suggestions.Visible = true;
            suggestions.BringToFront();
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (!IsDropDownShowing())
                return;
            switch (e.KeyCode)
            {
                case Keys.Down:
                case Keys.Up:
                    int step = e.KeyCode == Keys.Down ? 1 : -1;
                    int index = Math.Max(0, Math.Min(suggestions.Items.Count - 1, suggestions.SelectedIndex + step));
                    suggestions.SelectedIndex = index;
                    ShowPick();
                    if (AutoCompleteItemBrowsed != null)
                        AutoCompleteItemBrowsed(this, new AutoCompleteItemEventArgs());
                    e.Handled = true;
                    break;
                case Keys.Return:
                    if (suggestions.SelectedIndex >= 0)
                    {
                        Pick(PopupCloseType.Done);
                        e.Handled = true;
                    }
                    break;
                case Keys.Escape:
                    CloseSuggestions(PopupCloseType.Canceled);
                    e.Handled = true;
                    break;
            }
        }

        private void ShowPick()
        {
            picking = true;
            suggestingFor.Text = (string)suggestions.SelectedItem;
            picking = false;
        }

        private void Pick(PopupCloseType closeType)
        {
            if (suggestions.SelectedIndex < 0)
                return;
            ShowPick();
            CloseSuggestions(closeType);
            if (AutoCompleteItemSelected != null)
                AutoCompleteItemSelected(this, new AutoCompleteItemEventArgs());
        }

        private void CloseSuggestions(PopupCloseType closeType)
        {
            if (!IsDropDownShowing())
                return;
            suggestions.Visible = false;
            if (DropDownClosed != null)
                DropDownClosed(this, new PopupClosedEventArgs(closeType));
        }

        private void HandleParentFormClosed(object sender, FormClosedEventArgs e)
        {
            if (!AutoAddItem)
                return;
            if (TableData == null)
                SetTableData();
            foreach (Control control in controls)
            {
                string text = control.Text.Trim();
                if (text.Length == 0)
                    continue;
                TableData.Remove(text);
                TableData.Insert(0, text);
            }
            if (AutoSerialize)
                AppStateSerializer.GetSingleton().SerializeObject(StateKey, TableData);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
