using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using RallaVik.Script;
using RallaVik.Windows;

namespace RallaVik.Reports
{
    /// <summary>
    /// Edits a report's data source: the server host name and port, the query script, the title of
    /// the parameter entry form and the report parameters.
    /// </summary>
    public class DataSourceForm : Form
    {
        private readonly ReportTemplate report;
        /// <summary>
        /// Clones of the report's parameters; they replace the report's own only on OK.
        /// </summary>
        private readonly ArrayList parameters = new ArrayList();
        private Control defaultValueControl;

        private System.Windows.Forms.Label hostNameLabel;
        private System.Windows.Forms.TextBox hostNameBox;
        private System.Windows.Forms.Label portLabel;
        private System.Windows.Forms.NumericUpDown portBox;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.TextBox titleBox;
        private System.Windows.Forms.Label queryScriptLabel;
        private RallaVik.Script.MetascriptEditControl queryScriptEditor;
        private System.Windows.Forms.GroupBox parametersGroup;
        private System.Windows.Forms.ListBox parameterList;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.TextBox nameBox;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.TextBox promptBox;
        private System.Windows.Forms.Label typeLabel;
        private RallaVik.Windows.EnumComboBox typeBox;
        private System.Windows.Forms.Label formatLabel;
        private System.Windows.Forms.TextBox formatBox;
        private System.Windows.Forms.Label defaultLabel;
        private System.Windows.Forms.Button okayButton;
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// Constructs a data source form for the report.
        /// </summary>
        public DataSourceForm(ReportTemplate report)
        {
            InitializeComponent();
            this.report = report;
            this.hostNameBox.Text = report.HostName;
            // NumericUpDown throws ArgumentOutOfRangeException for a port outside 0 to 65535, the
            // range set in InitializeComponent.
            this.portBox.Value = report.Port;
            this.titleBox.Text = report.ParameterEntryTitle;
            this.queryScriptEditor.Text = report.QueryScript;
            foreach (ReportParameter parameter in report.Parameters)
            {
                // Clones are edited so that Cancel leaves the report's own parameters untouched.
                AddParameter((ReportParameter)parameter.Clone());
            }
            // No parameter is selected at first, so the parameter fields start empty and disabled.
            EditParameter(null);
        }

        private void AddParameter(ReportParameter parameter)
        {
            // Parameters and parameterList.Items are added and removed together at the same index;
            // deleting and renaming rely on one index addressing both.
            parameter.NameChanged += HandleParameterNameChanged;
            this.parameters.Add(parameter);
            this.parameterList.Items.Add(parameter);
        }

        /// <summary>
        /// Shows the parameter's fields for editing; null disables them.
        /// </summary>
        private void EditParameter(ReportParameter parameter)
        {
            // Old bindings go before the fields are cleared, so emptying a field never writes into
            // the previously edited parameter.
            foreach (Control field in new Control[] { this.nameBox, this.promptBox, this.formatBox })
            {
                // Under Mono a cleared binding still follows the control, so it is told to write no more.
                foreach (Binding binding in field.DataBindings)
                {
                    binding.DataSourceUpdateMode = DataSourceUpdateMode.Never;
                }
                field.DataBindings.Clear();
                field.Text = string.Empty;
                field.Enabled = parameter != null;
            }
            this.typeBox.Enabled = parameter != null;
            this.typeBox.Bind(parameter, parameter == null ? null : "ParameterType");
            if (parameter != null)
            {
                // OnPropertyChanged writes on every keystroke, so the list shows a new name while
                // it is being typed.
                this.nameBox.DataBindings.Add("Text", parameter, "Name", false, DataSourceUpdateMode.OnPropertyChanged);
                this.promptBox.DataBindings.Add("Text", parameter, "PromptString", false, DataSourceUpdateMode.OnPropertyChanged);
                this.formatBox.DataBindings.Add("Text", parameter, "Format", false, DataSourceUpdateMode.OnPropertyChanged);
            }
            ShowDefaultValue(parameter);
        }

        /// <summary>
        /// The default value's control depends on the parameter type, so it is made anew.
        /// </summary>
        private void ShowDefaultValue(ReportParameter parameter)
        {
            if (this.defaultValueControl != null)
            {
                this.parametersGroup.Controls.Remove(this.defaultValueControl);
                this.defaultValueControl.Dispose();
                this.defaultValueControl = null;
            }
            if (parameter != null)
            {
                // TabIndex 11 places the control after formatBox, which has 10.
                this.defaultValueControl = ParameterEntryControl.CreateControl(parameter, "DefaultValue");
                this.defaultValueControl.Location = new Point(this.formatBox.Left, this.defaultLabel.Top);
                this.defaultValueControl.Width = this.formatBox.Width;
                this.defaultValueControl.Anchor = this.formatBox.Anchor;
                this.defaultValueControl.TabIndex = 11;
                this.parametersGroup.Controls.Add(this.defaultValueControl);
            }
        }

