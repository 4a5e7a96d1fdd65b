using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms;
using RallaVik.Common;

namespace RallaVik.Studio 
{

	public class RallaVikStudioOptionsForm : System.Windows.Forms.Form
	{
		private RallaVikStudioOptions options;
		private ArrayList typicalSizeList;
		private System.Windows.Forms.CheckBox retainOrderCheckBox;
		private System.Windows.Forms.Button okayButton;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.GroupBox diagramSizeGroupBox;
		private System.Windows.Forms.GroupBox miscGroupBox;
		private System.Windows.Forms.Label pixelWidthLabel;
		private System.Windows.Forms.Label xLabel;
		private System.Windows.Forms.ComboBox typicalSizeCombo;
		private System.Windows.Forms.Label typicalSizeLabel;
		private Syncfusion.Windows.Forms.Tools.IntegerTextBox pixelWidthEditor;
		private Syncfusion.Windows.Forms.Tools.IntegerTextBox horizGridSpacingEditor;
		private System.Windows.Forms.Label horizontalGridLabel;
		private System.Windows.Forms.Label verticalGridLabel;
		private Syncfusion.Windows.Forms.Tools.IntegerTextBox vertGridSpacingEditor;
		private System.Windows.Forms.CheckBox displayGridCheckBox;
		private System.Windows.Forms.CheckBox snapToGridCheckBox;
		private Syncfusion.Windows.Forms.Tools.IntegerTextBox pixelHeightEditor;
		private System.Windows.Forms.Label pixelHeightLabel;
		private Syncfusion.Windows.Forms.Tools.DoubleTextBox nudgeTextBox;
		private System.Windows.Forms.Label nudgeLabel;
		private Syncfusion.Windows.Forms.Tools.ButtonEditChildButton partsFileChildButton1;
		private System.Windows.Forms.Label partsFileLabel;
		private Syncfusion.Windows.Forms.Tools.ButtonEdit partsFile;
		private System.Windows.Forms.OpenFileDialog openPartsFileDialog;
		private System.Windows.Forms.HelpProvider helpProvider;
		private Syncfusion.Windows.Forms.Tools.ButtonEditChildButton buttonEditChildButton1;
		private System.Windows.Forms.Label macrodirLabel;
		private Syncfusion.Windows.Forms.Tools.ButtonEdit macrodir;
		private Syncfusion.Windows.Forms.FolderBrowser macrodirBrowser;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public RallaVikStudioOptionsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Every binding below writes into the shared singleton, so edits change the live
			// options before OK; OK only persists them.
			options = RallaVikStudioOptions.Singleton;
			this.retainOrderCheckBox.DataBindings.Add("Checked",options,"RetainMetafileOrder");
			this.pixelWidthEditor.DataBindings.Add("IntegerValue", options, "DiagramWidth");
			this.pixelHeightEditor.DataBindings.Add("IntegerValue", options, "DiagramHeight");
			// Bound through this form's double wrapper instead of the options object directly,
			// because the editor yields a double and the stored value is narrowed to float.
			this.nudgeTextBox.DataBindings.Add("DoubleValue", this, "NudgeIncrement");
			this.displayGridCheckBox.DataBindings.Add("Checked", options, "DisplayGrid");
			this.snapToGridCheckBox.DataBindings.Add("Checked", options, "SnapToGrid");
			this.horizGridSpacingEditor.DataBindings.Add("IntegerValue", options, "HorizontalGridSpacing");
			this.vertGridSpacingEditor.DataBindings.Add("IntegerValue", options, "VerticalGridSpacing");
			this.partsFile.DataBindings.Add("Text", options, "PartsDefinitionFile");
			this.macrodir.DataBindings.Add("Text", options, "Macrodir");
			InitializeTypicalSizeList();
		}

		public double NudgeIncrement
		{
			get
			{
				return options.NudgeIncrement;
			}
			set
			{				
				// The editor limits input to 0–99 with one decimal, so the float cast keeps the
				// value, e.g. 2.5 stays 2.5.
				options.NudgeIncrement = (float)value;
			}
		}

