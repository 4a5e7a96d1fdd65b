// Stand-in for DataDynamics ActiveReports: the designer's dialogs for page setup, report settings
// and the order of groups.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Design
{
    internal class SettingsForm : Form
    {
        private SettingsForm(string title, Control content)
        {
            Text = title;
            ClientSize = new Size(360, 320);
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 34;
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            content.Dock = DockStyle.Fill;
            Controls.Add(content);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Edits the object's properties in a grid; true on OK.
        /// </summary>
        public static bool Edit(string title, object settings)
        {
            PropertyGrid grid = new PropertyGrid();
            grid.SelectedObject = settings;
            using (SettingsForm form = new SettingsForm(title, grid))
            {
                return form.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// Lists the group headers outermost first; Move Up moves the chosen group out one level.
        /// On OK the headers and their footers (in mirrored order) take the new order.
        /// </summary>
        public static bool ReorderGroups(SectionCollection sections)
        {
            Section[] headers = sections.Where(s => s.Type == SectionType.GroupHeader).ToArray();
            Section[] footers = sections.Where(s => s.Type == SectionType.GroupFooter).Reverse().ToArray();
            ListBox list = new ListBox();
            list.Items.AddRange(headers);
            Button up = new Button();
            up.Text = "Move Up";
            up.Dock = DockStyle.Right;
            up.Click += (s, e) =>
            {
                int index = list.SelectedIndex;
                if (index > 0)
                {
                    object item = list.Items[index];
                    list.Items.RemoveAt(index);
                    list.Items.Insert(index - 1, item);
                    list.SelectedIndex = index - 1;
                }
            };
            Panel panel = new Panel();
            list.Dock = DockStyle.Fill;
            panel.Controls.Add(list);
            panel.Controls.Add(up);
            using (SettingsForm form = new SettingsForm("Reorder Groups", panel))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
            }
            int[] headerSlots = headers.Select(sections.IndexOf).ToArray();
            int[] footerSlots = footers.Select(sections.IndexOf).Reverse().ToArray();
            for (int i = 0; i < list.Items.Count; i++)
            {
                Section header = (Section)list.Items[i];
                int old = System.Array.IndexOf(headers, header);
                sections[headerSlots[i]] = header;
                if (old < footers.Length && i < footerSlots.Length)
                {
                    sections[footerSlots[footerSlots.Length - 1 - i]] = footers[old];
                }
            }
            return true;
        }
    }
}