        private void HandleParameterSelected(object sender, EventArgs e)
        {
            EditParameter((ReportParameter)this.parameterList.SelectedItem);
        }

        private void HandleParameterNameChanged(object sender, EventArgs e)
        {
            // Setting the item again makes the list show the new name.
            int index = this.parameters.IndexOf(sender);
            if (index >= 0 && index < this.parameterList.Items.Count)
            {
                this.parameterList.Items[index] = sender;
            }
        }

        private void HandleTypeChanged(object sender, EventArgs e)
        {
            ShowDefaultValue((ReportParameter)this.parameterList.SelectedItem);
        }

        private void HandleAddClick(object sender, EventArgs e)
        {
            ReportParameter parameter = new ReportParameter();
            // Names come from the count plus one, so after a delete a name can repeat: deleting
            // Parameter1 of two gives a new Parameter2.
            int number = this.parameters.Count + 1;
            parameter.Name = "Parameter" + number;
            AddParameter(parameter);
            // Selecting the new item raises SelectedIndexChanged, which opens it for editing.
            this.parameterList.SelectedItem = parameter;
        }

        private void HandleDeleteClick(object sender, EventArgs e)
        {
            int index = this.parameterList.SelectedIndex;
            if (index >= 0)
            {
                ((ReportParameter)this.parameters[index]).NameChanged -= HandleParameterNameChanged;
                this.parameters.RemoveAt(index);
                this.parameterList.Items.RemoveAt(index);
                EditParameter(null);
            }
        }

