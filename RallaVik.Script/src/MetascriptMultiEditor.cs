using System;
using System.ComponentModel;
using System.Windows.Forms;
using RallaVik.Data;

namespace RallaVik.Script
{
    /// <summary>
    /// A MetascriptEditor for all the Metascript properties of one object: a list on the left
    /// picks the script being edited.
    /// </summary>
    public class MetascriptMultiEditor : MetascriptEditor
    {
        private ListBox scriptList;
        private object editedInstance;

        /// <summary>
        /// Occurs when any multi editor saves a script into its object; the editor is the sender.
        /// </summary>
        public static event EventHandler Saved;

        public MetascriptMultiEditor()
        {
            scriptList = new ListBox();
            scriptList.Dock = DockStyle.Left;
            scriptList.Width = 160;
            scriptList.DisplayMember = "DisplayName";
            scriptList.SelectedIndexChanged += new EventHandler(HandleScriptSelected);
            Controls.Add(scriptList);
            // The edit control is created now and brought to the front, so it fills the room the
            // list leaves.
            EditControl.BringToFront();
            MetascriptSaved += new EventHandler(HandleScriptSaved);
        }

        public IRallaVikConnectionHost ConnectionHost
        {
            get { return EditControl.ConnectionHost; }
            set { EditControl.ConnectionHost = value; }
        }

        /// <summary>
        /// Lists the Metascript properties of the instance; ShowScript picks one.
        /// </summary>
        public void Edit(object instance)
        {
            editedInstance = instance;
            scriptList.Items.Clear();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(instance))
            {
                if (property.PropertyType == typeof(Metascript))
                    scriptList.Items.Add(property);
            }
        }

        /// <summary>
        /// Edits the script of the listed property of the same name.
        /// </summary>
        public void ShowScript(PropertyDescriptor property)
        {
            foreach (PropertyDescriptor listed in scriptList.Items)
            {
                if (listed.Name == property.Name)
                    scriptList.SelectedItem = listed;
            }
        }

        private void HandleScriptSelected(object sender, EventArgs e)
        {
            // The script being left is offered for saving first; Cancel keeps it in the editor.
            if (EditControl.SaveChanges())
            {
                PropertyDescriptor property = (PropertyDescriptor)scriptList.SelectedItem;
                Edit(editedInstance, property);
                Text = property.DisplayName;
            }
        }

        private void HandleScriptSaved(object sender, EventArgs e)
        {
            if (Saved != null)
                Saved(this, e);
        }
    }
}
