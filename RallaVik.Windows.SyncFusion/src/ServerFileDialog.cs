/*
 * Lets the user browse directories on a server connection and choose a file, whose full path is
 * returned through SelectedPath with DialogResult.OK. The constructor loads per-server preferences
 * from an XML file in isolated storage and restores the saved file type. OnLoad logs in if needed,
 * subscribes to the connection's reply events and starts the first listing. Directory contents can
 * arrive over several replies; each reply's new entries are filtered by the selected file type
 * into pendingUpdates and then written to the bound grid in batches, and a 500 ms sortTimer
 * flushes and sorts them. On OK, the preference for this server is saved, and static fields carry
 * the last server, directory, extension and sort order over to the next dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using RallaVik.Common;
using RallaVik.Data;
using RallaVik.Windows;
using Syncfusion.Windows.Forms.Grid;
using Math=System.Math;
using Environment=System.Environment;

namespace RallaVik.Windows.SyncFusion {
    public class ServerFileDialog : Form {
        /// <summary>
        /// Threshold: once this many filtered entries are waiting in pendingUpdates,
        /// UpdateFilteredFileList writes all of them to the grid without waiting for sortTimer.
        /// </summary>
        private const int UPDATE_CHUNK_SIZE = 20;
        /// <summary>
        /// Name of the XML file in the user's isolated store that holds the
        /// ServerFileDialogSettings for every server.
        /// </summary>
        private const string SETTINGS_FILE = "ServerFileDialogSettings.xml";

        #region Private Declarations

        private readonly RallaVikConnection connection;
        private string selectedPath;
        /// <summary>
        /// True from InitiateDirectoryDisplay until a reply with Completed set arrives; while it is
        /// true, further InitiateDirectoryDisplay calls are ignored.
        /// </summary>
        private bool directoryListInProgress;
        /// <summary>
        /// Guards against attaching the connection handlers twice, which would run each reply
        /// handler twice.
        /// </summary>
        private bool subscribedToRallaVikEvents;
        /// <summary>
        /// Latest Entries list from a directory contents reply; null from the start of a new
        /// listing until its first reply.
        /// </summary>
        private TypedBindingList fileList;
        /// <summary>
        /// Number of fileList entries already filtered; each reply only examines entries from here
        /// on, and a value of 0 makes UpdateFilteredFileList clear the grid list first.
        /// </summary>
        private int fileListProcessedCount;
        /// <summary>
        /// The grid's data source: entries of the current directory that pass the file type filter,
        /// in display order.
        /// </summary>
        private readonly TypedBindingList filteredFileList = new TypedBindingList(typeof(IDirectoryEntry));
        /// <summary>
        /// Filtered entries waiting to be added to filteredFileList, held back so the grid is not
        /// redrawn once per entry.
        /// </summary>
        private readonly List<IDirectoryEntry> pendingUpdates = new List<IDirectoryEntry>();
        /// <summary>
        /// Grid column indexes, resolved from the bound columns' mapping names in the constructor
        /// and used to recognise columns in cell and header events.
        /// </summary>
        private readonly int readOnlyIndex;
        private readonly int fileNameIndex;
        private readonly int sizeIndex;
        private readonly int lastModifiedIndex;
        /// <summary>
        /// Replaced by LoadSettings in the constructor; after OkClicked it holds one
        /// ServerPreference per server address.
        /// </summary>
        private ServerFileDialogSettings settings = new ServerFileDialogSettings();
        private string filter = string.Empty;

        /// <summary>
        /// Isolated store cache shared by all dialogs, created on first use of Storage.
        /// </summary>
        private static IsolatedStorageFile storage;

        //  The last server the dialog was opened with.
        private static string lastServer;

        //  The last directory to appear in the dialog.
        private static string lastDirectory;

        //  The last file extension selected.
        private static string lastExtension;

        //  Last sort criteria used, start with file ascending.
        private static GridSortOrder gridSortOrder;

        private Label fileNameLabel;
        private Label fileTypeLabel;
        private ComboBox fileTypeCombo;
        private Button okButton;
        private Button cancelButton;
        private Label directoryLabel;
        private Button directoryUpButton;
        private ImageList imageList;
        private TextBox directory;
        private TextBox server;
        private Label serverLabel;
        private ImageList fileImageList;
        private IContainer components;
        private GridDataBoundGrid fileGrid;
        private Button homeButton;
        private ToolTip toolTip;
        /// <summary>
        /// The saved preference for this connection's server address, or a new one carrying only
        /// that address; OkClicked stores it back in settings.
        /// </summary>
        private readonly ServerPreference preference;
        private TextBox fileName;
        private GridBoundColumn readOnlyColumn;
        private GridBoundColumn fileNameColumn;
        private System.Windows.Forms.Timer timer;
        private GridBoundColumn dateModifiedColumn;
        private ImageList readOnlyImageList;
        private Button reportsButton;
        private Button schematButton;
        private Button helpButton;
        private Button overviewButton;
        private GridBoundColumn sizeColumn;
        private System.Windows.Forms.Timer sortTimer;
        /// <summary>
        /// DefaultFolder from the saved preference; OnLoad lists it only if no other listing is
        /// already running.
        /// </summary>
        private readonly string defaultDirectory;
        /// <summary>
        /// Static, so a home directory fetched once is reused by later dialogs; the shortcut
        /// buttons derive their folders from its parent.
        /// </summary>
        private static string homeDirectory;

        #endregion

        #region Constructors

        public ServerFileDialog(RallaVikConnection connection) {
            InitializeComponent();
            // The sort order is static and survives between dialog instances, so only the first
            // instance sets file ascending.
            if (gridSortOrder == GridSortOrder.NotSet) {
                gridSortOrder = GridSortOrder.FileAscending;
            }

            this.connection = connection;
            server.Text = connection.HostName;
            fileGrid.DataSource = filteredFileList;

            //  Set the columns that will be sorted
            readOnlyIndex = fileGrid.Binder.NameToColIndex(readOnlyColumn.MappingName);
            sizeIndex = fileGrid.Binder.NameToColIndex(sizeColumn.MappingName);
            lastModifiedIndex = fileGrid.Binder.NameToColIndex(dateModifiedColumn.MappingName);
            fileNameIndex = fileGrid.Binder.NameToColIndex(fileNameColumn.MappingName);

            //  Register for cell info events that allow us to format the grid
            fileGrid.Model.QueryCellInfo += new GridQueryCellInfoEventHandler(Model_QueryCellInfo);

            //  Disable OK since a filename is not entered yet.  It will be enabled when users
            //  selects a file name.
            okButton.Enabled = false;

            //  Load previously set preferences
            LoadSettings();

            //  Find a preference that matches this server address
            foreach (ServerPreference savedPreference in settings.ServerSettings) {
                // There is no break, so if several saved preferences share this address, the last
                // one wins.
                if (savedPreference.ServerAddress == connection.ServerAddress) {
                    preference = savedPreference;
                }
            }

            //  Apply a filter for all file types
            Filter = "All Files (*)|*|" +
                     "Graphic Files (*.dgt)|.dgt|" +
                     "Metascripts (*.ms)|.ms|" +
                     "Report Templates (*.rep)|.rep|" +
                     "dBase Files (*.dbf)|.dbf";

            //  Get defaultDirectory and homeDirectory from preference
            if (preference != null) {
                defaultDirectory = preference.DefaultFolder;
                homeDirectory = preference.HomeDirectory;
            }
                //  Preference will store a default folder and home directory next time the dialog is
                //  opened for that server
            else {
                preference = new ServerPreference();
                preference.ServerAddress = connection.ServerAddress;
            }
        }

        /// <summary>
        /// Builds the controls only; connection and preference stay null.
        /// </summary>
        public ServerFileDialog() {
            InitializeComponent();
        }

        #endregion

        protected override void OnLoad(EventArgs e) {
            // Shows the login form when needed; if the user is still not logged in afterwards, the
            // else branch below closes the dialog.
            if (!connection.LoggedIn) {
                LoginForm loginForm = new LoginForm();
                loginForm.Login(connection);
            }

            if (connection.LoggedIn) {
                try {
                    //  Check whether the dialog was last opened on this same server
                    bool connectionExists = (lastServer == connection.ServerAddress);

                    //  Ensure that the current directory and directory contents replies of the
                    //  connection are handled by this dialog.
                    SubscribeToRallaVikEvents();

                    //  Initially set the extension.  The user can later change the extension using
                    //  the fileTypeCombo control. The extension will only be set once (until the next
                    //  time user clicks open button)
                    if(StringTool.IsDefined(lastExtension)){
                        // Restores the previous extension only when the dialog reopens on the same
                        // server and the current selection yields no extension, e.g. "All Files
                        // (*)"; a specific saved file type chosen in the constructor is kept.
                        if(connectionExists && Extension == string.Empty){
                            Extension = lastExtension;
                        }
                    }

                    // Reopening on the same server resumes at the last directory shown; otherwise
                    // the home directory is fetched only when neither the static copy nor the
                    // preference has one.
                    if (StringTool.IsDefined(lastDirectory) && connectionExists != false) {
                        InitiateDirectoryDisplay(lastDirectory);
                    } else if (homeDirectory == null || preference.HomeDirectory == null) {
                        //  Store home directory locally in order to use it next ServerFileDialog session
                        connection.InitiateGetCurrentDirectory();
                        homeDirectory = connection.GetCurrentDirectory();
                        preference.HomeDirectory = homeDirectory;
                    }
                    timer.Start();

                    // InitiateDirectoryDisplay ignores calls while a listing is running, so the
                    // default folder is shown only when the last-directory listing above was not
                    // started.
                    if (!string.IsNullOrEmpty(defaultDirectory)){
                        InitiateDirectoryDisplay(defaultDirectory);
                    }

                } catch (Exception ex) {
                    // Any failure while starting is reported, and the form closes without
                    // finishing the load.
                    MessageBox.Show("Error getting current directory information." + Environment.NewLine + ex.Message,
                                    "Directory Access Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Close();
                    return;
                }
                base.OnLoad(e);
            } else {
                Close();
            }

            base.OnLoad(e);
          
        }

        #region Methods

        protected override void OnLayout(LayoutEventArgs levent) {
            base.OnLayout(levent);
            // Column widths are recomputed on every layout pass, e.g. when the form is resized.
            ResizeColumns();
        }

        /// <summary>
        /// Size the grid columns.
        /// </summary>
        private void ResizeColumns() {
            // The file name column takes the width left over after the fixed date and size columns
            // and the R/W column's current width.
            const int datePaneWidth = 130;
            const int sizePaneWidth = 60;

            //  Get the read/write column width
            int readOnlyColWidth = fileGrid.GetColWidth(readOnlyIndex);

            //  Set the other columns
            fileGrid.SetColWidth(lastModifiedIndex, lastModifiedIndex, datePaneWidth);
            fileGrid.SetColWidth(sizeIndex, sizeIndex, sizePaneWidth);

            //  Set the file name column
            int fileWidth = fileGrid.ClientSize.Width - datePaneWidth - sizePaneWidth - readOnlyColWidth;
            // Example: a client width of 300 with an R/W width of 30 leaves 300-130-60-30=80,
            // which is raised to 120.
            if (fileWidth < 120) {
                fileWidth = 120;
            }
            fileGrid.SetColWidth(fileNameIndex, fileNameIndex, fileWidth);
        }

        /// <summary>
        /// Display the icons and additional information for the grid.  This function is called whenever
        /// the grid queries the style of a cell.
        /// </summary>
        private void Model_QueryCellInfo(object sender, GridQueryCellInfoEventArgs e) {
            //  Get the list index of this row
            int index = fileGrid.Binder.RowIndexToListManagerPosition(e.RowIndex);

            //  Get the current DirectoryEntry object of the current row.
            IDirectoryEntry directoryEntry = null;

            //  Can't get the row unless the index is valid
            if (index >= 0 && index < filteredFileList.Count) {
                directoryEntry = filteredFileList[index] as IDirectoryEntry;
            }

            //  If directory entry couldn't be obtained, return
            if (directoryEntry == null) {
                return;
            }

            // Icon indexes refer to fileImageList, the file name column's image list: 0 for an
            // unrecognised type, 1 for a directory, and 2 to 5 for .dbf, .dgt, .ms and .rep,
            // compared case-insensitively.
            if (e.ColIndex == fileNameIndex) {
                int iconIndex = 0; //  If the "if/else" structures below doesn't execute then file type is not recognized, so do not display an icon
                if (directoryEntry.Directory) {
                    iconIndex = 1;
                } else {
                    string extension = Path.GetExtension(directoryEntry.FileName).ToLower();
                    if (extension == ".dbf") {
                        iconIndex = 2;
                    }
                    else if (extension == ".dgt") {
                        iconIndex = 3;
                    }
                    else if (extension == ".ms") {
                        iconIndex = 4;
                    }
                    else if (extension == ".rep") {
                        iconIndex = 5;
                    }
                }
                e.Style.ImageIndex = iconIndex;
            } else if (e.ColIndex == readOnlyIndex) {
                // The image list is reset first so writable rows show no image; only read-only
                // entries get the lock image from readOnlyImageList.
                e.Style.ResetImageList();
                if (directoryEntry.ReadOnly) {
                    e.Style.ImageList = readOnlyImageList;
                    e.Style.ImageIndex = 0;
                }
            } else if (e.ColIndex == sizeIndex) {
                int i = e.RowIndex - 1;
                if (i >= 0 && i < filteredFileList.Count) {
                    int size = directoryEntry.FileSize;
                    // Sizes below 1024 bytes show as 1 KB. Larger sizes are divided by 1024 and
                    // rounded half to even by Math.Round, so both 1536 and 2560 bytes show as 2
                    // KB. Directories show a blank size.
                    if (size < 1024) {
                        size = 1024;
                    }
                    string strSize = Math.Round((double) size/1024) + " KB";

                    e.Style.CellValue = directoryEntry.Directory ? string.Empty : strSize;
                }
            }
        }

        protected override void OnClosed(EventArgs e) {
            base.OnClosed(e);

            // Records where this dialog ended; OnLoad of the next instance reads these static
            // fields to resume on the same server.
            if (!this.DesignMode) {
                lastDirectory = directory.Text;
                lastExtension = Extension;
                lastServer = connection == null ? string.Empty : connection.ServerAddress;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The selected path.
        /// </summary>
        public string SelectedPath {
            get { return selectedPath; }
        }

        /// <summary>
        /// Establish the file types we'll display and provide for entry as plain text.
        /// </summary>
        public string Extension {
            // The extension is taken from the selected combo text, after the first '*' following
            // '(' and up to ')': "Graphic Files (*.dgt)" gives ".dgt", while "All Files (*)" gives
            // an empty string, which means no filtering.
            get {
                if (fileTypeCombo.SelectedItem != null) {
                    string s = fileTypeCombo.SelectedItem.ToString();

                    //  Append the text within the parentheses, and contained with a *.typeexample.ext
                    //  to the file name anaytmes when the returned value is defined.
                    int i = s.IndexOf('(');
                    if (i >= 0) {
                        i = s.IndexOf( '*', i);
                    }

                    int j = s.IndexOf(')');

                    //  If parentheses were not found (i at the right of j), check for a filename
                    //  account of all files of a given extension ("*.ext").
                    if (i >= 0 && j > i) {
                        s = s.Substring(i + 1, j - i - 1);
                        return s.Trim();
                    }

                    // Items added by the setter, such as "*.xyz", have no parentheses and reach
                    // this point, yielding ".xyz".
                    int k = s.IndexOf("*.");

                    //  Control when the string is of the format (x*.*)
                    if (k >= 0) {
                        s = s.Substring(k + 1);
                        return s.Trim();
                    }
                }

                // No selection, or text matching neither pattern, means no filter.
                return string.Empty;
            }
            set {
                // The lowered value is looked up by substring search in the combo items and the
                // first match is selected, so ".ms" selects "Metascripts (*.ms)". An unknown value
                // gets a new item, e.g. ".xyz" adds "*.xyz". Any selection change raises
                // SelectedIndexChanged, which re-filters through SelectFileType.
                value = value.Trim().ToLower();

                if (value.Length == 0) {
                    // Clearing the selection makes the getter return an empty extension, so all
                    // files show.
                    fileTypeCombo.SelectedIndex = -1;
                    return;
                }

                int i;
                string s;

                for (i = 0; i < fileTypeCombo.Items.Count; i++) {
                    s = fileTypeCombo.Items[i].ToString();
                    if (s.IndexOf(value) >= 0) {
                        fileTypeCombo.SelectedIndex = i;
                        return;
                    }
                }

                int pos = fileTypeCombo.Items.Add("*" + value);
                fileTypeCombo.SelectedIndex = pos;
            }
        }

        /// <summary>
        /// The selection of extensions to filter.
        /// </summary>
        public string Filter {
            get { return filter; }
            // Only the parts at even positions, the descriptions, become combo items; the parts at
            // odd positions are kept in filter, but Extension parses the description text instead.
            // The preference's saved file type is reselected if it is still among the items;
            // otherwise the first item is selected.
            set {
                filter = value;
                fileTypeCombo.Items.Clear();

                // Example: "All Files (*)|*|Graphic Files (*.dgt)|.dgt" yields the items "All
                // Files (*)" and "Graphic Files (*.dgt)".
                string[] parts = value.Split("|".ToCharArray());
                for (int i = 0; i < parts.Length; i += 2) {
                    fileTypeCombo.Items.Add(parts[i].Trim());
                }

                if (preference != null && preference.FileType != null && fileTypeCombo.Items.Contains(preference.FileType)) {
                    fileTypeCombo.SelectedItem = preference.FileType;
                } else {
                    fileTypeCombo.SelectedIndex = 0;
                }
            }
        }

        public bool AutomaticallyAddExtension { get; set; }

        #endregion

        #region Clean-up Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed, otherwise false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }

                // Detaches from the connection's events so that it no longer calls this form's
                // handlers after disposal.
                UnsubscribeFromRallaVikEvents();
            }

            base.Dispose(disposing);
        }

        #endregion

        // Subscribes to the rallavikconnection event if it's not already subscribed
        private void SubscribeToRallaVikEvents() {
            if (connection != null && !subscribedToRallaVikEvents) {
                subscribedToRallaVikEvents = true;
                connection.CurrentDirectoryReceived += HandleCurrentDirectoryReply;
                connection.DirectoryContentsReceived += HandleDirectoryContentsReply;
            }
        }

        // Unsubscribes from the rallavikconnection event if it's currently subscribed
        private void UnsubscribeFromRallaVikEvents() {
            if (connection != null && subscribedToRallaVikEvents) {
                subscribedToRallaVikEvents = false;
                connection.CurrentDirectoryReceived -= HandleCurrentDirectoryReply;
                connection.DirectoryContentsReceived -= HandleDirectoryContentsReply;
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ServerFileDialog));
            GridStyleInfo gridStyleInfo = new GridStyleInfo();
            this.fileNameLabel = new Label();
            this.fileTypeLabel = new System.Windows.Forms.Label();
            this.fileName = new System.Windows.Forms.TextBox();
            this.fileTypeCombo = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.directoryLabel = new System.Windows.Forms.Label();
            this.directory = new System.Windows.Forms.TextBox();
            this.directoryUpButton = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.server = new System.Windows.Forms.TextBox();
            this.serverLabel = new System.Windows.Forms.Label();
            this.fileImageList = new System.Windows.Forms.ImageList(this.components);
            this.fileGrid = new Syncfusion.Windows.Forms.Grid.GridDataBoundGrid();
            this.fileNameColumn = new Syncfusion.Windows.Forms.Grid.GridBoundColumn();
            this.dateModifiedColumn = new Syncfusion.Windows.Forms.Grid.GridBoundColumn();
            this.sizeColumn = new Syncfusion.Windows.Forms.Grid.GridBoundColumn();
            this.readOnlyColumn = new Syncfusion.Windows.Forms.Grid.GridBoundColumn();
            this.readOnlyImageList = new System.Windows.Forms.ImageList(this.components);
            this.homeButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.reportsButton = new System.Windows.Forms.Button();
            this.schematButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.overviewButton = new System.Windows.Forms.Button();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.sortTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.fileGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // fileNameLabel
            // 
            this.fileNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.fileNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.fileNameLabel.Location = new System.Drawing.Point(6, 310);
            this.fileNameLabel.Name = "fileNameLabel";
            this.fileNameLabel.Size = new System.Drawing.Size(78, 23);
            this.fileNameLabel.TabIndex = 0;
            this.fileNameLabel.Text = "File name:";
            // 
            // fileTypeLabel
            // 
            this.fileTypeLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.fileTypeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.fileTypeLabel.Location = new System.Drawing.Point(6, 334);
            this.fileTypeLabel.Name = "fileTypeLabel";
            this.fileTypeLabel.Size = new System.Drawing.Size(78, 23);
            this.fileTypeLabel.TabIndex = 1;
            this.fileTypeLabel.Text = "File of type:";
            // 
            // fileName
            // 
            this.fileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fileName.Location = new System.Drawing.Point(72, 310);
            this.fileName.Name = "fileName";
            this.fileName.Size = new System.Drawing.Size(258, 20);
            this.fileName.TabIndex = 2;
            this.fileName.TextChanged += new System.EventHandler(this.fileName_TextChanged);
            this.fileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FileNameKeyDown);
            // 
            // fileTypeCombo
            // 
            this.fileTypeCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.fileTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fileTypeCombo.Location = new System.Drawing.Point(72, 334);
            this.fileTypeCombo.Name = "fileTypeCombo";
            this.fileTypeCombo.Size = new System.Drawing.Size(258, 21);
            this.fileTypeCombo.TabIndex = 3;
            this.fileTypeCombo.SelectedIndexChanged += new System.EventHandler(this.SelectFileType);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okButton.Location = new System.Drawing.Point(336, 310);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.OkClicked);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelButton.Location = new System.Drawing.Point(336, 334);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.CancelClicked);
            // 
            // directoryLabel
            // 
            this.directoryLabel.Location = new System.Drawing.Point(6, 31);
            this.directoryLabel.Name = "directoryLabel";
            this.directoryLabel.Size = new System.Drawing.Size(66, 23);
            this.directoryLabel.TabIndex = 7;
            this.directoryLabel.Text = "Directory:";
            // 
            // directory
            // 
            this.directory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.directory.Location = new System.Drawing.Point(72, 30);
            this.directory.Name = "directory";
            this.directory.Size = new System.Drawing.Size(234, 20);
            this.directory.TabIndex = 8;
            this.directory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DirectoryKeyDown);
            // 
            // directoryUpButton
            // 
            this.directoryUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.directoryUpButton.ImageIndex = 0;
            this.directoryUpButton.ImageList = this.imageList;
            this.directoryUpButton.Location = new System.Drawing.Point(312, 28);
            this.directoryUpButton.Name = "directoryUpButton";
            this.directoryUpButton.Size = new System.Drawing.Size(30, 23);
            this.directoryUpButton.TabIndex = 9;
            this.toolTip.SetToolTip(this.directoryUpButton, "Go up a directory level.");
            this.directoryUpButton.Click += new System.EventHandler(this.UpDirectoryClicked);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            // 
            // server
            // 
            this.server.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.server.Location = new System.Drawing.Point(72, 6);
            this.server.Name = "server";
            this.server.ReadOnly = true;
            this.server.Size = new System.Drawing.Size(234, 20);
            this.server.TabIndex = 10;
            // 
            // serverLabel
            // 
            this.serverLabel.Location = new System.Drawing.Point(6, 7);
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.Size = new System.Drawing.Size(66, 23);
            this.serverLabel.TabIndex = 11;
            this.serverLabel.Text = "Server:";
            // 
            // fileImageList
            // 
            this.fileImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("fileImageList.ImageStream")));
            this.fileImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.fileImageList.Images.SetKeyName(0, "");
            this.fileImageList.Images.SetKeyName(1, "");
            this.fileImageList.Images.SetKeyName(2, "");
            this.fileImageList.Images.SetKeyName(3, "");
            this.fileImageList.Images.SetKeyName(4, "");
            this.fileImageList.Images.SetKeyName(5, "");
            // 
            // fileGrid
            // 
            this.fileGrid.AccelerateScrolling = Syncfusion.Windows.Forms.AccelerateScrollingBehavior.EnableRepeatRowCellValuesAtScrollPosition;
            this.fileGrid.AllowDragSelectedCols = true;
            this.fileGrid.AllowSelection = ((Syncfusion.Windows.Forms.Grid.GridSelectionFlags)(((Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Row | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.Keyboard)
                        | Syncfusion.Windows.Forms.Grid.GridSelectionFlags.AlphaBlend)));
            this.fileGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.fileGrid.ControllerOptions = ((Syncfusion.Windows.Forms.Grid.GridControllerOptions)((((((Syncfusion.Windows.Forms.Grid.GridControllerOptions.ClickCells | Syncfusion.Windows.Forms.Grid.GridControllerOptions.DragSelectRowOrColumn) 
                        | Syncfusion.Windows.Forms.Grid.GridControllerOptions.OleDataSource) 
                        | Syncfusion.Windows.Forms.Grid.GridControllerOptions.OleDropTarget) 
                        | Syncfusion.Windows.Forms.Grid.GridControllerOptions.ResizeCells) 
                        | Syncfusion.Windows.Forms.Grid.GridControllerOptions.DragColumnHeader)));
            this.fileGrid.EnableAddNew = false;
            this.fileGrid.EnableEdit = false;
            this.fileGrid.EnableIntelliMouse = true;
            this.fileGrid.EnableRemove = false;
            this.fileGrid.GridBoundColumns.AddRange(new Syncfusion.Windows.Forms.Grid.GridBoundColumn[] {
            this.fileNameColumn,
            this.dateModifiedColumn,
            this.sizeColumn,
            this.readOnlyColumn});
            this.fileGrid.ListBoxSelectionMode = System.Windows.Forms.SelectionMode.One;
            this.fileGrid.Location = new System.Drawing.Point(9, 56);
            this.fileGrid.Name = "fileGrid";
            this.fileGrid.Properties.RowHeaders = false;
            this.fileGrid.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.WhenGridActive;
            this.fileGrid.Size = new System.Drawing.Size(397, 248);
            this.fileGrid.SmartSizeBox = false;
            this.fileGrid.SortBehavior = Syncfusion.Windows.Forms.Grid.GridSortBehavior.SingleClick;
            this.fileGrid.TabIndex = 14;
            gridStyleInfo.AutoSize = true;
            gridStyleInfo.ReadOnly = true;
            gridStyleInfo.Trimming = StringTrimming.EllipsisCharacter;
            gridStyleInfo.WrapText = false;
            this.fileGrid.TableStyle = gridStyleInfo;
            this.fileGrid.ThemesEnabled = true;
            this.fileGrid.VerticalThumbTrack = true;
            this.fileGrid.CellClick += new Syncfusion.Windows.Forms.Grid.GridCellClickEventHandler(this.fileGrid_CellClick);
            this.fileGrid.RowEnter += new Syncfusion.Windows.Forms.Grid.GridRowEventHandler(this.fileGrid_RowEnter);
            this.fileGrid.CellDoubleClick += new Syncfusion.Windows.Forms.Grid.GridCellClickEventHandler(this.fileGrid_CellDoubleClick);
            // 
            // fileNameColumn
            // 
            this.fileNameColumn.HeaderText = "File";
            this.fileNameColumn.MappingName = "FileName";
            this.fileNameColumn.ReadOnly = true;
            this.fileNameColumn.StyleInfo.AutoSize = true;
            this.fileNameColumn.StyleInfo.CellType = "Static";
            this.fileNameColumn.StyleInfo.ImageList = this.fileImageList;
            this.fileNameColumn.StyleInfo.ReadOnly = true;
            this.fileNameColumn.StyleInfo.WrapText = false;
            // 
            // dateModifiedColumn
            // 
            this.dateModifiedColumn.HeaderText = "Date Modified";
            this.dateModifiedColumn.MappingName = "ModificationTime";
            this.dateModifiedColumn.ReadOnly = true;
            this.dateModifiedColumn.StyleInfo.AutoSize = true;
            this.dateModifiedColumn.StyleInfo.CellType = "Static";
            this.dateModifiedColumn.StyleInfo.Format = "";
            this.dateModifiedColumn.StyleInfo.ReadOnly = true;
            // 
            // sizeColumn
            // 
            this.sizeColumn.HeaderText = "Size";
            this.sizeColumn.MappingName = "FileSize";
            this.sizeColumn.ReadOnly = true;
            this.sizeColumn.StyleInfo.CellType = "Static";
            // 
            // readOnlyColumn
            // 
            this.readOnlyColumn.HeaderText = "R/W";
            this.readOnlyColumn.MappingName = "ReadOnly";
            this.readOnlyColumn.ReadOnly = true;
            this.readOnlyColumn.StyleInfo.CellType = "Image";
            this.readOnlyColumn.StyleInfo.HorizontalAlignment = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
            this.readOnlyColumn.StyleInfo.ImageList = this.readOnlyImageList;
            this.readOnlyColumn.StyleInfo.ReadOnly = true;
            this.readOnlyColumn.StyleInfo.WrapText = false;
            // 
            // readOnlyImageList
            // 
            this.readOnlyImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("readOnlyImageList.ImageStream")));
            this.readOnlyImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.readOnlyImageList.Images.SetKeyName(0, "lock.ico");
            // 
            // homeButton
            // 
            this.homeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.homeButton.ImageIndex = 1;
            this.homeButton.ImageList = this.imageList;
            this.homeButton.Location = new System.Drawing.Point(312, 4);
            this.homeButton.Name = "homeButton";
            this.homeButton.Size = new System.Drawing.Size(30, 23);
            this.homeButton.TabIndex = 13;
            this.toolTip.SetToolTip(this.homeButton, "Back to the base directory.");
            this.homeButton.Click += new System.EventHandler(this.HomeDirectoryClicked);
            // 
            // reportsButton
            // 
            this.reportsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.reportsButton.ImageIndex = 5;
            this.reportsButton.ImageList = this.fileImageList;
            this.reportsButton.Location = new System.Drawing.Point(344, 28);
            this.reportsButton.Name = "reportsButton";
            this.reportsButton.Size = new System.Drawing.Size(30, 23);
            this.reportsButton.TabIndex = 9;
            this.toolTip.SetToolTip(this.reportsButton, "Go to the Reports directory.");
            this.reportsButton.Click += new System.EventHandler(this.reportsButton_Click);
            // 
            // schematButton
            // 
            this.schematButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.schematButton.ImageIndex = 4;
            this.schematButton.ImageList = this.imageList;
            this.schematButton.Location = new System.Drawing.Point(344, 4);
            this.schematButton.Name = "schematButton";
            this.schematButton.Size = new System.Drawing.Size(30, 23);
            this.schematButton.TabIndex = 13;
            this.toolTip.SetToolTip(this.schematButton, "Go to the Schemat directory.");
            this.schematButton.Click += new System.EventHandler(this.schemaButton_Click);
            // 
            // helpButton
            // 
            this.helpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.helpButton.ImageIndex = 3;
            this.helpButton.ImageList = this.imageList;
            this.helpButton.Location = new System.Drawing.Point(377, 28);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(30, 23);
            this.helpButton.TabIndex = 9;
            this.toolTip.SetToolTip(this.helpButton, "Go to the help directory.");
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // overviewButton
            // 
            this.overviewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.overviewButton.ImageIndex = 2;
            this.overviewButton.ImageList = this.imageList;
            this.overviewButton.Location = new System.Drawing.Point(377, 4);
            this.overviewButton.Name = "overviewButton";
            this.overviewButton.Size = new System.Drawing.Size(30, 23);
            this.overviewButton.TabIndex = 13;
            this.toolTip.SetToolTip(this.overviewButton, "Go to the Overview directory.");
            this.overviewButton.Click += new System.EventHandler(this.overviewButton_Click);
            // 
            // timer
            // 
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // sortTimer
            // 
            this.sortTimer.Interval = 500;
            this.sortTimer.Tick += new System.EventHandler(this.sortTimer_Tick);
            // 
            // ServerFileDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(418, 368);
            this.Controls.Add(this.fileGrid);
            this.Controls.Add(this.overviewButton);
            this.Controls.Add(this.schematButton);
            this.Controls.Add(this.homeButton);
            this.Controls.Add(this.serverLabel);
            this.Controls.Add(this.server);
            this.Controls.Add(this.directory);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.fileName);
            this.Controls.Add(this.reportsButton);
            this.Controls.Add(this.directoryUpButton);
            this.Controls.Add(this.directoryLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.fileTypeCombo);
            this.Controls.Add(this.fileTypeLabel);
            this.Controls.Add(this.fileNameLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "ServerFileDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Open File On Server";
            ((System.ComponentModel.ISupportInitialize)(this.fileGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private static IsolatedStorageFile Storage {
            get {
                // The store is scoped to the user and the assembly, so each user has their own
                // settings file.
                const IsolatedStorageScope scope = IsolatedStorageScope.Assembly | IsolatedStorageScope.User;

                if (storage == null) {
                    storage = IsolatedStorageFile.GetStore(scope, null, null);
                }

                return storage;
            }
        }

        /// <summary>
        /// Overwrites the settings file with all server preferences. Errors are written to the
        /// console and otherwise ignored, and the in-memory settings stay as they are.
        /// </summary>
        public void SaveSettings() {
            IsolatedStorageFileStream stream = null;
            try {
                stream = new IsolatedStorageFileStream(SETTINGS_FILE, FileMode.Create, FileAccess.Write, Storage);
                XmlSerializer serializer = new XmlSerializer(typeof(ServerFileDialogSettings));
                serializer.Serialize(stream, settings);
            } catch (Exception e) {
                Console.WriteLine(DateTime.Now + ": Error saving local settings.");
                Console.WriteLine(e);
            } finally {
                if (stream != null) {
                    stream.Close();
                }
            }
        }

        public void LoadSettings() {
            IsolatedStorageFileStream stream = null;
            ServerFileDialogSettings newSettings = new ServerFileDialogSettings();

            try {
                // GetFileNames with the exact file name serves as an existence check; without the
                // file, the empty default settings are kept.
                string[] fileNames = Storage.GetFileNames(SETTINGS_FILE);
                if (fileNames.Length > 0) {
                    stream = new IsolatedStorageFileStream(SETTINGS_FILE,
                                                           FileMode.Open,
                                                           FileAccess.Read,
                                                           Storage);
                    XmlSerializer serializer = new XmlSerializer(typeof(ServerFileDialogSettings));
                    XmlTextReader reader = new XmlTextReader(stream);
                    // A null resolver stops the reader from fetching external DTDs or entities
                    // that the file refers to.
                    reader.XmlResolver = null;
                    newSettings = serializer.Deserialize(reader) as ServerFileDialogSettings;
                }
            } catch (Exception e) {
                Console.WriteLine(DateTime.Now + ": Error loading local settings.");
                Console.WriteLine(e);
            } finally {
                if (stream != null) {
                    stream.Close();
                }
            }

            // After any error, newSettings is still the empty instance created above, so a missing
            // or unreadable file yields no preferences instead of an exception.
            settings = newSettings;
        }

        #region Event Handlers

        private void OkClicked(object sender, EventArgs e) {
            // An empty or whitespace-only name does nothing, and the dialog stays open.
            string filePath = fileName.Text.Trim();

            if (filePath.Length > 0) {
                //  If file selection doesn't contain an extension, then append the
                //  extension of the file type control to the selected file.
                string ext = Extension;
                string inputPathExt = Path.GetExtension(filePath);
                // Example: with AutomaticallyAddExtension set and "Report Templates (*.rep)"
                // selected, "summary" becomes "summary.rep", while "summary.txt" is left
                // unchanged.
                if (AutomaticallyAddExtension && ext.Length > 0 && !StringTool.IsDefined(inputPathExt)) {
                    filePath = Path.ChangeExtension(filePath, ext);
                }

                //  Clean save---Delete the saved settings for this server
                int count = settings.ServerSettings.Count;
                // Indexing with i - removedCount makes up for the shift after each removal: for
                // addresses [A, B, A] and server A, the loop removes index 0, keeps B at index 0,
                // then removes index 1, leaving [B]. Removing first also ensures the preference,
                // which may be the loaded object itself, appears only once after it is added back.
                int removedCount = 0;
                for (int i = 0; i < count; i++) {
                    if (settings.ServerSettings[i - removedCount].ServerAddress == connection.ServerAddress) {
                        settings.ServerSettings.Remove(settings.ServerSettings[i - removedCount]);
                        removedCount++;
                    }
                }

                //  Update and store the server settings object
                preference.DefaultFolder = directory.Text;
                preference.HomeDirectory = homeDirectory;
                preference.FileType = fileTypeCombo.SelectedItem as string;
                settings.ServerSettings.Add(preference);

                SaveSettings();

                // Path.Combine returns filePath alone when the user typed a rooted path.
                selectedPath = Path.Combine(directory.Text, filePath);
                DialogResult = DialogResult.OK;
                // Unsubscribes before closing so that later replies from the connection no longer
                // reach this dialog.
                UnsubscribeFromRallaVikEvents();
                Close();
            }
        }

        private void CancelClicked(object sender, EventArgs e) {
            // A null SelectedPath accompanies DialogResult.Cancel.
            selectedPath = null;
            DialogResult = DialogResult.Cancel;
            UnsubscribeFromRallaVikEvents();
            Close();
        }

        private void HandleCurrentDirectoryReply(object sender, CommsReplyArgs args) {
            WinTool.ShowDialogIfNeeded("Server Current Directory Error", args);
            // Only a successful reply carrying a string path starts a listing; other replies are
            // only passed to WinTool.ShowDialogIfNeeded.
            if (args.Succeeded && args.ReplyInfo is string) {
                InitiateDirectoryDisplay((string) args.ReplyInfo);
                ResizeColumns();
            }
        }

        private void UpDirectoryClicked(object sender, EventArgs e) {
            // GetDirectoryName returns null at a root, so at a root the up button does nothing.
            string s = Path.GetDirectoryName(directory.Text);
            if (s != null) {
                InitiateDirectoryDisplay(s);
            }
        }

        private void InitiateDirectoryDisplay(string path) {
            // Ignored while a listing is running; a null path re-lists whatever the directory box
            // holds.
            if (!directoryListInProgress) {
                if (path != null) {
                    directory.Text = FileTool.GetPortablePath(path).Trim();
                }

                directoryListInProgress = true;
                // Resetting fileList and the processed count makes the next contents reply start a
                // fresh filtered list.
                fileList = null;
                filteredFileList.Clear();
                fileListProcessedCount = 0;
                connection.InitiateGetDirectoryContents(directory.Text);
                // Armed so that sortTimer_Tick flushes and sorts whatever has arrived, 500 ms
                // after its last restart.
                sortTimer.Enabled = true;
            }
        }

        private void HomeDirectoryClicked(object sender, EventArgs e) {
            // Only refreshes homeDirectory; the listing itself is left to
            // HandleCurrentDirectoryReply, which runs if the connection raises
            // CurrentDirectoryReceived.
            connection.InitiateGetCurrentDirectory();
            homeDirectory = connection.GetCurrentDirectory();
        }

        private void DirectoryKeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                e.Handled = true;
                InitiateDirectoryDisplay(directory.Text);
            }
        }

        private void FileNameKeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                e.Handled = true;
                OkClicked(sender, e);
            }
        }

        private void SelectFileType(object sender, EventArgs e) {
            // A processed count of 0 makes UpdateFilteredFileList clear the grid list and
            // re-filter all of fileList; passing the current order writes and sorts the result at
            // once.
            fileListProcessedCount = 0;
            UpdateFilteredFileList(false, gridSortOrder);
        }

        private void HandleDirectoryContentsReply(object sender, CommsReplyArgs args) {
            
            // One listing can produce several replies; navigation and editing stay disabled until
            // a reply marks Completed.
            directoryListInProgress = !args.Completed;
            directoryUpButton.Enabled = !directoryListInProgress;
            homeButton.Enabled = !directoryListInProgress;
            overviewButton.Enabled = !directoryListInProgress;
            helpButton.Enabled = !directoryListInProgress;
            reportsButton.Enabled = !directoryListInProgress;
            schematButton.Enabled = !directoryListInProgress;
            directory.ReadOnly = directoryListInProgress;
            fileName.ReadOnly = directoryListInProgress;
            // Cleared on each reply so a name from the previous directory is not kept.
            fileName.Text = string.Empty;

            DirectoryContents dc = (DirectoryContents) args.ReplyInfo;
            // UpdateFilteredFileList only examines entries past fileListProcessedCount, so each
            // reply's Entries list is treated as everything received so far for this directory.
            fileList = dc.Entries;
            // NotSet leaves sorting to sortTimer; on the completed reply, pending entries are
            // still flushed at once.
            UpdateFilteredFileList(args.Completed, GridSortOrder.NotSet);
            WinTool.ShowDialogIfNeeded("Server Directory Read Error", args);
        }

        private void UpdateFilteredFileList(bool commsCompleted, GridSortOrder order) {
            //  Clear the list before updating it
            if (fileListProcessedCount == 0) {
                filteredFileList.Clear();
            }

            //  If not cleared then update the filteredFileList and fileListProcessedCount
            if (fileList != null) {

                //  Find relevant file types that will be inserted into the fileGrid. If no
                //  extension is given control shows all files
                string extension = Extension.ToLower();
                // Directories always pass the filter; files pass when no extension is selected or
                // when their extension matches case-insensitively.
                for (int i = fileListProcessedCount; i < fileList.Count; i++) {
                    IDirectoryEntry directoryEntry = (IDirectoryEntry) fileList[i];
                    if (Extension.Length == 0 ||
                        directoryEntry.Directory ||
                        Path.GetExtension(directoryEntry.FileName).ToLower() == extension) {
                        pendingUpdates.Add(directoryEntry);
                    }
                }

                //  Add updates every 1/2 second. Timer is restarted each time this method is called
                //  but will also update once the communication is completed
                sortTimer.Stop();
                sortTimer.Start();
                fileListProcessedCount = fileList.Count;
            }

            //  Update filteredFileList in chunks then update the grid.
            if (pendingUpdates.Count >= UPDATE_CHUNK_SIZE || commsCompleted) {
                WritePendingUpdatesToGrid();
            }

            //  As soon as the order is not NotSet, write all the updates to the grid and sort.
            if(order != GridSortOrder.NotSet) {
                WritePendingUpdatesToGrid();
                Sort(order);
            }
        }

        private void WritePendingUpdatesToGrid() {
            // Grid updates and list events are suspended so that adding many entries causes one
            // repaint rather than one per entry.
            fileGrid.BeginUpdate();
            filteredFileList.SuspendEvents();
            foreach (IDirectoryEntry directoryEntry in pendingUpdates) {
                filteredFileList.Add(directoryEntry);
            }
            pendingUpdates.Clear();
            filteredFileList.ResumeEvents();
            fileGrid.EndUpdate();

            fileGrid.Refresh();
        }

        private void Sort(GridSortOrder order) {
            DirectoryEntryComparer comparer = new DirectoryEntryComparer(order);
            // ApplySort reorders the data source using a DirectoryEntryComparer for the given
            // order.
            filteredFileList.ApplySort(comparer);
            ResizeColumns();
            fileGrid.Refresh();
        }
       
        private void fileGrid_RowEnter(object sender, GridRowEventArgs e) {

            int pos = fileGrid.Binder.RowIndexToListManagerPosition(e.RowIndex);
            // Only a file fills the name box and enables OK; selecting a directory clears the name
            // and disables OK.
            if (filteredFileList != null && pos >= 0 && pos < filteredFileList.Count) {
                IDirectoryEntry directoryEntry = filteredFileList[pos] as IDirectoryEntry;
                if (directoryEntry != null && !directoryEntry.Directory) {
                    fileName.Text = directoryEntry.FileName;
                    okButton.Enabled = true;
                } else {
                    fileName.Text = string.Empty;
                    okButton.Enabled = false;
                }
            }
        }

        #endregion

        private void fileGrid_CellDoubleClick(object sender, GridCellClickEventArgs e) {
            int pos = fileGrid.Binder.RowIndexToListManagerPosition(e.RowIndex);
            if (pos >= 0 && pos < filteredFileList.Count) {
                IDirectoryEntry directoryEntry = filteredFileList[pos] as IDirectoryEntry;
                if (directoryEntry != null) {
                    // Double-clicking a directory navigates into it; a file is taken as the choice
                    // and confirmed through OkClicked.
                    if (directoryEntry.Directory) {
                        //  if (directoryEntry.Directory) then append new directory to the current directory path,
                        //  set the current directory to the concatenated directory, then call InitiateDirectoryDisplay
                        string newDirectory = Path.Combine(directory.Text, directoryEntry.FileName);
                        InitiateDirectoryDisplay(newDirectory);
                        return;
                    }

                    //  If not a double click in a cell with a directory, then assume the
                    //  file is opened.
                    fileName.Text = directoryEntry.FileName;
                    OkClicked(sender, e);
                }
            }
        }

        ///<summary>
        /// Communicates when it needs to
        /// </summary>
        private void timer_Tick(object sender, EventArgs e) {
            // A Windows Forms timer ticks on the UI thread, and since no Interval is set it uses
            // the default of 100 ms; each tick lets the connection communicate while the user is
            // logged in.
            if (connection != null && connection.LoggedIn) {
                connection.CommunicateIfNeeded();
            }
        }

        private void schemaButton_Click(object sender, EventArgs e) {
            // The shortcut folders are siblings of the home directory: a home of "C:\data\home"
            // makes this list "C:\data\schemat".
            string directory = Path.GetDirectoryName(homeDirectory);
            InitiateDirectoryDisplay(directory + "\\schemat");
        }

        private void overviewButton_Click(object sender, EventArgs e) {
            // Same sibling rule as schemaButton_Click, for the overview folder.
            string directory = Path.GetDirectoryName(homeDirectory);
            InitiateDirectoryDisplay(directory + "\\overview");
        }

        private void helpButton_Click(object sender, EventArgs e) {
            // Same sibling rule, for the help folder.
            string directory = Path.GetDirectoryName(homeDirectory);
            InitiateDirectoryDisplay(directory + "\\help");
        }

        private void reportsButton_Click(object sender, EventArgs e) {
            // Same sibling rule, for the rep folder.
            string directory = Path.GetDirectoryName(homeDirectory);
            InitiateDirectoryDisplay(directory + "\\rep");
        }

        private void fileGrid_CellClick(object sender, GridCellClickEventArgs e) {
            GridStyleInfo x = fileGrid[e.RowIndex, e.ColIndex];

            // Only clicks on a column header change the sort order.
            if(x.CellType == "ColumnHeaderCell"){

                // Clicking the header of the column already sorted reverses the direction, and any
                // other column starts ascending. Example: after FileAscending, clicking Size gives
                // SizeAscending and clicking it again gives SizeDescending. The order is static,
                // so it carries over to the next dialog.
                if (e.ColIndex == fileNameIndex) {

                    if (gridSortOrder == GridSortOrder.FileAscending) {
                        gridSortOrder = GridSortOrder.FileDescending;
                    } else if (gridSortOrder == GridSortOrder.FileDescending) {
                        gridSortOrder = GridSortOrder.FileAscending;
                    } else {
                        gridSortOrder = GridSortOrder.FileAscending;
                    }

                    DirectoryEntryComparer comparer = new DirectoryEntryComparer(gridSortOrder);
                    filteredFileList.ApplySort(comparer);

                } else if (e.ColIndex == readOnlyIndex) {

                    if (gridSortOrder == GridSortOrder.ReadOnlyAscending) {
                        gridSortOrder = GridSortOrder.ReadOnlyDescending;
                    } else if (gridSortOrder == GridSortOrder.ReadOnlyDescending) {
                        gridSortOrder = GridSortOrder.ReadOnlyAscending;
                    } else {
                        gridSortOrder = GridSortOrder.ReadOnlyAscending;
                    }

                    DirectoryEntryComparer comparer = new DirectoryEntryComparer(gridSortOrder);
                    filteredFileList.ApplySort(comparer);

                } else if (e.ColIndex == lastModifiedIndex) {

                    if (gridSortOrder == GridSortOrder.DateModifiedAscending) {
                        gridSortOrder = GridSortOrder.DateModifiedDescending;
                    } else if (gridSortOrder == GridSortOrder.DateModifiedDescending) {
                        gridSortOrder = GridSortOrder.DateModifiedAscending;
                    } else {
                        gridSortOrder = GridSortOrder.DateModifiedAscending;
                    }

                    DirectoryEntryComparer comparer = new DirectoryEntryComparer(gridSortOrder);
                    filteredFileList.ApplySort(comparer);

                } else if (e.ColIndex == sizeIndex) {
                    if (gridSortOrder == GridSortOrder.SizeAscending) {
                        gridSortOrder = GridSortOrder.SizeDescending;
                    } else if (gridSortOrder == GridSortOrder.SizeDescending) {
                        gridSortOrder = GridSortOrder.SizeAscending;
                    } else {
                        gridSortOrder = GridSortOrder.SizeAscending;
                    }

                    DirectoryEntryComparer comparer = new DirectoryEntryComparer(gridSortOrder);
                    filteredFileList.ApplySort(comparer);
                }
            }
        }

        private void sortTimer_Tick(object sender, EventArgs e) {
            // Runs once per arming: it disables itself, writes all pending entries and sorts with
            // the last chosen order; InitiateDirectoryDisplay and UpdateFilteredFileList arm it
            // again.
            sortTimer.Enabled = false;
            WritePendingUpdatesToGrid();
            Sort(gridSortOrder);
            fileGrid.Refresh();
        }

        private void fileName_TextChanged(object sender, EventArgs e) {
            // OK is enabled exactly when the name box has text, whether typed or filled from the
            // grid.
            if (fileName.Text.Length > 0) {
                okButton.Enabled = true;
            }else{
                okButton.Enabled = false;
            }
        }
    }
}