		private void InitializeTypicalSizeList()
		{
			typicalSizeList = new ArrayList();
			// The 0x0 placeholder sits at index 0 and is ignored by the selection handler, so a
			// selection change during setup cannot alter the size.
			Add("Typical Size Selection...", 0 , 0);
			Add("Standard Navigator, 1280x1024 Screen", 1040, 1024);
			Add("Standard Navigator, 1024x768 Screen", 944, 768);
			Add("Standard Navigator, 800x600 Screen", 740, 600);
			Add("Thin Navigator, 1280x1024 Screen", 1280, 830);
			Add("Thin Navigator, 1024x768 Screen", 1024, 665);
			Add("Thin Navigator, 800x600 Screen", 800, 520);
			this.typicalSizeCombo.DisplayMember = "Key";
			this.typicalSizeCombo.ValueMember = "Value";
			// DisplayMember and ValueMember must be set before DataSource so items show the
			// description rather than the entry type.
			this.typicalSizeCombo.DataSource = typicalSizeList;
			// Preselects the first preset whose size equals the current one; if none matches, the
			// default selection is left alone.
			for (int index = 0; index < typicalSizeList.Count; index++)
			{
				DictionaryEntry entry = (DictionaryEntry) typicalSizeList[index];
				Size size = (Size) entry.Value;
				if (options.DiagramWidth == size.Width && options.DiagramHeight == size.Height)
				{
					typicalSizeCombo.SelectedIndex = index;
					break;
				}
			}
		}

