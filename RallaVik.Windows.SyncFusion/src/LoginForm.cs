/*
 * Runs the login step for a RallaVikConnection, either silently or through a modal dialog. Login
 * fills the server box from the connection and looks up stored credentials, then either logs in
 * directly or shows the dialog. In the dialog, the Login button opens the connection and sends an
 * asynchronous request; commsTimer then pumps the connection until HandleLoginReply receives the
 * outcome. Every handler reads the connection field, which only Login sets, so Login must run
 * before the dialog appears. Successful logins with Remember ticked are saved through
 * Credentials.Add, and LoadMatchingCredentials reads saved credentials back into the form.
 */
namespace RallaVik.Windows.SyncFusion {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    using RallaVik.Common;
    using RallaVik.Data;

    public class LoginForm : System.Windows.Forms.Form {
        /// <summary>
        /// Suggests server names for serverTextBox, to which InitializeComponent attaches it in
        /// AutoSuggest mode under the category "Server".
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.AutoComplete autoComplete;
        private Syncfusion.Windows.Forms.Tools.AutoCompleteDataColumnInfo autoCompleteDataColumnInfo1;
        private System.Windows.Forms.Button cancelButton;
        /// <summary>
        /// Ticks every 250 ms and calls CheckForCommunications; only HandleLoginClick starts it.
        /// </summary>
        private System.Windows.Forms.Timer commsTimer;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Null until Login runs; the button, timer and reply handlers all dereference it.
        /// </summary>
        private RallaVikConnection connection;
        private string defaultUsername;
        private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanel;
        private System.Windows.Forms.Button loginButton;
        private System.Windows.Forms.PictureBox rallaVikPictureBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.CheckBox rememberCheckBox;
        private bool serverAddressEditingEnabled;
        private System.Windows.Forms.Label serverLabel;
        /// <summary>
        /// A Label, not a text box, shown instead of serverTextBox when editing is disabled;
        /// HandleServerNameChanged copies its text on every change.
        /// </summary>
        private System.Windows.Forms.Label serverReadOnlyTextbox;
        private System.Windows.Forms.TextBox serverTextBox;
        private System.Windows.Forms.PictureBox spectraViewPictureBox;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Label titleSecondLineLabel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Label userLabel;
        private System.Windows.Forms.TextBox userTextBox;

        public LoginForm() {
            this.InitializeComponent();
            // This must follow InitializeComponent, because the setter touches serverTextBox and
            // serverReadOnlyTextbox, which are null before it.
            this.ServerAddressEditingEnabled = true;
            this.passwordTextBox.PasswordChar = '●';
            // This clears the label and its tooltip, and the setter also writes an empty line to
            // the console.
            this.Status = string.Empty;
            this.SetToolTips();
            // Only one edition's logo and title is shown.
            if (ProductInfo.IsSpectraView) {
                this.rallaVikPictureBox.Visible = false;
                this.titleLabel.Text = "SpectraView";
            }
            else {
                this.spectraViewPictureBox.Visible = false;
                this.titleLabel.Text = "RallaVik";
            }
        }

        /// <summary>
        /// Put into the user box only when Login finds no user name and no stored credentials; null
        /// means a blank name goes straight to the silent login.
        /// </summary>
        public string DefaultUserName {
            get {
                return this.defaultUsername;
            }

            set {
                this.defaultUsername = value;
            }
        }

        /// <summary>
        /// When this is false the server shows as fixed text, but every login still reads the
        /// address from serverTextBox, which Login fills from the connection.
        /// </summary>
        public bool ServerAddressEditingEnabled {
            get {
                return this.serverAddressEditingEnabled;
            }

            set {
                // Exactly one of the editable box and the read-only mirror is visible at a time.
                this.serverAddressEditingEnabled = value;
                this.serverTextBox.Visible = this.serverAddressEditingEnabled;
                this.serverReadOnlyTextbox.Visible = !this.serverAddressEditingEnabled;
            }
        }

        /// <summary>
        /// Write-only; each message, the empty string included, is also echoed to standard output.
        /// </summary>
        private string Status {
            set {
                this.statusLabel.Text = value;
                // The tooltip shows the full text when a long message is clipped by the label.
                this.toolTip.SetToolTip(this.statusLabel, value);
                Console.WriteLine(value);
            }
        }

        protected override void OnLoad(EventArgs e) {
            // Restores saved server history before base.OnLoad, so Load handlers see it; a table
            // is created when nothing was saved.
            this.autoComplete.LoadCurrentState();
            if (this.autoComplete.TableData == null) {
                this.autoComplete.SetTableData();
            }

            base.OnLoad(e);
        }