        private void HandleOkayClick(object sender, EventArgs e)
        {
            // Moving focus off the active field lets its pending edit be written first.
            this.okayButton.Focus();
            // Only the host name is trimmed; title and script are stored as typed.
            this.report.HostName = this.hostNameBox.Text.Trim();
            this.report.Port = (int)this.portBox.Value;
            this.report.ParameterEntryTitle = this.titleBox.Text;
            this.report.QueryScript = this.queryScriptEditor.Text;
            // The report's parameters are replaced wholesale by the edited clones, including
            // additions and deletions.
            this.report.Parameters.Clear();
            foreach (ReportParameter parameter in this.parameters)
            {
                // Detached so parameters now owned by the report no longer call back into this
                // form.
                parameter.NameChanged -= HandleParameterNameChanged;
                this.report.Parameters.Add(parameter);
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void HandleCancelClick(object sender, EventArgs e)
        {
            // The clones are dropped, so the report keeps its values unchanged.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// A closed form (OK or Cancel) leaves no binding that can write: the parameters it edited live
        /// on in the report, and their clones in later forms carry its bindings' handlers.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            EditParameter(null);
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Sets name, text, position, width and tab index; the height stays the control's default.
        /// </summary>
        private static void Place(Control control, string name, string text, int x, int y, int width, int tabIndex)
        {
            control.Name = name;
            control.Text = text;
            control.Location = new Point(x, y);
            control.Width = width;
            control.TabIndex = tabIndex;
        }

        private void InitializeComponent()
        {
            this.hostNameLabel = new System.Windows.Forms.Label();
            this.hostNameBox = new System.Windows.Forms.TextBox();
            this.portLabel = new System.Windows.Forms.Label();
            this.portBox = new System.Windows.Forms.NumericUpDown();
            this.titleLabel = new System.Windows.Forms.Label();
            this.titleBox = new System.Windows.Forms.TextBox();
            this.queryScriptLabel = new System.Windows.Forms.Label();
            this.queryScriptEditor = new RallaVik.Script.MetascriptEditControl();
            this.parametersGroup = new System.Windows.Forms.GroupBox();
            this.parameterList = new System.Windows.Forms.ListBox();
            this.addButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameBox = new System.Windows.Forms.TextBox();
            this.promptLabel = new System.Windows.Forms.Label();
            this.promptBox = new System.Windows.Forms.TextBox();
            this.typeLabel = new System.Windows.Forms.Label();
            this.typeBox = new RallaVik.Windows.EnumComboBox();
            this.formatLabel = new System.Windows.Forms.Label();
            this.formatBox = new System.Windows.Forms.TextBox();
            this.defaultLabel = new System.Windows.Forms.Label();
            this.okayButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.portBox)).BeginInit();
            this.parametersGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // server settings
            // 
            Place(this.hostNameLabel, "hostNameLabel", "Host Name:", 6, 9, 120, 0);
            Place(this.hostNameBox, "hostNameBox", string.Empty, 130, 6, 200, 1);
            Place(this.portLabel, "portLabel", "Port:", 340, 9, 40, 2);
            Place(this.portBox, "portBox", string.Empty, 384, 6, 100, 3);
            this.portBox.Maximum = new decimal(65535);
            Place(this.titleLabel, "titleLabel", "Parameter Entry Title:", 6, 35, 120, 4);
            Place(this.titleBox, "titleBox", string.Empty, 130, 32, 354, 5);
            this.titleBox.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            Place(this.queryScriptLabel, "queryScriptLabel", "Query Metascript:", 6, 60, 200, 6);
            // 
            // queryScriptEditor
            // 
            this.queryScriptEditor.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.queryScriptEditor.Location = new System.Drawing.Point(6, 80);
            this.queryScriptEditor.Name = "queryScriptEditor";
            this.queryScriptEditor.OutputPanelVisible = false;
            this.queryScriptEditor.Size = new System.Drawing.Size(478, 180);
            this.queryScriptEditor.TabIndex = 7;
            // 
            // parametersGroup
            // 
            this.parametersGroup.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this.parametersGroup.Location = new System.Drawing.Point(6, 266);
            this.parametersGroup.Name = "parametersGroup";
            this.parametersGroup.Size = new System.Drawing.Size(478, 160);
            this.parametersGroup.TabIndex = 8;
            this.parametersGroup.TabStop = false;
            this.parametersGroup.Text = "Parameters";
            this.parametersGroup.Controls.AddRange(new Control[] {
                this.parameterList, this.addButton, this.deleteButton, this.nameLabel, this.nameBox, this.promptLabel,
                this.promptBox, this.typeLabel, this.typeBox, this.formatLabel, this.formatBox, this.defaultLabel});
            this.parameterList.Location = new System.Drawing.Point(8, 18);
            this.parameterList.Name = "parameterList";
            this.parameterList.Size = new System.Drawing.Size(140, 108);
            this.parameterList.TabIndex = 0;
            this.parameterList.SelectedIndexChanged += new System.EventHandler(this.HandleParameterSelected);
            Place(this.addButton, "addButton", "Add", 8, 130, 68, 1);
            this.addButton.Click += new System.EventHandler(this.HandleAddClick);
            Place(this.deleteButton, "deleteButton", "Delete", 80, 130, 68, 2);
            this.deleteButton.Click += new System.EventHandler(this.HandleDeleteClick);
            Place(this.nameLabel, "nameLabel", "Name:", 156, 21, 80, 3);
            Place(this.nameBox, "nameBox", string.Empty, 240, 18, 230, 4);
            Place(this.promptLabel, "promptLabel", "Prompt:", 156, 47, 80, 5);
            Place(this.promptBox, "promptBox", string.Empty, 240, 44, 230, 6);
            Place(this.typeLabel, "typeLabel", "Type:", 156, 73, 80, 7);
            Place(this.typeBox, "typeBox", string.Empty, 240, 70, 230, 8);
            this.typeBox.SelectedIndexChanged += new System.EventHandler(this.HandleTypeChanged);
            Place(this.formatLabel, "formatLabel", "Format:", 156, 99, 80, 9);
            Place(this.formatBox, "formatBox", string.Empty, 240, 96, 230, 10);
            Place(this.defaultLabel, "defaultLabel", "Default:", 156, 125, 80, 11);
            // 
            // okayButton
            // 
            this.okayButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.okayButton.Location = new System.Drawing.Point(328, 434);
            this.okayButton.Name = "okayButton";
            this.okayButton.Size = new System.Drawing.Size(75, 23);
            this.okayButton.TabIndex = 9;
            this.okayButton.Text = "OK";
            this.okayButton.Click += new System.EventHandler(this.HandleOkayClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(409, 434);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 10;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.HandleCancelClick);
            // 
            // DataSourceForm
            // 
            this.AcceptButton = this.okayButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(490, 464);
            this.Controls.AddRange(new Control[] {
                this.hostNameLabel, this.hostNameBox, this.portLabel, this.portBox, this.titleLabel, this.titleBox,
                this.queryScriptLabel, this.queryScriptEditor, this.parametersGroup, this.okayButton, this.cancelButton});
            this.MinimumSize = new System.Drawing.Size(500, 400);
            this.Name = "DataSourceForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report Data Source";
            ((System.ComponentModel.ISupportInitialize)(this.portBox)).EndInit();
            this.parametersGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