		private void Add(string description, int width, int height)
		{
			// Key holds the description and Value the Size, matching the combo's DisplayMember and
			// ValueMember.
			DictionaryEntry entry = new DictionaryEntry(description, new Size(width, height));
			typicalSizeList.Add(entry);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RallaVikStudioOptionsForm));
			this.retainOrderCheckBox = new System.Windows.Forms.CheckBox();
			this.okayButton = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.diagramSizeGroupBox = new System.Windows.Forms.GroupBox();
			this.nudgeTextBox = new Syncfusion.Windows.Forms.Tools.DoubleTextBox();
			this.nudgeLabel = new System.Windows.Forms.Label();
			this.typicalSizeCombo = new System.Windows.Forms.ComboBox();
			this.typicalSizeLabel = new System.Windows.Forms.Label();
			this.xLabel = new System.Windows.Forms.Label();
			this.pixelHeightEditor = new Syncfusion.Windows.Forms.Tools.IntegerTextBox();
			this.pixelWidthEditor = new Syncfusion.Windows.Forms.Tools.IntegerTextBox();
			this.pixelHeightLabel = new System.Windows.Forms.Label();
			this.pixelWidthLabel = new System.Windows.Forms.Label();
			this.miscGroupBox = new System.Windows.Forms.GroupBox();
			this.macrodirLabel = new System.Windows.Forms.Label();
			this.macrodir = new Syncfusion.Windows.Forms.Tools.ButtonEdit();
			this.buttonEditChildButton1 = new Syncfusion.Windows.Forms.Tools.ButtonEditChildButton();
			this.partsFileLabel = new System.Windows.Forms.Label();
			this.partsFile = new Syncfusion.Windows.Forms.Tools.ButtonEdit();
			this.partsFileChildButton1 = new Syncfusion.Windows.Forms.Tools.ButtonEditChildButton();
			this.snapToGridCheckBox = new System.Windows.Forms.CheckBox();
			this.displayGridCheckBox = new System.Windows.Forms.CheckBox();
			this.verticalGridLabel = new System.Windows.Forms.Label();
			this.vertGridSpacingEditor = new Syncfusion.Windows.Forms.Tools.IntegerTextBox();
			this.horizontalGridLabel = new System.Windows.Forms.Label();
			this.horizGridSpacingEditor = new Syncfusion.Windows.Forms.Tools.IntegerTextBox();
			this.openPartsFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			macrodirBrowser = new Syncfusion.Windows.Forms.FolderBrowser(this.components);
			this.diagramSizeGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudgeTextBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pixelHeightEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pixelWidthEditor)).BeginInit();
			this.miscGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.macrodir)).BeginInit();
			this.macrodir.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.partsFile)).BeginInit();
			this.partsFile.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vertGridSpacingEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.horizGridSpacingEditor)).BeginInit();
			this.SuspendLayout();
			// 
			// retainOrderCheckBox
			// 
			this.retainOrderCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.retainOrderCheckBox.Location = new System.Drawing.Point(8, 24);
			this.retainOrderCheckBox.Name = "retainOrderCheckBox";
			this.retainOrderCheckBox.Size = new System.Drawing.Size(208, 24);
			this.retainOrderCheckBox.TabIndex = 4;
			this.retainOrderCheckBox.Text = "Retain Metafile Order Where Possible";
			this.toolTip.SetToolTip(this.retainOrderCheckBox, "Retaining the order of the objects in a metafile can be useful when first changin" +
				"g over to the Studio environment.");
			// 
			// okayButton
			// 
			this.okayButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okayButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okayButton.Location = new System.Drawing.Point(304, 332);
			this.okayButton.Name = "okayButton";
			this.okayButton.TabIndex = 100;
			this.okayButton.Text = "OK";
			this.okayButton.Click += new System.EventHandler(this.HandleOkayClicked);
			// 
			// diagramSizeGroupBox
			// 
			this.diagramSizeGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.diagramSizeGroupBox.Controls.Add(this.nudgeTextBox);
			this.diagramSizeGroupBox.Controls.Add(this.nudgeLabel);
			this.diagramSizeGroupBox.Controls.Add(this.typicalSizeCombo);
			this.diagramSizeGroupBox.Controls.Add(this.typicalSizeLabel);
			this.diagramSizeGroupBox.Controls.Add(this.xLabel);
			this.diagramSizeGroupBox.Controls.Add(this.pixelHeightEditor);
			this.diagramSizeGroupBox.Controls.Add(this.pixelWidthEditor);
			this.diagramSizeGroupBox.Controls.Add(this.pixelHeightLabel);
			this.diagramSizeGroupBox.Controls.Add(this.pixelWidthLabel);
			this.diagramSizeGroupBox.Location = new System.Drawing.Point(8, 8);
			this.diagramSizeGroupBox.Name = "diagramSizeGroupBox";
			this.diagramSizeGroupBox.Size = new System.Drawing.Size(376, 120);
			this.diagramSizeGroupBox.TabIndex = 4;
			this.diagramSizeGroupBox.TabStop = false;
			this.diagramSizeGroupBox.Text = "Diagram Editing Size";
			// 
			// nudgeTextBox
			// 
			this.nudgeTextBox.DoubleValue = 0;
			this.nudgeTextBox.Location = new System.Drawing.Point(216, 40);
			this.nudgeTextBox.MaxLength = 2;
			this.nudgeTextBox.MaxValue = 99;
			this.nudgeTextBox.MinValue = 0;
			this.nudgeTextBox.Name = "nudgeTextBox";
			this.nudgeTextBox.NegativeInputPendingOnSelectAll = false;
			this.nudgeTextBox.NullString = "0";
			this.nudgeTextBox.NumberDecimalDigits = 1;
			this.nudgeTextBox.Size = new System.Drawing.Size(136, 20);
			this.nudgeTextBox.TabIndex = 11;
			// 
			// nudgeLabel
			// 
			this.nudgeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.nudgeLabel.Location = new System.Drawing.Point(216, 24);
			this.nudgeLabel.Name = "nudgeLabel";
			this.nudgeLabel.Size = new System.Drawing.Size(136, 23);
			this.nudgeLabel.TabIndex = 12;
			this.nudgeLabel.Text = "Nudge Increment Pixels";
			// 
			// typicalSizeCombo
			// 
			this.typicalSizeCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.typicalSizeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.typicalSizeCombo.Location = new System.Drawing.Point(16, 88);
			this.typicalSizeCombo.Name = "typicalSizeCombo";
			this.typicalSizeCombo.Size = new System.Drawing.Size(344, 21);
			this.typicalSizeCombo.TabIndex = 3;
			this.typicalSizeCombo.SelectedIndexChanged += new System.EventHandler(this.HandleTypicalSettingsSelection);
			// 
			// typicalSizeLabel
			// 
			this.typicalSizeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.typicalSizeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.typicalSizeLabel.Location = new System.Drawing.Point(16, 72);
			this.typicalSizeLabel.Name = "typicalSizeLabel";
			this.typicalSizeLabel.Size = new System.Drawing.Size(180, 23);
			this.typicalSizeLabel.TabIndex = 10;
			this.typicalSizeLabel.Text = "Typical Settings:";
			// 
			// xLabel
			// 
			this.xLabel.Location = new System.Drawing.Point(92, 38);
			this.xLabel.Name = "xLabel";
			this.xLabel.Size = new System.Drawing.Size(8, 23);
			this.xLabel.TabIndex = 8;
			this.xLabel.Text = "x";
			this.xLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pixelHeightEditor
			// 
			this.pixelHeightEditor.IntegerValue = 100;
			this.pixelHeightEditor.Location = new System.Drawing.Point(104, 40);
			this.pixelHeightEditor.MaxLength = 5;
			this.pixelHeightEditor.MaxValue = 9999;
			this.pixelHeightEditor.MinValue = 100;
			this.pixelHeightEditor.Name = "pixelHeightEditor";
			this.pixelHeightEditor.NegativeInputPendingOnSelectAll = false;
			this.pixelHeightEditor.NullString = "0";
			this.pixelHeightEditor.Size = new System.Drawing.Size(72, 20);
			this.pixelHeightEditor.TabIndex = 2;
			// 
			// pixelWidthEditor
			// 
			this.pixelWidthEditor.IntegerValue = 100;
			this.pixelWidthEditor.Location = new System.Drawing.Point(16, 40);
			this.pixelWidthEditor.MaxLength = 5;
			this.pixelWidthEditor.MaxValue = 9999;
			this.pixelWidthEditor.MinValue = 100;
			this.pixelWidthEditor.Name = "pixelWidthEditor";
			this.pixelWidthEditor.NegativeInputPendingOnSelectAll = false;
			this.pixelWidthEditor.NullString = "0";
			this.pixelWidthEditor.Size = new System.Drawing.Size(72, 20);
			this.pixelWidthEditor.TabIndex = 1;
			// 
			// pixelHeightLabel
			// 
			this.pixelHeightLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.pixelHeightLabel.Location = new System.Drawing.Point(104, 24);
			this.pixelHeightLabel.Name = "pixelHeightLabel";
			this.pixelHeightLabel.Size = new System.Drawing.Size(72, 23);
			this.pixelHeightLabel.TabIndex = 5;
			this.pixelHeightLabel.Text = "Pixel Height";
			// 
			// pixelWidthLabel
			// 
			this.pixelWidthLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.pixelWidthLabel.Location = new System.Drawing.Point(16, 24);
			this.pixelWidthLabel.Name = "pixelWidthLabel";
			this.pixelWidthLabel.Size = new System.Drawing.Size(72, 23);
			this.pixelWidthLabel.TabIndex = 4;
			this.pixelWidthLabel.Text = "Pixel Width";
			// 
			// miscGroupBox
			// 
			this.miscGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.miscGroupBox.Controls.Add(this.macrodirLabel);
			this.miscGroupBox.Controls.Add(this.macrodir);
			this.miscGroupBox.Controls.Add(this.partsFileLabel);
			this.miscGroupBox.Controls.Add(this.partsFile);
			this.miscGroupBox.Controls.Add(this.snapToGridCheckBox);
			this.miscGroupBox.Controls.Add(this.displayGridCheckBox);
			this.miscGroupBox.Controls.Add(this.verticalGridLabel);
			this.miscGroupBox.Controls.Add(this.vertGridSpacingEditor);
			this.miscGroupBox.Controls.Add(this.horizontalGridLabel);
			this.miscGroupBox.Controls.Add(this.horizGridSpacingEditor);
			this.miscGroupBox.Controls.Add(this.retainOrderCheckBox);
			this.miscGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.miscGroupBox.Location = new System.Drawing.Point(8, 136);
			this.miscGroupBox.Name = "miscGroupBox";
			this.miscGroupBox.Size = new System.Drawing.Size(376, 184);
			this.miscGroupBox.TabIndex = 5;
			this.miscGroupBox.TabStop = false;
			this.miscGroupBox.Text = "Miscellaneous Settings";
			// 
			// macrodirLabel
			// 
			this.macrodirLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.macrodirLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.macrodirLabel.Location = new System.Drawing.Point(8, 152);
			this.macrodirLabel.Name = "macrodirLabel";
			this.macrodirLabel.Size = new System.Drawing.Size(168, 23);
			this.macrodirLabel.TabIndex = 12;
			this.macrodirLabel.Text = "MACRODIR:";
			// 
			// macrodir
			// 
			this.macrodir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.macrodir.Buttons.Add(this.buttonEditChildButton1);
			this.macrodir.Controls.Add(this.buttonEditChildButton1);
			this.macrodir.Location = new System.Drawing.Point(176, 152);
			this.macrodir.Name = "macrodir";
			this.macrodir.SelectionLength = 0;
			this.macrodir.SelectionStart = 0;
			this.macrodir.Size = new System.Drawing.Size(192, 21);
			this.macrodir.TabIndex = 11;
			// 
			// macrodir.TextBox
			// 
			this.macrodir.TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.macrodir.TextBox.Location = new System.Drawing.Point(2, 4);
			this.macrodir.TextBox.Name = "";
			this.macrodir.TextBox.Size = new System.Drawing.Size(171, 13);
			this.macrodir.TextBox.TabIndex = 0;
			this.macrodir.UseVisualStyle = true;
			this.macrodir.ButtonClicked += new Syncfusion.Windows.Forms.Tools.ButtonClickedEventHandler(this.MacroDirButtonClicked);
			// 
			// buttonEditChildButton1
			// 
			this.buttonEditChildButton1.BackColor = System.Drawing.SystemColors.Control;
			this.buttonEditChildButton1.ButtonType = Syncfusion.Windows.Forms.Tools.ButtonTypes.Browse;
			this.buttonEditChildButton1.ComboEditBackColor = System.Drawing.SystemColors.Window;
			this.buttonEditChildButton1.Name = "buttonEditChildButton1";
			this.buttonEditChildButton1.PreferredWidth = 18;
			this.buttonEditChildButton1.TabIndex = 1;
			// 
			// partsFileLabel
			// 
			this.partsFileLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.partsFileLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.partsFileLabel.Location = new System.Drawing.Point(8, 128);
			this.partsFileLabel.Name = "partsFileLabel";
			this.partsFileLabel.Size = new System.Drawing.Size(168, 23);
			this.partsFileLabel.TabIndex = 10;
			this.partsFileLabel.Text = "Parts Definition File:";
			// 
			// partsFile
			// 
			this.partsFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.partsFile.Buttons.Add(this.partsFileChildButton1);
			this.partsFile.Controls.Add(this.partsFileChildButton1);
			this.partsFile.Location = new System.Drawing.Point(176, 128);
			this.partsFile.Name = "partsFile";
			this.partsFile.SelectionLength = 0;
			this.partsFile.SelectionStart = 0;
			this.partsFile.Size = new System.Drawing.Size(192, 21);
			this.partsFile.TabIndex = 9;
			// 
			// partsFile.TextBox
			// 
			this.partsFile.TextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.partsFile.TextBox.Location = new System.Drawing.Point(2, 4);
			this.partsFile.TextBox.Name = "";
			this.partsFile.TextBox.Size = new System.Drawing.Size(171, 13);
			this.partsFile.TextBox.TabIndex = 0;
			this.partsFile.UseVisualStyle = true;
			this.partsFile.ButtonClicked += new Syncfusion.Windows.Forms.Tools.ButtonClickedEventHandler(this.PartsFileButtonClicked);
			// 
			// partsFileChildButton1
			// 
			this.partsFileChildButton1.BackColor = System.Drawing.SystemColors.Control;
			this.partsFileChildButton1.ButtonType = Syncfusion.Windows.Forms.Tools.ButtonTypes.Browse;
			this.partsFileChildButton1.ComboEditBackColor = System.Drawing.SystemColors.Window;
			this.partsFileChildButton1.Name = "partsFileChildButton1";
			this.partsFileChildButton1.PreferredWidth = 18;
			this.partsFileChildButton1.TabIndex = 1;
			// 
			// snapToGridCheckBox
			// 
			this.snapToGridCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.snapToGridCheckBox.Location = new System.Drawing.Point(176, 48);
			this.snapToGridCheckBox.Name = "snapToGridCheckBox";
			this.snapToGridCheckBox.Size = new System.Drawing.Size(176, 24);
			this.snapToGridCheckBox.TabIndex = 8;
			this.snapToGridCheckBox.Text = "Snap to Grid by Default";
			// 
			// displayGridCheckBox
			// 
			this.displayGridCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.displayGridCheckBox.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.displayGridCheckBox.Location = new System.Drawing.Point(8, 48);
			this.displayGridCheckBox.Name = "displayGridCheckBox";
			this.displayGridCheckBox.Size = new System.Drawing.Size(168, 24);
			this.displayGridCheckBox.TabIndex = 7;
			this.displayGridCheckBox.Text = "Display Grid by Default";
			// 
			// verticalGridLabel
			// 
			this.verticalGridLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.verticalGridLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.verticalGridLabel.Location = new System.Drawing.Point(8, 104);
			this.verticalGridLabel.Name = "verticalGridLabel";
			this.verticalGridLabel.Size = new System.Drawing.Size(168, 23);
			this.verticalGridLabel.TabIndex = 4;
			this.verticalGridLabel.Text = "Vertical Grid Spacing in Pixels:";
			// 
			// vertGridSpacingEditor
			// 
			this.vertGridSpacingEditor.IntegerValue = 4;
			this.vertGridSpacingEditor.Location = new System.Drawing.Point(176, 104);
			this.vertGridSpacingEditor.MaxValue = 100;
			this.vertGridSpacingEditor.MinValue = 4;
			this.vertGridSpacingEditor.Name = "vertGridSpacingEditor";
			this.vertGridSpacingEditor.NegativeInputPendingOnSelectAll = false;
			this.vertGridSpacingEditor.NullString = "0";
			this.vertGridSpacingEditor.Size = new System.Drawing.Size(80, 20);
			this.vertGridSpacingEditor.TabIndex = 6;
			// 
			// horizontalGridLabel
			// 
			this.horizontalGridLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.horizontalGridLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.horizontalGridLabel.Location = new System.Drawing.Point(8, 80);
			this.horizontalGridLabel.Name = "horizontalGridLabel";
			this.horizontalGridLabel.Size = new System.Drawing.Size(168, 23);
			this.horizontalGridLabel.TabIndex = 2;
			this.horizontalGridLabel.Text = "Horizontal Grid Spacing in Pixels:";
			// 
			// horizGridSpacingEditor
			// 
			this.horizGridSpacingEditor.IntegerValue = 4;
			this.horizGridSpacingEditor.Location = new System.Drawing.Point(176, 80);
			this.horizGridSpacingEditor.MaxValue = 100;
			this.horizGridSpacingEditor.MinValue = 4;
			this.horizGridSpacingEditor.Name = "horizGridSpacingEditor";
			this.horizGridSpacingEditor.NegativeInputPendingOnSelectAll = false;
			this.horizGridSpacingEditor.NullString = "0";
			this.horizGridSpacingEditor.Size = new System.Drawing.Size(80, 20);
			this.horizGridSpacingEditor.TabIndex = 5;
			// 
			// openPartsFileDialog
			// 
			this.openPartsFileDialog.CheckFileExists = false;
			this.openPartsFileDialog.DefaultExt = "parts";
			this.openPartsFileDialog.Filter = "Part Definitions (*.parts)|*.parts";
			this.openPartsFileDialog.Title = "Select a parts definition file";
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "studio.chm";
			// 
			// macrodirBrowser
			// 
			this.macrodirBrowser.Description = "Sets the MACRODIR configuration directory";
			this.macrodirBrowser.StartLocation = Syncfusion.Windows.Forms.FolderBrowserFolder.MyComputer;
			this.macrodirBrowser.Style = ((Syncfusion.Windows.Forms.FolderBrowserStyles)(4196));
			// 
			// RallaVikStudioOptionsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 366);
			this.Controls.Add(this.miscGroupBox);
			this.Controls.Add(this.diagramSizeGroupBox);
			this.Controls.Add(this.okayButton);
			this.helpProvider.SetHelpKeyword(this, "OptionsDialog.htm");
			this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.helpProvider.SetHelpString(this, "");
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(400, 376);
			this.Name = "RallaVikStudioOptionsForm";
			this.helpProvider.SetShowHelp(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Options";
			this.diagramSizeGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudgeTextBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pixelHeightEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pixelWidthEditor)).EndInit();
			this.miscGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.macrodir)).EndInit();
			this.macrodir.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.partsFile)).EndInit();
			this.partsFile.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vertGridSpacingEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.horizGridSpacingEditor)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void HandleOkayClicked(object sender, System.EventArgs e)
		{
			RallaVikStudioOptions.SaveOptions();
			// Pushed out after saving so the rest of the program uses the new directory.
			ProductInfo.Macrodir = RallaVikStudioOptions.Singleton.Macrodir;
			Close();
		}

		private void HandleTypicalSettingsSelection(object sender, System.EventArgs e)
		{
			int selectedIndex = typicalSizeCombo.SelectedIndex;
			if (selectedIndex >= 0 && selectedIndex < typicalSizeList.Count)
			{
				DictionaryEntry entry = (DictionaryEntry) typicalSizeList[selectedIndex];
				if (entry.Value is Size)
				{
					Size size = (Size) entry.Value;
					// Skips the placeholder, and skips the preset chosen during setup, because it
					// already equals the current size.
					if (size.Width > 0 && size.Height > 0 &&
						(size.Width != options.DiagramWidth || size.Height != options.DiagramHeight))
					{
						// Both the editors and the options are written so the display and the
						// stored value agree at once.
						pixelWidthEditor.IntegerValue = size.Width;
						pixelHeightEditor.IntegerValue = size.Height;
						options.DiagramWidth = size.Width;
						options.DiagramHeight = size.Height;
					}
				}
			}
		}

		private void PartsFileButtonClicked(object sender, Syncfusion.Windows.Forms.Tools.ButtonClickedEventArgs args)
		{
			// An empty path leaves the file dialog's own default name.
			if (options.PartsDefinitionFile.Length > 0)
			{
				openPartsFileDialog.FileName = options.PartsDefinitionFile;
			}
			DialogResult result = openPartsFileDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				options.PartsDefinitionFile = openPartsFileDialog.FileName;
				partsFile.Text = options.PartsDefinitionFile;
			}
		}

		private void MacroDirButtonClicked(object sender, Syncfusion.Windows.Forms.Tools.ButtonClickedEventArgs args)
		{
			DialogResult result = macrodirBrowser.ShowDialog();
			if (result == DialogResult.OK)
			{
				options.Macrodir = macrodirBrowser.DirectoryPath;
				macrodir.Text = macrodirBrowser.DirectoryPath;
			}
		}
	}
}