        /// <summary>
        /// WriteLine with a format argument fills {0}, so one line names ProductInfo.ProductName
        /// and the next names MACRODIR; the same text goes on the server box, its read-only label
        /// and its caption.
        /// </summary>
        private void SetToolTips() {
            StringWriter writer = new StringWriter();
            writer.WriteLine("The host name or IP address of the destination server machine.");
            writer.WriteLine();
            writer.WriteLine("A port number can optionally be included after a colon as a suffix");
            writer.WriteLine("e.g. myserver:20.");
            writer.WriteLine();
            writer.WriteLine("For servers that host more than a single {0} configuration", ProductInfo.ProductName);
            writer.WriteLine("an absolute path to the {0} can optionally be supplied as a suffix.", "MACRODIR");
            writer.WriteLine("e.g. myserver/home/enviro/config");
            writer.WriteLine("e.g. myserver:11002/u/production/config");
            string text = writer.ToString();
            // Labels reuse the text box tooltips set in InitializeComponent, so this must run
            // after it.
            string userQuestion = this.toolTip.GetToolTip(this.userTextBox);
            string passwordQuestion = this.toolTip.GetToolTip(this.passwordTextBox);
            this.toolTip.SetToolTip(this.serverTextBox, text);
            this.toolTip.SetToolTip(this.serverReadOnlyTextbox, text);
            this.toolTip.SetToolTip(this.serverLabel, text);
            this.toolTip.SetToolTip(this.userLabel, userQuestion);
            this.toolTip.SetToolTip(this.passwordLabel, passwordQuestion);
        }

