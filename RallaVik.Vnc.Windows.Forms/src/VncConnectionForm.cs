/*
 * Shows a modal dialog that gathers VNC session settings, fills them in from a saved session
 * chosen by name, and logs in through one reused VncStartConnection. The login click checks the
 * fields, saves the named session, copies the settings onto the connection, opens it and starts
 * the login with HandleLoginReply as the callback. A 250 ms timer then calls CommunicateIfNeeded
 * until the reply stops it or an error closes the dialog. On success the socket is taken and the
 * dialog closes with OK, so callers can read RfbSocket and StartConnection. LoadSettings and
 * GetSettings move values between the controls and VncSessionSettings. The resolution bar holds an
 * index into a static size table, and the color combo is bound to a shared list of depths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Net.Sockets;
using RallaVik.Common;
using RallaVik.Vnc.Protocol;
using RallaVik.Data;
using System.Drawing;
using System.ComponentModel;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace RallaVik.Vnc.Windows.Forms
{
  public class VncConnectionForm : Form
  {
    /// <summary>
    /// Created once in the constructor and reused for every login attempt; it is closed before each
    /// new attempt and on cancel.
    /// </summary>
    VncStartConnection connection;
    /// <summary>
    /// Stays null unless a login succeeds.
    /// </summary>
    Socket rfbSocket;

    /// <summary>
    /// Each tick runs CheckForCommunications. The timer starts only as the last step of a
    /// successful login request, and it stops in HandleLoginReply or when polling fails.
    /// </summary>
    Timer commsTimer;
    /// <summary>
    /// Keeps the list of session names under the category "VncSessionName" and saves it
    /// automatically. Browsing or picking a name loads that saved session into the form.
    /// </summary>
    AutoComplete autoComplete;
    Button cancelButton;
    Button loginButton;
    ToolTip toolTip;
    GradientPanel topPanel;
    PictureBox pictureBox;
    Label titleSecondLineLabel;
    Label titleLabel;
    ImageList imageList;
    TabControl tabControl;
    TabPage generalTab;
    TextBox passwordTextBox;
    TextBox serverTextBox;
    TextBox userTextBox;
    Label serverLabel;
    Label userLabel;
    Label passwordLabel;
    TabPage displayTab;
    TabPage programTab;
    Panel bottomPanel;
    Label statusLabel;
    Label sessionLabel;
    TextBox sessionTextBox;
    GroupBox colorDepthBox;
    GroupBox desktopSizeBox;
    PictureBox resolutionPicture;
    PictureBox colorDepthPicture;
    TrackBar resolutionBar;
    Label resolutionLabel;
    ComboBox colorCombo;
    Label parameterLabel;
    TextBox parameterTextBox;
    TextBox scriptTextBox;
    Label serverScriptLabel;
    CheckBox connectDirectlyCheckBox;
    Label displayDelayLabel;
    NumericUpDown displayDelayNumeric;
    Syncfusion.Windows.Forms.HTMLUI.HTMLUIControl htmluiControl1;
    System.ComponentModel.IContainer components;

    public VncConnectionForm()
    {
      InitializeComponent();
      passwordTextBox.PasswordChar = '\u25CF'; // big dot
      // Clears both the status label and its tooltip, because the Status setter writes to both.
      Status = String.Empty;
      connection = new VncStartConnection();

      // The bar range must match the table before LoadSettings assigns a bar position.
      resolutionBar.Maximum = DesktopSizes.Length - 1;

      // The static list is still null until the first form is built, so it must be filled here
      // before the combo is bound to it below.
      InitializeColorDepths();
      // Pair supplies the property names, so the combo shows the description and SelectedValue
      // gives the int depth.
      colorCombo.DisplayMember = Pair<string, int>.FirstProperty;
      colorCombo.ValueMember = Pair<string, int>.SecondProperty;
      // The binding must be in place before LoadSettings, because SetFrameBufferDepth selects by
      // list position. GetSettings also relies on SelectedValue being the int depth from
      // ValueMember.
      colorCombo.DataSource = colorDepths;

      // Filling every field from default settings lets GetSettings work before any session is
      // chosen.
      LoadSettings(new VncSessionSettings());
    }

    /// <summary>
    /// Only the first call builds the list, so later forms reuse the same entries and the same
    /// default index.
    /// </summary>
    void InitializeColorDepths()
    {
      if (colorDepths == null)
      {
        colorDepths = new List<Pair<string, int>>();
        AddColorDepth("True Color (24 bit)", 24);
        // This records index 0, the 24-bit entry, as the default. The static list is built only
        // once and shared by every instance.
        defaultColorDepthIndex = colorDepths.Count;
        AddColorDepth("High Color (16 bit)", 16);
        AddColorDepth("256 Colors", 8);
      }
    }

    static void AddColorDepth(string description, int colorDepth)
    {
      colorDepths.Add(new Pair<string, int>(description, colorDepth));
    }

    /// <summary>
    /// Loads the saved session names and, if none were loaded, calls SetTableData to set up the
    /// list before the base Load event runs.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      autoComplete.LoadCurrentState();
      if (autoComplete.TableData == null)
      {
        autoComplete.SetTableData();
      }
      base.OnLoad(e);
      // ValueChanged does not fire if the bar keeps its initial value, so the resolution label is
      // filled here.
      resolutionBar_ValueChanged(this, e);
    }

    // Implement properties to access information about connection.
    public string ConnectionString
    {
      // Returns the server box text as typed, without trimming; the login validation trims only
      // for its empty check.
      get { return serverTextBox.Text; }
    }
    public string UserName
    {
      get { return userTextBox.Text; }
    }
    public string Password
    {
      get { return passwordTextBox.Text; }
    }
    public string StartScript
    {
      get { return scriptTextBox.Text; }
    }
    public string CommandShell
    {
      // Always returns an empty string, whatever the form holds.
      get { return String.Empty; }
    }

    # region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout that also wires every handler used below: the timer tick, the three
    /// autocomplete events, both button clicks, the bar's ValueChanged, the check box's
    /// CheckedChanged and the session box's KeyUp. It limits the delay box to 0 to 5000 in steps of
    /// 50.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VncConnectionForm));
      this.commsTimer = new System.Windows.Forms.Timer(this.components);
      this.autoComplete = new Syncfusion.Windows.Forms.Tools.AutoComplete();
      this.sessionTextBox = new System.Windows.Forms.TextBox();
      this.serverTextBox = new System.Windows.Forms.TextBox();
      this.cancelButton = new System.Windows.Forms.Button();
      this.loginButton = new System.Windows.Forms.Button();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.passwordTextBox = new System.Windows.Forms.TextBox();
      this.userTextBox = new System.Windows.Forms.TextBox();
      this.resolutionBar = new System.Windows.Forms.TrackBar();
      this.colorCombo = new System.Windows.Forms.ComboBox();
      this.scriptTextBox = new System.Windows.Forms.TextBox();
      this.parameterTextBox = new System.Windows.Forms.TextBox();
      this.connectDirectlyCheckBox = new System.Windows.Forms.CheckBox();
      this.displayDelayNumeric = new System.Windows.Forms.NumericUpDown();
      this.topPanel = new Syncfusion.Windows.Forms.Tools.GradientPanel();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.titleSecondLineLabel = new System.Windows.Forms.Label();
      this.titleLabel = new System.Windows.Forms.Label();
      this.statusLabel = new System.Windows.Forms.Label();
      this.tabControl = new System.Windows.Forms.TabControl();
      this.generalTab = new System.Windows.Forms.TabPage();
      this.sessionLabel = new System.Windows.Forms.Label();
      this.serverLabel = new System.Windows.Forms.Label();
      this.userLabel = new System.Windows.Forms.Label();
      this.passwordLabel = new System.Windows.Forms.Label();
      this.displayTab = new System.Windows.Forms.TabPage();
      this.colorDepthBox = new System.Windows.Forms.GroupBox();
      this.colorDepthPicture = new System.Windows.Forms.PictureBox();
      this.desktopSizeBox = new System.Windows.Forms.GroupBox();
      this.resolutionLabel = new System.Windows.Forms.Label();
      this.resolutionPicture = new System.Windows.Forms.PictureBox();
      this.programTab = new System.Windows.Forms.TabPage();
      this.displayDelayLabel = new System.Windows.Forms.Label();
      this.parameterLabel = new System.Windows.Forms.Label();
      this.serverScriptLabel = new System.Windows.Forms.Label();
      this.bottomPanel = new System.Windows.Forms.Panel();
      this.htmluiControl1 = new Syncfusion.Windows.Forms.HTMLUI.HTMLUIControl();
      ((System.ComponentModel.ISupportInitialize)(this.autoComplete)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.resolutionBar)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.displayDelayNumeric)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
      this.topPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.tabControl.SuspendLayout();
      this.generalTab.SuspendLayout();
      this.displayTab.SuspendLayout();
      this.colorDepthBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.colorDepthPicture)).BeginInit();
      this.desktopSizeBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.resolutionPicture)).BeginInit();
      this.programTab.SuspendLayout();
      this.bottomPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.htmluiControl1)).BeginInit();
      this.SuspendLayout();
      // 
      // commsTimer
      // 
      this.commsTimer.Interval = 250;
      this.commsTimer.Tick += new System.EventHandler(this.CheckForCommunications);
      // 
      // autoComplete
      // 
      this.autoComplete.AccessibleDescription = null;
      this.autoComplete.AccessibleName = null;
      this.autoComplete.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
      this.autoComplete.AdjustHeightToItemCount = true;
      this.autoComplete.AllowListDelete = true;
      this.autoComplete.AutoAddItem = true;
      this.autoComplete.AutoSerialize = true;
      this.autoComplete.CaseSensitive = true;
      this.autoComplete.CategoryName = "VncSessionName";
      this.autoComplete.IgnoreCase = false;
      this.autoComplete.ParentForm = this;
      this.autoComplete.PreferredHeight = 200;
      this.autoComplete.SelectedIndex = -1;
      this.autoComplete.SelectedValue = "";
      this.autoComplete.ShowCloseButton = true;
      this.autoComplete.ShowGripper = true;
      this.autoComplete.AutoCompleteItemBrowsed += new Syncfusion.Windows.Forms.Tools.AutoCompleteItemEventHandler(this.HandleAutoCompleteSelection);
      this.autoComplete.AutoCompleteItemSelected += new Syncfusion.Windows.Forms.Tools.AutoCompleteItemEventHandler(this.HandleAutoCompleteSelection);
      this.autoComplete.DropDownClosed += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.autoComplete_DropDownClosed);
      // 
      // sessionTextBox
      // 
      this.sessionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.autoComplete.SetAutoComplete(this.sessionTextBox, Syncfusion.Windows.Forms.Tools.AutoCompleteModes.AutoSuggest);
      this.sessionTextBox.Location = new System.Drawing.Point(120, 10);
      this.sessionTextBox.Name = "sessionTextBox";
      this.sessionTextBox.Size = new System.Drawing.Size(236, 20);
      this.sessionTextBox.TabIndex = 1;
      this.toolTip.SetToolTip(this.sessionTextBox, "A name given to this VNC session for future reference.");
      this.sessionTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.sessionTextBox_KeyUp);
      // 
      // serverTextBox
      // 
      this.serverTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.serverTextBox.Location = new System.Drawing.Point(120, 34);
      this.serverTextBox.Name = "serverTextBox";
      this.serverTextBox.Size = new System.Drawing.Size(236, 20);
      this.serverTextBox.TabIndex = 2;
      this.toolTip.SetToolTip(this.serverTextBox, "The host name or IP address of the destination server machine.");
      // 
      // cancelButton
      // 
      this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.cancelButton.BackColor = System.Drawing.Color.Transparent;
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.MediumSeaGreen;
      this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.cancelButton.Location = new System.Drawing.Point(294, 6);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(66, 23);
      this.cancelButton.TabIndex = 102;
      this.cancelButton.Text = "Cancel";
      this.toolTip.SetToolTip(this.cancelButton, "Cancels the login attempt.");
      this.cancelButton.UseVisualStyleBackColor = false;
      this.cancelButton.Click += new System.EventHandler(this.HandleCancelClick);
      // 
      // loginButton
      // 
      this.loginButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.loginButton.BackColor = System.Drawing.Color.Transparent;
      this.loginButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.MediumSeaGreen;
      this.loginButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.loginButton.Location = new System.Drawing.Point(216, 6);
      this.loginButton.Name = "loginButton";
      this.loginButton.Size = new System.Drawing.Size(72, 23);
      this.loginButton.TabIndex = 101;
      this.loginButton.Text = "Login";
      this.toolTip.SetToolTip(this.loginButton, "Click the login button to log in to a server with the supplied user name and passw" +
              "ord.");
      this.loginButton.UseVisualStyleBackColor = false;
      this.loginButton.Click += new System.EventHandler(this.HandleLoginClick);
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList.Images.SetKeyName(0, "tv.ico");
      this.imageList.Images.SetKeyName(1, "console_run.ico");
      this.imageList.Images.SetKeyName(2, "workstation_network.ico");
      // 
      // passwordTextBox
      // 
      this.passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.passwordTextBox.Location = new System.Drawing.Point(120, 82);
      this.passwordTextBox.Name = "passwordTextBox";
      this.passwordTextBox.Size = new System.Drawing.Size(236, 20);
      this.passwordTextBox.TabIndex = 4;
      this.toolTip.SetToolTip(this.passwordTextBox, "The password that authenticates the user login.");
      // 
      // userTextBox
      // 
      this.userTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.userTextBox.Location = new System.Drawing.Point(120, 58);
      this.userTextBox.Name = "userTextBox";
      this.userTextBox.Size = new System.Drawing.Size(236, 20);
      this.userTextBox.TabIndex = 3;
      this.toolTip.SetToolTip(this.userTextBox, "The user on the server to log in as.");
      // 
      // resolutionBar
      // 
      this.resolutionBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.resolutionBar.LargeChange = 1;
      this.resolutionBar.Location = new System.Drawing.Point(78, 22);
      this.resolutionBar.Name = "resolutionBar";
      this.resolutionBar.Size = new System.Drawing.Size(271, 50);
      this.resolutionBar.TabIndex = 10;
      this.toolTip.SetToolTip(this.resolutionBar, "Choose from a selection of common display resolutions for the VNC desktop.");
      this.resolutionBar.ValueChanged += new System.EventHandler(this.resolutionBar_ValueChanged);
      // 
      // colorCombo
      // 
      this.colorCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.colorCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.colorCombo.FormattingEnabled = true;
      this.colorCombo.Items.AddRange(new object[] {
            "True Color (24 Bit)",
            "High Color (16 Bit)",
            "256 Color"});
      this.colorCombo.Location = new System.Drawing.Point(81, 19);
      this.colorCombo.Name = "colorCombo";
      this.colorCombo.Size = new System.Drawing.Size(268, 21);
      this.colorCombo.TabIndex = 11;
      this.toolTip.SetToolTip(this.colorCombo, "Select from standard color depths. A higher color depth uses more network bandwi" +
              "dth but provides a more accurate color representation.");
      // 
      // scriptTextBox
      // 
      this.scriptTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.scriptTextBox.Location = new System.Drawing.Point(8, 22);
      this.scriptTextBox.Multiline = true;
      this.scriptTextBox.Name = "scriptTextBox";
      this.scriptTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.scriptTextBox.Size = new System.Drawing.Size(348, 89);
      this.scriptTextBox.TabIndex = 20;
      this.toolTip.SetToolTip(this.scriptTextBox, "Server side programs to start when the VNC display server starts.");
      // 
      // parameterTextBox
      // 
      this.parameterTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.parameterTextBox.Location = new System.Drawing.Point(8, 134);
      this.parameterTextBox.Name = "parameterTextBox";
      this.parameterTextBox.Size = new System.Drawing.Size(348, 20);
      this.parameterTextBox.TabIndex = 21;
      this.toolTip.SetToolTip(this.parameterTextBox, "Optional VNC Server parameters to access VNC server specific functionality.");
      // 
      // connectDirectlyCheckBox
      // 
      this.connectDirectlyCheckBox.AutoSize = true;
      this.connectDirectlyCheckBox.Location = new System.Drawing.Point(123, 108);
      this.connectDirectlyCheckBox.Name = "connectDirectlyCheckBox";
      this.connectDirectlyCheckBox.Size = new System.Drawing.Size(175, 17);
      this.connectDirectlyCheckBox.TabIndex = 8;
      this.connectDirectlyCheckBox.Text = "Connect to VNC Server Directly";
      this.toolTip.SetToolTip(this.connectDirectlyCheckBox, "If you want to connect to an already running VNC server then check this box.");
      this.connectDirectlyCheckBox.UseVisualStyleBackColor = true;
      this.connectDirectlyCheckBox.CheckedChanged += new System.EventHandler(this.connectDirectlyCheckBox_CheckedChanged);
      // 
      // displayDelayNumeric
      // 
      this.displayDelayNumeric.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.displayDelayNumeric.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
      this.displayDelayNumeric.Location = new System.Drawing.Point(216, 163);
      this.displayDelayNumeric.Maximum = new decimal(new int[] {
            5000,
            0,
            0,
            0});
      this.displayDelayNumeric.Name = "displayDelayNumeric";
      this.displayDelayNumeric.Size = new System.Drawing.Size(137, 20);
      this.displayDelayNumeric.TabIndex = 23;
      this.toolTip.SetToolTip(this.displayDelayNumeric, "A delay to allow for start script execution before the first display transfer.");
      // 
      // topPanel
      // 
      this.topPanel.BackColor = System.Drawing.Color.White;
      this.topPanel.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, new System.Drawing.Color[] {
            System.Drawing.SystemColors.Control,
            System.Drawing.Color.DarkSeaGreen,
            System.Drawing.Color.SeaGreen});
      this.topPanel.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
      this.topPanel.BorderColor = System.Drawing.Color.Transparent;
      this.topPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.topPanel.Controls.Add(this.pictureBox);
      this.topPanel.Controls.Add(this.titleSecondLineLabel);
      this.topPanel.Controls.Add(this.titleLabel);
      this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.topPanel.IgnoreThemeBackground = true;
      this.topPanel.Location = new System.Drawing.Point(0, 0);
      this.topPanel.Name = "topPanel";
      this.topPanel.Size = new System.Drawing.Size(372, 73);
      this.topPanel.TabIndex = 4;
      // 
      // pictureBox
      // 
      this.pictureBox.BackColor = System.Drawing.Color.Transparent;
      this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
      this.pictureBox.Location = new System.Drawing.Point(0, 0);
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.Size = new System.Drawing.Size(72, 66);
      this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pictureBox.TabIndex = 21;
      this.pictureBox.TabStop = false;
      // 
      // titleSecondLineLabel
      // 
      this.titleSecondLineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.titleSecondLineLabel.BackColor = System.Drawing.Color.Transparent;
      this.titleSecondLineLabel.Font = new System.Drawing.Font("Georgia", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.titleSecondLineLabel.Location = new System.Drawing.Point(95, 39);
      this.titleSecondLineLabel.Name = "titleSecondLineLabel";
      this.titleSecondLineLabel.Size = new System.Drawing.Size(248, 24);
      this.titleSecondLineLabel.TabIndex = 20;
      this.titleSecondLineLabel.Text = "Connection";
      // 
      // titleLabel
      // 
      this.titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.titleLabel.BackColor = System.Drawing.Color.Transparent;
      this.titleLabel.Font = new System.Drawing.Font("Georgia", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.titleLabel.Location = new System.Drawing.Point(94, 9);
      this.titleLabel.Name = "titleLabel";
      this.titleLabel.Size = new System.Drawing.Size(248, 30);
      this.titleLabel.TabIndex = 17;
      this.titleLabel.Text = "VNC";
      // 
      // statusLabel
      // 
      this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right))));
      this.statusLabel.BackColor = System.Drawing.Color.Transparent;
      this.statusLabel.Location = new System.Drawing.Point(120, 128);
      this.statusLabel.Name = "statusLabel";
      this.statusLabel.Size = new System.Drawing.Size(236, 57);
      this.statusLabel.TabIndex = 7;
      // 
      // tabControl
      // 
      this.tabControl.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
      this.tabControl.Controls.Add(this.generalTab);
      this.tabControl.Controls.Add(this.displayTab);
      this.tabControl.Controls.Add(this.programTab);
      this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl.ImageList = this.imageList;
      this.tabControl.Location = new System.Drawing.Point(0, 73);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.ShowToolTips = true;
      this.tabControl.Size = new System.Drawing.Size(372, 218);
      this.tabControl.TabIndex = 8;
      // 
      // generalTab
      // 
      this.generalTab.Controls.Add(this.htmluiControl1);
      this.generalTab.Controls.Add(this.connectDirectlyCheckBox);
      this.generalTab.Controls.Add(this.statusLabel);
      this.generalTab.Controls.Add(this.sessionLabel);
      this.generalTab.Controls.Add(this.sessionTextBox);
      this.generalTab.Controls.Add(this.passwordTextBox);
      this.generalTab.Controls.Add(this.serverTextBox);
      this.generalTab.Controls.Add(this.userTextBox);
      this.generalTab.Controls.Add(this.serverLabel);
      this.generalTab.Controls.Add(this.userLabel);
      this.generalTab.Controls.Add(this.passwordLabel);
      this.generalTab.ImageIndex = 2;
      this.generalTab.Location = new System.Drawing.Point(4, 26);
      this.generalTab.Name = "generalTab";
      this.generalTab.Padding = new System.Windows.Forms.Padding(3);
      this.generalTab.Size = new System.Drawing.Size(364, 188);
      this.generalTab.TabIndex = 0;
      this.generalTab.Text = "General";
      this.generalTab.ToolTipText = "General VNC connection settings tab.";
      // 
      // sessionLabel
      // 
      this.sessionLabel.BackColor = System.Drawing.Color.Transparent;
      this.sessionLabel.Location = new System.Drawing.Point(6, 13);
      this.sessionLabel.Name = "sessionLabel";
      this.sessionLabel.Size = new System.Drawing.Size(108, 23);
      this.sessionLabel.TabIndex = 7;
      this.sessionLabel.Text = "Session Name:";
      // 
      // serverLabel
      // 
      this.serverLabel.BackColor = System.Drawing.Color.Transparent;
      this.serverLabel.Location = new System.Drawing.Point(6, 37);
      this.serverLabel.Name = "serverLabel";
      this.serverLabel.Size = new System.Drawing.Size(108, 23);
      this.serverLabel.TabIndex = 3;
      this.serverLabel.Text = "Server Name:";
      // 
      // userLabel
      // 
      this.userLabel.BackColor = System.Drawing.Color.Transparent;
      this.userLabel.Location = new System.Drawing.Point(5, 61);
      this.userLabel.Name = "userLabel";
      this.userLabel.Size = new System.Drawing.Size(108, 23);
      this.userLabel.TabIndex = 4;
      this.userLabel.Text = "User Name:";
      // 
      // passwordLabel
      // 
      this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
      this.passwordLabel.Location = new System.Drawing.Point(6, 85);
      this.passwordLabel.Name = "passwordLabel";
      this.passwordLabel.Size = new System.Drawing.Size(108, 23);
      this.passwordLabel.TabIndex = 5;
      this.passwordLabel.Text = "Password:";
      // 
      // displayTab
      // 
      this.displayTab.Controls.Add(this.colorDepthBox);
      this.displayTab.Controls.Add(this.desktopSizeBox);
      this.displayTab.ImageIndex = 0;
      this.displayTab.Location = new System.Drawing.Point(4, 26);
      this.displayTab.Name = "displayTab";
      this.displayTab.Padding = new System.Windows.Forms.Padding(3);
      this.displayTab.Size = new System.Drawing.Size(364, 188);
      this.displayTab.TabIndex = 1;
      this.displayTab.Text = "Display";
      this.displayTab.ToolTipText = "Display specific VNC settings.";
      // 
      // colorDepthBox
      // 
      this.colorDepthBox.Controls.Add(this.colorCombo);
      this.colorDepthBox.Controls.Add(this.colorDepthPicture);
      this.colorDepthBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.colorDepthBox.Location = new System.Drawing.Point(3, 92);
      this.colorDepthBox.Name = "colorDepthBox";
      this.colorDepthBox.Size = new System.Drawing.Size(358, 93);
      this.colorDepthBox.TabIndex = 1;
      this.colorDepthBox.TabStop = false;
      this.colorDepthBox.Text = "Color Depth";
      // 
      // colorDepthPicture
      // 
      this.colorDepthPicture.Image = global::RallaVik.Vnc.Windows.Forms.Properties.Resources.Colors;
      this.colorDepthPicture.Location = new System.Drawing.Point(6, 19);
      this.colorDepthPicture.Name = "colorDepthPicture";
      this.colorDepthPicture.Size = new System.Drawing.Size(48, 48);
      this.colorDepthPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.colorDepthPicture.TabIndex = 0;
      this.colorDepthPicture.TabStop = false;
      // 
      // desktopSizeBox
      // 
      this.desktopSizeBox.Controls.Add(this.resolutionLabel);
      this.desktopSizeBox.Controls.Add(this.resolutionBar);
      this.desktopSizeBox.Controls.Add(this.resolutionPicture);
      this.desktopSizeBox.Dock = System.Windows.Forms.DockStyle.Top;
      this.desktopSizeBox.Location = new System.Drawing.Point(3, 3);
      this.desktopSizeBox.Name = "desktopSizeBox";
      this.desktopSizeBox.Size = new System.Drawing.Size(358, 89);
      this.desktopSizeBox.TabIndex = 0;
      this.desktopSizeBox.TabStop = false;
      this.desktopSizeBox.Text = "Desktop Size";
      // 
      // resolutionLabel
      // 
      this.resolutionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.resolutionLabel.Location = new System.Drawing.Point(78, 70);
      this.resolutionLabel.Name = "resolutionLabel";
      this.resolutionLabel.Size = new System.Drawing.Size(271, 18);
      this.resolutionLabel.TabIndex = 2;
      this.resolutionLabel.Text = "Resolution";
      this.resolutionLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // resolutionPicture
      // 
      this.resolutionPicture.Image = global::RallaVik.Vnc.Windows.Forms.Properties.Resources.Resolution;
      this.resolutionPicture.Location = new System.Drawing.Point(6, 19);
      this.resolutionPicture.Name = "resolutionPicture";
      this.resolutionPicture.Size = new System.Drawing.Size(48, 48);
      this.resolutionPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.resolutionPicture.TabIndex = 0;
      this.resolutionPicture.TabStop = false;
      // 
      // programTab
      // 
      this.programTab.Controls.Add(this.displayDelayLabel);
      this.programTab.Controls.Add(this.displayDelayNumeric);
      this.programTab.Controls.Add(this.parameterLabel);
      this.programTab.Controls.Add(this.parameterTextBox);
      this.programTab.Controls.Add(this.scriptTextBox);
      this.programTab.Controls.Add(this.serverScriptLabel);
      this.programTab.ImageIndex = 1;
      this.programTab.Location = new System.Drawing.Point(4, 26);
      this.programTab.Name = "programTab";
      this.programTab.Size = new System.Drawing.Size(364, 188);
      this.programTab.TabIndex = 2;
      this.programTab.Text = "Programs";
      this.programTab.ToolTipText = "Server side program start settings.";
      // 
      // displayDelayLabel
      // 
      this.displayDelayLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.displayDelayLabel.AutoSize = true;
      this.displayDelayLabel.Location = new System.Drawing.Point(8, 165);
      this.displayDelayLabel.Name = "displayDelayLabel";
      this.displayDelayLabel.Size = new System.Drawing.Size(190, 13);
      this.displayDelayLabel.TabIndex = 24;
      this.displayDelayLabel.Text = "Display Delay After Start (Milliseconds):";
      // 
      // parameterLabel
      // 
      this.parameterLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.parameterLabel.Location = new System.Drawing.Point(8, 119);
      this.parameterLabel.Name = "parameterLabel";
      this.parameterLabel.Size = new System.Drawing.Size(348, 15);
      this.parameterLabel.TabIndex = 22;
      this.parameterLabel.Text = "VNC Server Parameters:";
      // 
      // serverScriptLabel
      // 
      this.serverScriptLabel.Location = new System.Drawing.Point(8, 4);
      this.serverScriptLabel.Name = "serverScriptLabel";
      this.serverScriptLabel.Size = new System.Drawing.Size(348, 18);
      this.serverScriptLabel.TabIndex = 0;
      this.serverScriptLabel.Text = "Server Start Script:";
      // 
      // bottomPanel
      // 
      this.bottomPanel.Controls.Add(this.cancelButton);
      this.bottomPanel.Controls.Add(this.loginButton);
      this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.bottomPanel.Location = new System.Drawing.Point(0, 291);
      this.bottomPanel.Name = "bottomPanel";
      this.bottomPanel.Size = new System.Drawing.Size(372, 35);
      this.bottomPanel.TabIndex = 3;
      // 
      // htmluiControl1
      // 
      this.htmluiControl1.EnableMultithreading = false;
      this.htmluiControl1.IsOriginalTextCached = true;
      this.htmluiControl1.Location = new System.Drawing.Point(94, 134);
      this.htmluiControl1.Name = "htmluiControl1";
      this.htmluiControl1.Size = new System.Drawing.Size(75, 23);
      this.htmluiControl1.StartupDocument = "";
      this.htmluiControl1.StartupFolder = "";
      this.htmluiControl1.TabIndex = 9;
      this.htmluiControl1.Text = "htmluiControl1";
      // 
      // VncConnectionForm
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(372, 326);
      this.Controls.Add(this.tabControl);
      this.Controls.Add(this.bottomPanel);
      this.Controls.Add(this.topPanel);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MinimumSize = new System.Drawing.Size(340, 340);
      this.Name = "VncConnectionForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "VNC Connection";
      ((System.ComponentModel.ISupportInitialize)(this.autoComplete)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.resolutionBar)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.displayDelayNumeric)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
      this.topPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.tabControl.ResumeLayout(false);
      this.generalTab.ResumeLayout(false);
      this.generalTab.PerformLayout();
      this.displayTab.ResumeLayout(false);
      this.colorDepthBox.ResumeLayout(false);
      this.colorDepthBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.colorDepthPicture)).EndInit();
      this.desktopSizeBox.ResumeLayout(false);
      this.desktopSizeBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.resolutionPicture)).EndInit();
      this.programTab.ResumeLayout(false);
      this.programTab.PerformLayout();
      this.bottomPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.htmluiControl1)).EndInit();
      this.ResumeLayout(false);

    }
    # endregion

    /// <summary>
    /// Write-only. The tooltip copy lets a message that does not fit the label still be read on
    /// hover.
    /// </summary>
    string Status
    {
      set
      {
        statusLabel.Text = value;
        toolTip.SetToolTip(statusLabel, value);
      }
    }

    void HandleCancelClick(object sender, EventArgs e)
    {
      // The result is set before Close so the caller sees Cancel.
      DialogResult = DialogResult.Cancel;
      // Closes only an open connection, so a cancel before any login attempt touches nothing.
      if (connection.IsOpen)
      {
        connection.Close();
      }
      Close();
    }

    void HandleLoginClick(object sender, EventArgs e)
    {
      try
      {
        // The status label is on the General tab, so that tab is shown for any message.
        tabControl.SelectedTab = generalTab;
        // The same connection object is reused, so a previous attempt must be closed before Open
        // can run again.
        if (connection.IsOpen)
        {
          Status = "Closing existing connection.";
          connection.Close();
        }
        // Trim rejects an entry made only of spaces, but the untrimmed text is what reaches the
        // connection.
        if (serverTextBox.Text.Trim().Length == 0)
        {
          Status = "The server name must be entered.";
          return;
        }
        // A user name is required only when the login goes through the server rather than directly
        // to VNC.
        if (connectDirectlyCheckBox.Checked == false &&
            userTextBox.Text.Trim().Length == 0)
        {
          Status = "The user name must be entered.";
          return;
        }
        // Save the VNC session for future use.
        if (!StringTool.IsBlankOrNull(sessionTextBox.Text))
        {
          // This happens before connecting, so the session is kept even if the login fails.
          VncSessionSettings.Save(GetSettings());
        }
        // Attempt login to MetaDesktop on the specified server.
        Status = "Opening a connection.";
        // Reads the controls again, so the connection gets exactly what was just saved.
        VncSessionSettings settings = GetSettings();
        connection.HostNameAndPort = settings.Host;
        connection.FrameBufferDepth = settings.FrameBufferDepth;
        connection.FrameBufferHeight = settings.FrameBufferHeight;
        connection.FrameBufferWidth = settings.FrameBufferWidth;
        connection.VncParameters = settings.AdditionalServerParameters;
        connection.ConnectToVncDirectly = settings.ConnectToVncDirectly;
        // The wait cursor stays until HandleLoginReply or the catch block below changes it.
        Cursor.Current = Cursors.WaitCursor;
        connection.Open();
        Status = "Sending a login request.";
        // The reply handler is not called here. The connection is given it, and the timer started
        // next keeps the connection polled until a reply comes back.
        connection.InitiateLogin(settings.User, settings.Password, HandleLoginReply);
        Status = String.Empty;
        // The timer polls the connection every 250 ms until HandleLoginReply stops it.
        commsTimer.Start();
      }
      catch (Exception ex)
      {
        // Catches failures from Open and InitiateLogin. The timer is never started in that case,
        // because starting it is the last step in the try block.
        Status = "Login failed: " + ex.Message;
        Cursor.Current = Cursors.Default;
        if (connection.IsOpen)
        {
          connection.Close();
        }
      }
    }

    /// <summary>
    /// Callback called when MetaDesktop has confirmed the login.
    /// </summary>
    void HandleLoginReply(bool replyReceived, string errorMessage)
    {
      Cursor.Current = Cursors.WaitCursor;
      // Polling stops before the reply is handled, so no further communication happens after the
      // result.
      commsTimer.Stop();
      // An error message takes priority over LoggedIn. The dialog stays open so the user can
      // change the fields and try again.
      if (errorMessage != null)
      {
        Status = errorMessage;
      }
      else if (connection.LoggedIn)
      {
        // Login succeeded.
        try
        {
          // The socket is taken before the dialog closes with OK, so callers can read RfbSocket
          // afterwards.
          rfbSocket = connection.ExtractSocket();
          Status = "Login succeeded.";
          DialogResult = DialogResult.OK;
          Close();
        }
        catch (Exception ex)
        {
          Status = "Login completion failed: " + ex.Message;
        }
      }
      else
      {
        // No error text was given and the connection is not logged in, so a generic failure is
        // shown.
        Status = "Login failed.";
      }
    }

    void CheckForCommunications(object sender, EventArgs e)
    {
      try
      {
        // A tick that finds the connection closed does nothing.
        if (connection.IsOpen)
        {
          connection.CommunicateIfNeeded();
        }
      }
      catch (Exception ex)
      {
        // Any failure while polling reports the error and closes the dialog without an OK result.
        commsTimer.Stop();
        if (connection.IsOpen)
        {
          connection.Close();
        }
        Status = "Login failed: " + ex.Message;
        StringWriter writer = new StringWriter();
        writer.Write("An error occured while communicating to ");
        writer.Write(serverTextBox.Text);
        writer.WriteLine(":");
        writer.WriteLine(ex.Message);
        MessageBox.Show(this, writer.ToString(), "Login Error",
            MessageBoxButtons.OK, MessageBoxIcon.Error);
        Close();
      }
    }
    /// <summary>
    /// Fills the text fields first, then maps the stored size and depth onto the nearest bar
    /// position and combo entry.
    /// </summary>
    public void LoadSettings(VncSessionSettings session)
    {
      sessionTextBox.Text = session.Name;
      serverTextBox.Text = session.Host;
      userTextBox.Text = session.User;
      passwordTextBox.Text = session.Password;
      // GetSettings saves the box text without reversing this conversion.
      scriptTextBox.Text = StringTool.AddCarriageReturns(session.StartScript);
      parameterTextBox.Text = session.AdditionalServerParameters;
      // Setting Checked raises CheckedChanged only when the value changes, which enables or
      // disables the dependent fields to match.
      connectDirectlyCheckBox.Checked = session.ConnectToVncDirectly;
      // NumericUpDown throws if the saved delay is outside 0 to 5000.
      displayDelayNumeric.Value = session.DisplayDelayForStartScript;
      SetFrameBufferSize(session.FrameBufferWidth, session.FrameBufferHeight);
      SetFrameBufferDepth(session.FrameBufferDepth);
    }
    /// <summary>
    /// Builds a fresh object from the current controls. The width and height come from the size
    /// table, so a saved 1100 x 800 is read back as 1024 x 768.
    /// </summary>
    public VncSessionSettings GetSettings()
    {
      VncSessionSettings result = new VncSessionSettings();
      result.Name = sessionTextBox.Text;
      result.Host = serverTextBox.Text;
      result.User = userTextBox.Text;
      result.Password = passwordTextBox.Text;
      result.StartScript = scriptTextBox.Text;
      result.AdditionalServerParameters = parameterTextBox.Text;
      result.FrameBufferWidth = DesktopResolution.Width;
      result.FrameBufferHeight = DesktopResolution.Height;
      result.FrameBufferDepth = (int) colorCombo.SelectedValue;
      result.ConnectToVncDirectly = connectDirectlyCheckBox.Checked;
      // The decimal value is truncated to int; with the 50 step and the 0 to 5000 range, values
      // such as 250 come through as whole numbers.
      result.DisplayDelayForStartScript = (int) displayDelayNumeric.Value;
      return result;
    }
    /// <summary>
    /// Looks for an exact depth match. For example, 16 selects index 1 and 8 selects index 2.
    /// </summary>
    void SetFrameBufferDepth(int depth)
    {
      // An unknown depth such as 32 falls back to the True Color entry.
      int resIndex = defaultColorDepthIndex;
      for (int i = 0; i < colorDepths.Count; i++)
      {
        Pair<string, int> p = colorDepths[i];
        if (p.Second == depth)
        {
          resIndex = i;
          break;
        }
      }
      colorCombo.SelectedIndex = resIndex;
    }

    void SetFrameBufferSize(int width, int height)
    {
      // These starting values are replaced at i == 0, so a bestDiff of 0 never blocks the first
      // entry.
      int resIndex = 0;
      int bestDiff = 0;
      for (int i = 0; i < DesktopSizes.Length; i++)
      {
        Size s = DesktopSizes[i];
        // Distance is the sum of the width and height differences. For 1100 x 800, 1024 x 768
        // scores 108 and 1152 x 864 scores 116, so 1024 x 768 wins. Ties keep the smaller, earlier
        // size because the test is strict.
        int diff = Math.Abs(width - s.Width) + Math.Abs(height - s.Height);
        if (i == 0 || diff < bestDiff)
        {
          resIndex = i;
          bestDiff = diff;
        }
      }
      // Changing the bar value raises ValueChanged, which updates the resolution label.
      resolutionBar.Value = resIndex;
    }
    void resolutionBar_ValueChanged(object sender, EventArgs e)
    {
      Size size = DesktopResolution;
      resolutionLabel.Text = size.Width + " x " + size.Height + " Pixels";
    }

    /// <summary>
    /// Reads the size from the current bar position rather than from any saved value.
    /// </summary>
    public Size DesktopResolution
    {
      get
      {
        // The modulo keeps any bar value inside the table; with six sizes a value of 6 maps back
        // to 640 x 480.
        int index = resolutionBar.Value % DesktopSizes.Length;
        return DesktopSizes[index];
      }
    }
    /// <summary>
    /// Returns the MetaDesktop socket after a successful login.
    /// </summary>
    public Socket RfbSocket
    {
      get { return rfbSocket; }
    }

    /// <summary>
    /// Returns the same object used for the login. After a successful login its socket has already
    /// been taken through ExtractSocket.
    /// </summary>
    public VncStartConnection StartConnection
    {
      get
      {
        return connection;
      }
    }
    /// <summary>
    /// Attemps to load settings from a previously saved connection
    /// </summary>
    void LoadSettings()
    {
      // If no session is saved under the typed name, the form is left unchanged.
      VncSessionSettings session = VncSessionSettings.Load(sessionTextBox.Text);
      // Load returns null for an unknown name, and the fields then keep whatever they already
      // hold.
      if (session != null)
      {
        // Fill in the form
        LoadSettings(session);
      }
    }

    /// <summary>
    /// Bound to both the browse and the select events, so the form updates as the user moves
    /// through the list as well as on a final pick.
    /// </summary>
    void HandleAutoCompleteSelection(object sender, AutoCompleteItemEventArgs args)
    {
      LoadSettings();
    }

    void autoComplete_DropDownClosed(object sender,
        PopupClosedEventArgs e)
    {
      // Only a completed pick loads settings; a dismissed list does not.
      if (e.PopupCloseType == PopupCloseType.Done)
      {
        LoadSettings();
      }
    }

    /// <summary>
    /// Pressing Enter in the session box loads the named session. Marking the key handled keeps it
    /// from being processed further.
    /// </summary>
    void sessionTextBox_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Return)
      {
        e.Handled = true;
        LoadSettings();
      }
    }

    /// <summary>
    /// Also runs when LoadSettings changes the check box, so a loaded session sets the enabled
    /// state too.
    /// </summary>
    private void connectDirectlyCheckBox_CheckedChanged(object sender,
        EventArgs e)
    {
      // A direct connection disables the display and program settings along with the login fields.
      bool enabled = !connectDirectlyCheckBox.Checked;
      passwordTextBox.Enabled = enabled;
      serverTextBox.Enabled = enabled;
      userTextBox.Enabled = enabled;
      displayTab.Enabled = enabled;
      programTab.Enabled = enabled;
      resolutionBar.Enabled = enabled;
      colorCombo.Enabled = enabled;
      parameterTextBox.Enabled = enabled;
      scriptTextBox.Enabled = enabled;
      displayDelayNumeric.Enabled = enabled;
    }

    #region Screen sizes
    /// <summary>
    /// The bar position is the array index, so sizes must stay ascending. Sessions store width and
    /// height rather than the index, so they survive reordering.
    /// </summary>
    static Size[] DesktopSizes = new Size[] {
            new Size(640, 480),
            new Size(800, 600),
            new Size(1024, 768),
            new Size(1152, 864),
            new Size(1280, 1024),
            new Size(1600, 1200)
    };
    #endregion

    #region Color depths
    /// <summary>
    /// Shared by every form and filled once by InitializeColorDepths; the combo's list positions
    /// follow this order.
    /// </summary>
    static List<Pair<string, int>> colorDepths;
    /// <summary>
    /// Holds 0, the position of the 24-bit entry, once the list is built; SetFrameBufferDepth uses
    /// it when no depth matches.
    /// </summary>
    static int defaultColorDepthIndex;

    #endregion
  }
}