        /// <summary>
        /// Shows the dialog only when no server is known, or when the user name is blank and a
        /// default name exists; otherwise logs in silently. A blank user name with no default still
        /// takes the silent path. Returns the connection's final LoggedIn state, whatever path ran.
        /// </summary>
        public bool Login(RallaVikConnection loginConnection) {
            // Stored first because the handlers that run during ShowDialog below all use this
            // field.
            this.connection = loginConnection;
            // Clears all fields so values from an earlier call on this form don't leak into this
            // attempt, and so LoadMatchingCredentials sees an empty user name.
            this.serverTextBox.ResetText();
            this.userTextBox.ResetText();
            this.passwordTextBox.ResetText();
            this.rememberCheckBox.Checked = false;
            // Example: for an address with stored credentials, LoadMatchingCredentials fills the
            // user name and password, neither dialog branch matches, and the login runs silently.
            this.serverTextBox.Text = loginConnection.ServerAddress;
            this.LoadMatchingCredentials();
            try {
                // The server length is checked untrimmed here, unlike the user name, so an
                // all-space address takes a login path rather than the dialog.
                if (this.serverTextBox.Text.Length == 0) {
                    this.ShowDialog();
                }
                else if ((this.userTextBox.Text.Trim().Length == 0) && (this.DefaultUserName != null)) {
                    this.userTextBox.Text = this.DefaultUserName;
                    this.ShowDialog();
                }
                else {
                    this.LoginWithoutDialog();
                }
            }
            catch (Exception exception) {
                // Reached when ShowDialog or LoginWithoutDialog throws; the error goes to the
                // status label and a message box, then the form closes.
                this.Status = "Login failed: " + exception.Message;
                StringWriter writer = new StringWriter();
                writer.Write("An error occured while attempting to log in to ");
                writer.Write(this.serverTextBox.Text);
                writer.WriteLine(":");
                writer.WriteLine(exception.Message);
                MessageBox.Show(this, writer.ToString(), "Login Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
            }

            return loginConnection.LoggedIn;
        }

        /// <summary>
        /// Calls the blocking Login on the connection instead of InitiateLogin with timer polling,
        /// so the result is known on return; any failure falls back to the interactive dialog.
        /// </summary>
        private void LoginWithoutDialog() {
            Cursor.Current = Cursors.WaitCursor;
            try {
                if (this.connection.ServerAddress != this.serverTextBox.Text) {
                    this.connection.ServerAddress = this.serverTextBox.Text;
                }

                this.connection.Open();
                this.connection.Login(this.userTextBox.Text, this.passwordTextBox.Text);
                Cursor.Current = Cursors.Default;
            }
            catch (Exception exception) {
                // The cursor is reset before ShowDialog so the dialog does not open with the wait
                // cursor.
                Cursor.Current = Cursors.Default;
                // Setting the status before ShowDialog makes the failure reason visible when the
                // dialog opens, so the user can correct the details.
                this.Status = "Login failed:" + Environment.NewLine + exception.Message;
                this.ShowDialog();
            }
        }

        /// <summary>
        /// components holds commsTimer and toolTip, both created with it in InitializeComponent, so
        /// both are disposed here.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Escape also runs this, because the form's CancelButton is cancelButton.
        /// </summary>
        private void HandleCancelClick(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            // Closes a connection left open by a failed or pending attempt before the dialog goes
            // away.
            if (this.connection.IsOpen) {
                this.connection.Close();
            }

            this.Close();
        }

        /// <summary>
        /// AcceptButton is assigned only in serverTextBox_PreviewKeyDown, so Enter reaches this
        /// handler only after that has run.
        /// </summary>
        private void HandleLoginClick(object sender, EventArgs e) {
            // An open connection is closed first so every attempt starts from a fresh Open.
            try {
                if (this.connection.IsOpen) {
                    this.Status = "Closing existing connection.";
                    this.connection.Close();
                }

                // A blank or all-space server stops here with a message; any earlier connection is
                // already closed above.
                if (this.serverTextBox.Text.Trim().Length == 0) {
                    this.Status = "The server name must be entered.";
                }
                else {
                    this.Status = "Opening a connection.";
                    if (this.connection.ServerAddress != this.serverTextBox.Text) {
                        this.connection.ServerAddress = this.serverTextBox.Text;
                    }

                    Cursor.Current = Cursors.WaitCursor;
                    // Open and InitiateLogin can throw; the catch below resets the cursor and
                    // closes the connection so the next click starts clean.
                    this.connection.Open();
                    this.Status = "Sending a login request.";
                    // The reply arrives later through HandleLoginReply; it depends on commsTimer
                    // polling the connection, so the timer must start after this call succeeds.
                    this.connection.InitiateLogin(this.userTextBox.Text, this.passwordTextBox.Text, new HandleSimpleReply(this.HandleLoginReply));
                    // Clears the sending message once the request is out; HandleLoginReply sets
                    // the final text.
                    this.Status = string.Empty;
                    this.commsTimer.Start();
                }
            }
            catch (Exception exception) {
                this.Status = "Login failed: " + exception.Message;
                Cursor.Current = Cursors.Default;
                if (this.connection.IsOpen) {
                    this.connection.Close();
                }
            }
        }

        /// <summary>
        /// The callback passed to InitiateLogin. A non-null errorMessage means failure; otherwise
        /// LoggedIn decides. On success, setting DialogResult and closing ends ShowDialog and
        /// returns control to Login.
        /// </summary>
        private void HandleLoginReply(bool replyReceived, string errorMessage) {
            Cursor.Current = Cursors.WaitCursor;
            // Stops polling first so no further tick can report an error after the reply is
            // handled.
            this.commsTimer.Stop();
            // A reported error wins over the LoggedIn check.
            if (errorMessage != null) {
                this.Status = errorMessage;
            }
            else if (this.connection.LoggedIn) {
                this.Status = "Login succeeded.";
                this.DialogResult = DialogResult.OK;
                // Credentials are stored only after a confirmed successful login, never on
                // failure.
                if (this.rememberCheckBox.Checked) {
                    Credentials.Add(this.serverTextBox.Text, this.userTextBox.Text, this.passwordTextBox.Text);
                }

                this.Close();
            }
            else {
                // No error was reported but the connection is not logged in; the dialog stays open
                // for another attempt.
                this.Status = "Login failed.";
            }
        }

        /// <summary>
        /// Pumps the connection on each tick so a pending reply can reach HandleLoginReply; a
        /// closed connection makes the tick do nothing.
        /// </summary>
        private void CheckForCommunications(object sender, EventArgs e) {
            try {
                if (this.connection.IsOpen) {
                    this.connection.CommunicateIfNeeded();
                }
            }
            catch (Exception exception) {
                // Polling stops and the connection closes before the message box, since the timer
                // would otherwise keep ticking while the modal box is shown.
                this.commsTimer.Stop();
                if (this.connection.IsOpen) {
                    this.connection.Close();
                }

                this.Status = "Login failed: " + exception.Message;
                StringWriter writer = new StringWriter();
                writer.Write("An error occured while communicating to ");
                writer.Write(this.serverTextBox.Text);
                writer.WriteLine(":");
                writer.WriteLine(exception.Message);
                MessageBox.Show(this, writer.ToString(), "Login Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
            }
        }

        private void HandleServerNameChanged(object sender, EventArgs e) {
            // Keeps the read-only mirror in sync, because either control may be the visible one.
            this.serverReadOnlyTextbox.Text = this.serverTextBox.Text;
        }

        /// <summary>
        /// Leaving the server box is one of three triggers for the credential lookup; the
        /// autocomplete list closing and Enter in the box are the others.
        /// </summary>
        private void serverTextBox_Leave(object sender, EventArgs e) {
            this.LoadMatchingCredentials();
        }

        /// <summary>
        /// Looks up the current server text. On a match it ticks Remember, so a later successful
        /// login passes the same details to Credentials.Add again.
        /// </summary>
        private void LoadMatchingCredentials() {
            // Fills stored details only when no user name is entered, so a typed name is never
            // overwritten.
            if (this.userTextBox.Text.Trim().Length == 0) {
                // A null result means nothing is stored for this server, and the fields are left
                // as they are.
                Credentials credentials = Credentials.GetCredentials(this.serverTextBox.Text);
                if (credentials != null) {
                    this.userTextBox.Text = credentials.UserName;
                    this.passwordTextBox.Text = credentials.Password;
                    this.rememberCheckBox.Checked = true;
                    // Focus moves to Login so Enter submits the filled-in details.
                    this.loginButton.Focus();
                }
            }
        }

        private void autoComplete_DropDownClosed(object sender, Syncfusion.Windows.Forms.PopupClosedEventArgs e) {
            this.LoadMatchingCredentials();
        }

        private void serverTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            // While the suggestion list is open, Enter must pick a suggestion, so the form's
            // accept button is detached until the list closes.
            if (!this.autoComplete.IsDropDownShowing()) {
                this.AcceptButton = this.loginButton;
                // PreviewKeyDown runs before the form treats Enter as a dialog key, so this same
                // press both fills credentials and, with AcceptButton now set, triggers the Login
                // button.
                if (e.KeyCode == Keys.Return) {
                    this.LoadMatchingCredentials();
                }
            }
            else {
                this.AcceptButton = null;
            }
        }

        /// <summary>
        /// Builds the logo and title in a white top panel and the fields on a gradient panel that
        /// fills the rest. It wires every event handler, sets the 250 ms timer interval and loads
        /// both logos, one of which the constructor hides.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginForm));
            this.gradientPanel = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.serverReadOnlyTextbox = new System.Windows.Forms.Label();
            this.statusLabel = new System.Windows.Forms.Label();
            this.rememberCheckBox = new System.Windows.Forms.CheckBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.loginButton = new System.Windows.Forms.Button();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.userLabel = new System.Windows.Forms.Label();
            this.serverLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.userTextBox = new System.Windows.Forms.TextBox();
            this.serverTextBox = new System.Windows.Forms.TextBox();
            this.topPanel = new System.Windows.Forms.Panel();
            this.rallaVikPictureBox = new System.Windows.Forms.PictureBox();
            this.titleSecondLineLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.spectraViewPictureBox = new System.Windows.Forms.PictureBox();
            this.autoComplete = new Syncfusion.Windows.Forms.Tools.AutoComplete();
            this.autoCompleteDataColumnInfo1 = new Syncfusion.Windows.Forms.Tools.AutoCompleteDataColumnInfo("Column0", 100, true);
            this.commsTimer = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel)).BeginInit();
            this.gradientPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rallaVikPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectraViewPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoComplete)).BeginInit();
            this.SuspendLayout();
            // 
            // gradientPanel
            // 
            this.gradientPanel.BackgroundColor = new Syncfusion.Drawing.BrushInfo(Syncfusion.Drawing.GradientStyle.BackwardDiagonal, System.Drawing.Color.White, System.Drawing.Color.LightSteelBlue);
            this.gradientPanel.BorderColor = System.Drawing.Color.Black;
            this.gradientPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gradientPanel.Controls.Add(this.serverReadOnlyTextbox);
            this.gradientPanel.Controls.Add(this.statusLabel);
            this.gradientPanel.Controls.Add(this.rememberCheckBox);
            this.gradientPanel.Controls.Add(this.cancelButton);
            this.gradientPanel.Controls.Add(this.loginButton);
            this.gradientPanel.Controls.Add(this.passwordLabel);
            this.gradientPanel.Controls.Add(this.userLabel);
            this.gradientPanel.Controls.Add(this.serverLabel);
            this.gradientPanel.Controls.Add(this.passwordTextBox);
            this.gradientPanel.Controls.Add(this.userTextBox);
            this.gradientPanel.Controls.Add(this.serverTextBox);
            this.gradientPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gradientPanel.Location = new System.Drawing.Point(0, 114);
            this.gradientPanel.Name = "gradientPanel";
            this.gradientPanel.Size = new System.Drawing.Size(352, 172);
            this.gradientPanel.TabIndex = 1;
            // 
            // serverReadOnlyTextbox
            // 
            this.serverReadOnlyTextbox.AutoSize = true;
            this.serverReadOnlyTextbox.BackColor = System.Drawing.Color.Transparent;
            this.serverReadOnlyTextbox.Location = new System.Drawing.Point(103, 0);
            this.serverReadOnlyTextbox.Name = "serverReadOnlyTextbox";
            this.serverReadOnlyTextbox.Size = new System.Drawing.Size(56, 13);
            this.serverReadOnlyTextbox.TabIndex = 7;
            this.serverReadOnlyTextbox.Text = "server text";
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.statusLabel.BackColor = System.Drawing.Color.Transparent;
            this.statusLabel.Location = new System.Drawing.Point(4, 126);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(344, 42);
            this.statusLabel.TabIndex = 6;
            // 
            // rememberCheckBox
            // 
            this.rememberCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.rememberCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.rememberCheckBox.Location = new System.Drawing.Point(103, 72);
            this.rememberCheckBox.Name = "rememberCheckBox";
            this.rememberCheckBox.Size = new System.Drawing.Size(207, 24);
            this.rememberCheckBox.TabIndex = 3;
            this.rememberCheckBox.Text = "Remember login details";
            this.toolTip.SetToolTip(this.rememberCheckBox, "Stores successful user name and password combinations to save typing for future " +
                    "login attempts.");
            this.rememberCheckBox.UseVisualStyleBackColor = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.Location = new System.Drawing.Point(238, 96);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(72, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.toolTip.SetToolTip(this.cancelButton, "Cancels the login attempt.");
            this.cancelButton.UseVisualStyleBackColor = false;
            this.cancelButton.Click += new System.EventHandler(this.HandleCancelClick);
            // 
            // loginButton
            // 
            this.loginButton.BackColor = System.Drawing.Color.Transparent;
            this.loginButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.loginButton.Location = new System.Drawing.Point(103, 96);
            this.loginButton.Name = "loginButton";
            this.loginButton.Size = new System.Drawing.Size(75, 23);
            this.loginButton.TabIndex = 4;
            this.loginButton.Text = "Login";
            this.toolTip.SetToolTip(this.loginButton, "Click the login button to log in to a server with the supplied user name and pass" +
                    "word.");
            this.loginButton.UseVisualStyleBackColor = false;
            this.loginButton.Click += new System.EventHandler(this.HandleLoginClick);
            // 
            // passwordLabel
            // 
            this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
            this.passwordLabel.Location = new System.Drawing.Point(19, 48);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(78, 23);
            this.passwordLabel.TabIndex = 5;
            this.passwordLabel.Text = "Password:";
            // 
            // userLabel
            // 
            this.userLabel.BackColor = System.Drawing.Color.Transparent;
            this.userLabel.Location = new System.Drawing.Point(19, 24);
            this.userLabel.Name = "userLabel";
            this.userLabel.Size = new System.Drawing.Size(78, 23);
            this.userLabel.TabIndex = 4;
            this.userLabel.Text = "User Name:";
            // 
            // serverLabel
            // 
            this.serverLabel.BackColor = System.Drawing.Color.Transparent;
            this.serverLabel.Location = new System.Drawing.Point(19, 0);
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.Size = new System.Drawing.Size(78, 23);
            this.serverLabel.TabIndex = 3;
            this.serverLabel.Text = "Server:";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.passwordTextBox.Location = new System.Drawing.Point(103, 48);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(207, 20);
            this.passwordTextBox.TabIndex = 2;
            this.toolTip.SetToolTip(this.passwordTextBox, "The password that authenticates the user login.");
            // 
            // userTextBox
            // 
            this.userTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.userTextBox.Location = new System.Drawing.Point(103, 24);
            this.userTextBox.Name = "userTextBox";
            this.userTextBox.Size = new System.Drawing.Size(207, 20);
            this.userTextBox.TabIndex = 1;
            this.toolTip.SetToolTip(this.userTextBox, "The user on the server to log in as.");
            // 
            // serverTextBox
            // 
            this.serverTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.autoComplete.SetAutoComplete(this.serverTextBox, Syncfusion.Windows.Forms.Tools.AutoCompleteModes.AutoSuggest);
            this.serverTextBox.Location = new System.Drawing.Point(103, 0);
            this.serverTextBox.Name = "serverTextBox";
            this.serverTextBox.Size = new System.Drawing.Size(207, 20);
            this.serverTextBox.TabIndex = 0;
            this.serverTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.serverTextBox_PreviewKeyDown);
            this.serverTextBox.Leave += new System.EventHandler(this.serverTextBox_Leave);
            this.serverTextBox.TextChanged += new System.EventHandler(this.HandleServerNameChanged);
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.Color.White;
            this.topPanel.Controls.Add(this.rallaVikPictureBox);
            this.topPanel.Controls.Add(this.titleSecondLineLabel);
            this.topPanel.Controls.Add(this.titleLabel);
            this.topPanel.Controls.Add(this.spectraViewPictureBox);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(352, 114);
            this.topPanel.TabIndex = 2;
            // 
            // rallaVikPictureBox
            // 
            this.rallaVikPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("rallaVikPictureBox.Image")));
            this.rallaVikPictureBox.Location = new System.Drawing.Point(18, 6);
            this.rallaVikPictureBox.Name = "rallaVikPictureBox";
            this.rallaVikPictureBox.Size = new System.Drawing.Size(125, 102);
            this.rallaVikPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.rallaVikPictureBox.TabIndex = 21;
            this.rallaVikPictureBox.TabStop = false;
            // 
            // titleSecondLineLabel
            // 
            this.titleSecondLineLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.titleSecondLineLabel.Font = new System.Drawing.Font("Georgia", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleSecondLineLabel.Location = new System.Drawing.Point(174, 48);
            this.titleSecondLineLabel.Name = "titleSecondLineLabel";
            this.titleSecondLineLabel.Size = new System.Drawing.Size(174, 24);
            this.titleSecondLineLabel.TabIndex = 20;
            this.titleSecondLineLabel.Text = "Login";
            // 
            // titleLabel
            // 
            this.titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.titleLabel.Font = new System.Drawing.Font("Georgia", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.Location = new System.Drawing.Point(174, 18);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(174, 30);
            this.titleLabel.TabIndex = 17;
            this.titleLabel.Text = "SpectraView";
            // 
            // spectraViewPictureBox
            // 
            this.spectraViewPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("spectraViewPictureBox.Image")));
            this.spectraViewPictureBox.Location = new System.Drawing.Point(12, 12);
            this.spectraViewPictureBox.Name = "spectraViewPictureBox";
            this.spectraViewPictureBox.Size = new System.Drawing.Size(140, 70);
            this.spectraViewPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.spectraViewPictureBox.TabIndex = 0;
            this.spectraViewPictureBox.TabStop = false;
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
            this.autoComplete.CategoryName = "Server";
            this.autoComplete.Columns.Add(this.autoCompleteDataColumnInfo1);
            this.autoComplete.IgnoreCase = false;
            this.autoComplete.ParentForm = this;
            this.autoComplete.PreferredHeight = 200;
            this.autoComplete.SelectedIndex = -1;
            this.autoComplete.SelectedValue = "";
            this.autoComplete.ShowCloseButton = true;
            this.autoComplete.ShowGripper = true;
            this.autoComplete.DropDownClosed += new Syncfusion.Windows.Forms.PopupClosedEventHandler(this.autoComplete_DropDownClosed);
            // 
            // autoCompleteDataColumnInfo1
            // 
            this.autoCompleteDataColumnInfo1.ColumnHeaderText = "Column0";
            this.autoCompleteDataColumnInfo1.ImageColumn = false;
            this.autoCompleteDataColumnInfo1.MatchingColumn = false;
            this.autoCompleteDataColumnInfo1.Visible = true;
            // 
            // commsTimer
            // 
            this.commsTimer.Interval = 250;
            this.commsTimer.Tick += new System.EventHandler(this.CheckForCommunications);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 250;
            this.toolTip.ShowAlways = true;
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // LoginForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(352, 286);
            this.Controls.Add(this.gradientPanel);
            this.Controls.Add(this.topPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(360, 320);
            this.Name = "LoginForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Login";
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanel)).EndInit();
            this.gradientPanel.ResumeLayout(false);
            this.gradientPanel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rallaVikPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spectraViewPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.autoComplete)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
